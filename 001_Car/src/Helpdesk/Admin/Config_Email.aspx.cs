/*
 * Edits the SMTP mail settings kept in an XML file under app_data, and the send-mail flag kept in
 * web config. The first load fills the form from the file. Update writes the fields back into rows
 * 0 to 7 by position. Saving also marks SMTP as the active sender, and the test button saves
 * before sending a mail to the address typed in the test box.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;

namespace Helpdesk.Admin
{
    public partial class Config_Email : AdmBase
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

            txt_username.Text = Helper.ReadConfigValue(dt, "username");
            txt_pwd.Text = Helper.ReadConfigValue(dt,"password");
            txt_smtp.Text = Helper.ReadConfigValue(dt, "smtp");
            txt_mail.Text = Helper.ReadConfigValue(dt,"mail");
            txt_friendlyname.Text = Helper.ReadConfigValue(dt,"friendlyname");
            txt_port.Text = Helper.ReadConfigValue(dt,"port");
            // The SSL flag is stored as "1" or "0", and any other value shows unchecked.
            cb_isssl.Checked = (Helper.ReadConfigValue(dt,"isssl") == "1") ? true : false;
            txt_organizer.Text = Helper.ReadConfigValue(dt,"organizer");

        }
        protected void Update()
        {

            DataSet ds = Helper.Readxml(xmlpath);

            // Rows are matched by position, so the XML must keep this order for each field to land
            // in its own setting.
            ds.Tables[0].Rows[0][1] = txt_username.Text;
            ds.Tables[0].Rows[1][1] = txt_pwd.Text;
            ds.Tables[0].Rows[2][1]= txt_smtp.Text;
            ds.Tables[0].Rows[3][1] = txt_mail.Text;
            ds.Tables[0].Rows[4][1] = txt_friendlyname.Text;
            ds.Tables[0].Rows[5][1]=  txt_port.Text;
            ds.Tables[0].Rows[6][1] = (cb_isssl.Checked ? "1" : "0");
            // Row 7 holds the organizer, the same row the EWS settings page writes, so both pages
            // share this value.
            ds.Tables[0].Rows[7][1]=  txt_organizer.Text;
            ds.WriteXml(Server.MapPath(xmlpath));

        }
        protected void save_Click(object sender, EventArgs e)
        {
            Update();


            Helper.UpdateWebconfig("issendmail",cb_issendmail.Checked ? "1" : "0");
             // Sets isusenetsendmail to 1. The EWS settings page resets it to 0 when it saves.
             Helper.UpdateWebconfig("isusenetsendmail","1");

            Helper.Result(this, "操作成功");
        }

        protected void test_Click(object sender, EventArgs e)
        {
            Update();

            Helper.SendmailViaNet(txt_testemail.Text, "预定测试邮件","您收到此邮件说明邮件配置正确");

            Helper.Result(this, "系统已经发送邮件，请检测收件箱");
        }
    }
}
