namespace Vote
{
    public partial class deny
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
