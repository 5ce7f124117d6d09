/*
 * Records the second-level decision on a booking whose id comes from the query string, mirroring
 * the first-level dialog. The update writes audit2date, status and note. When mail is switched on,
 * an approval is sent to the administrator address for car assignment and a refusal to the
 * applicant's ccemail. A script then hides the parent entry and closes the layer frame.
 */
using System;
using System.Data.SqlClient;
using Car;

namespace Car.Car
{
    public partial class audit2_audit : System.Web.UI.Page
    {
        public int uid = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
        }

        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            // Parsing throws on a missing or non-numeric id, so nothing is written in that case.
            int id = int.Parse(Request.QueryString["id"]);
            string audit2note = txt_note.Text;
            SqlParameter[] parameter ={
        new SqlParameter("@id",id),
        new SqlParameter("@audit2date",DateTime.Now),
        new SqlParameter("@audit2status",ddl_totalpoint.SelectedItem.Value),
        new SqlParameter("@audit2note",audit2note)
        };
            string sql = @" update car_booklists set  audit2date=@audit2date, audit2status=@audit2status,audit2note=@audit2note where id=@id";

            DBHelper.Instance.ExeNonquery(sql, parameter);
            //发送邮件开关

            if (Helper.IsSendmail)
            {
                // Any value other than "1" is handled as a refusal.
                if (ddl_totalpoint.SelectedItem.Value == "1")
                {
                   //给管理员发送分配邮件
                    string emailaddress = CarSendMail.GetAdminEmail();
                    Helper.Sendmail(emailaddress, "分配用车申请", CarSendMail.GetMailContent(id));
                }
                else
                {
                    //给申请人发送一封邮件
                    System.Data.DataRow dr = DBHelper.Instance.ExeDataSet("  select ccemail from car_booklists where id=" + id).Tables[0].Rows[0];
                    string ccemail = dr["ccemail"].ToString();
                    Helper.Sendmail(ccemail, "审批拒绝通知", "您的申请用车已经被拒绝，详见用车系统");
                    
                }
            }

            string script= "<script>  parent.document.getElementById('_a_"+id+"').style.display = 'none';     var index = parent.layer.getFrameIndex(window.name); parent.layer.close(index); </script>";

            this.Page.RegisterClientScriptBlock("exess",script);
        }
    }
}
