/*
 * Records a first-level approval decision for the booking whose id is in the query string, sends
 * email notices, and closes the dialog it runs in. On approval, mail goes to the second-level
 * approver if that step is still pending (audit2status 0); otherwise it goes to the administrator
 * address for car assignment. On refusal, the applicant's ccemail is notified. A closing script
 * hides the parent page's entry and closes the layer frame.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Data.SqlClient;

using Car;

namespace Car.Car
{
public partial class audit1_audit : System.Web.UI.Page
{
    public int uid = 0;

    protected void Page_Load(object sender, EventArgs e)
    {
        
         uid = UserHelper.GetUserId;

    }
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        // Throws if the id is missing or not an integer, before anything is written.
        int id=int.Parse(Request.QueryString["id"]);
        string audit1note = txt_note.Text;
        SqlParameter[] parameter ={
		new SqlParameter("@id",id),
		new SqlParameter("@audit1date",DateTime.Now),
		new SqlParameter("@audit1status",ddl_totalpoint.SelectedItem.Value),
		new SqlParameter("@audit1note",audit1note)
		};


        string sql = @" update car_booklists set  audit1date=@audit1date, audit1status=@audit1status,audit1note=@audit1note where id=@id";

        DBHelper.Instance.ExeNonquery(sql, parameter);
        // Mail is sent only when the global switch is on. The update above has already been saved
        // either way.
        if (Helper.IsSendmail)
        {
            //发送邮件
            if (ddl_totalpoint.SelectedItem.Value == "1")
            {
                // The left join keeps the booking row even when the second-level approver has no
                // user record; email is then empty. Rows[0] expects the booking to exist.
                System.Data.DataRow dr = DBHelper.Instance.ExeDataSet(@"  select  audit2status, audit2uid, email from car_booklists left join users_users on car_booklists.audit2uid=users_users.uid where car_booklists.id=" + id).Tables[0].Rows[0];
                if (dr["audit2status"].ToString() == "0")
                {
                    //给管理员发送审批邮件

                    string emailaddress = dr["email"].ToString();
                    Helper.Sendmail(emailaddress, "用车申请审批", CarSendMail.GetMailContent(id));
                   
                }
                else {
                    //给管理员发送分配邮件

                    string emailaddress = CarSendMail.GetAdminEmail();
                    Helper.Sendmail(emailaddress, "分配用车申请", CarSendMail.GetMailContent(id));
                 
                }
            }
            else {
                //给申请人发送一封邮件
                System.Data.DataRow dr=DBHelper.Instance.ExeDataSet("  select ccemail from car_booklists where id="+id).Tables[0].Rows[0];

                string ccemail = dr["ccemail"].ToString();

                Helper.Sendmail( ccemail,"审批拒绝通知","您的申请用车已经被拒绝，详见用车系统");
            }

        }

        // Example: for id 42, element _a_42 in the parent page is hidden, so the handled entry
        // disappears from that list.
        string script = "<script>  parent.document.getElementById('_a_" + id + "').style.display = 'none';     var index = parent.layer.getFrameIndex(window.name); parent.layer.close(index); </script>";

        this.Page.RegisterClientScriptBlock("exess", script);

    }
}

}
