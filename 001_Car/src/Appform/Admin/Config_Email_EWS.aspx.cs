/*
 * Edits the Exchange Web Services mail settings, which are kept in an XML file under app_data, and
 * the send-mail switch, which is kept in web config. The first load fills the form from the file.
 * Saving writes the form back into fixed rows of that file and sets both web config flags. The
 * test button saves first, then sends a mail to the address typed in the test box.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

namespace Appform.Admin
{
    public partial class Config_Email_EWS : AdmBase
    {
        public string xmlpath = "~/app_data/email.xml";
        protected void Page_Load(object sender, EventArgs e)
        {

            if (!Page.IsPostBack)
            {

                cb_issendmail.Checked = ((Helper.GetWebconfig("issendmail") == "1") ? true : false);

                Read();
            }
        }

        public void Read()
        {
            DataTable dt = Helper.ReadConfigXml(xmlpath);


            txt_ews_username.Text = Helper.ReadConfigValue(dt, "ews_username");
            txt_ews_password.Text = Helper.ReadConfigValue(dt, "ews_password");
            txt_ews_domain.Text = Helper.ReadConfigValue(dt, "ews_domain");
            txt_ews_mail.Text = Helper.ReadConfigValue(dt, "ews_mail");
            txt_ews_exchangewebservice.Text = Helper.ReadConfigValue(dt, "ews_exchangewebservice");
            txt_organizer.Text = Helper.ReadConfigValue(dt, "organizer");

            try
            {
                String val = Helper.ReadConfigValue(dt, "ews_exchangeversion");
                // If the stored version is not in the list, FindByValue returns null and the
                // exception is swallowed, so the list keeps its default selection.
                this.ddl_ews_exchangeversion.Items.FindByValue(val).Selected = true;
            }
            catch { }
        }
        public void update()
        {
            DataSet ds = Helper.Readxml(xmlpath);
            // Rows are addressed by position, not by key, so the XML must keep its settings in
            // this order. Row 7 holds the organizer, the same row the SMTP settings page writes.
            ds.Tables[0].Rows[7][1] = txt_organizer.Text;
            
            ds.Tables[0].Rows[8][1] = txt_ews_username.Text;
            ds.Tables[0].Rows[9][1] = txt_ews_password.Text;
            ds.Tables[0].Rows[10][1] = txt_ews_domain.Text;
            ds.Tables[0].Rows[11][1] = txt_ews_exchangewebservice.Text;
            ds.Tables[0].Rows[12][1] = ddl_ews_exchangeversion.SelectedItem.Value;
            ds.Tables[0].Rows[13][1] = txt_ews_mail.Text;
            
            ds.WriteXml(Server.MapPath(xmlpath));

        }
        protected void Button1_Click(object sender, EventArgs e)
        {
            Helper.UpdateWebconfig("issendmail", cb_issendmail.Checked ? "1" : "0");
            // Marks EWS as the active sender. The SMTP settings page sets this same flag to 1 when
            // it saves.
            Helper.UpdateWebconfig("isusenetsendmail","0");
            update();

            Helper.Result(this, "保存成功");
        }
        protected void btn_test_Click(object sender, EventArgs e)
        {
            // Saving first means the settings file already holds the values on the form when the
            // test mail is sent.
            update();
            Helper.SendmailViaEWS(txt_text.Text, "test email", "你能收到此封邮件说明邮件配置正确。");

            Helper.Result(this, "请检查邮箱");
        }
    }
}
