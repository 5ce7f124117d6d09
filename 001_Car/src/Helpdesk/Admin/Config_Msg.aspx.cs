/*
 * Edits the SMS gateway settings held directly in web config: the send switch, account, password
 * and URL. Saving and testing both write all four keys first. The test then sends a text to the
 * number typed in the test box.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

namespace Helpdesk.Admin
{
    public partial class Config_Msg : AdmBase
    {
        public string xmlpath = "~/app_data/msg.xml";
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {

                cb_issendmsg.Checked = ((Helper.GetWebconfig("issendmobile") == "1") ? true : false);
                txt_username.Text = Helper.GetWebconfig("mobile_account");
                txt_pwd.Text = Helper.GetWebconfig("mobile_password");
                txt_url.Text = Helper.GetWebconfig("mobile_url");

            }
        }

        public void Update()
        {
            Helper.UpdateWebconfig("issendmobile", cb_issendmsg.Checked ? "1" : "0");

            Helper.UpdateWebconfig("mobile_account", txt_username.Text);
            Helper.UpdateWebconfig("mobile_password", txt_pwd.Text);
            Helper.UpdateWebconfig("mobile_url", txt_url.Text);

        }
        protected void save_Click(object sender, EventArgs e)
        {
            Update();
            Helper.Result(this, "操作成功");
        }

        protected void test_Click(object sender, EventArgs e)
        {
            Update();
            // The message text is just the current minute, so a test sent at 10:07 carries "7".
            Sms.SendMobile(txt_testemail.Text,System.DateTime.Now.Minute.ToString(), true, true);

            Helper.Result(this, "系统已经发送短信，请检查手机短信");
        }
    }
}
