/*
 * Cancels one car booking, chosen by the id query string. The first load reads the booking and
 * stores its id, applicant id, applicant name and cc address in ViewState. It also puts the
 * current user's email into a hidden field and redirects anyone who is neither the applicant nor
 * in an admin role. The button handler blocks non-admins once a car is assigned, and blocks
 * bookings that are already cancelled. Otherwise it clears the car and driver fields, records who
 * cancelled through the process code and may email the cc list.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DNHelper;

namespace Car.Car
{
    public partial class Delete : System.Web.UI.Page
    {
        int id = 0;
        public int uid = 0;
        public bool isadmin = false;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Postbacks read the id saved in ViewState. The first request parses the query string,
            // and int.Parse throws if id is missing or not numeric.
            id = Page.IsPostBack ? Convert.ToInt32(ViewState["id"]) : int.Parse(Request.QueryString["id"]);
            uid = UserHelper.GetUserId;
            // The roles are passed as one semicolon-separated list. Being in any one of them
            // counts as admin here.
            isadmin = UserHelper.IsInAnyRoles("administrators;Admin Operator");
            if (!Page.IsPostBack)
            {
                InitUser();
                DataSet ds = DBHelper.Instance.ExeDataSet("select * from car_booklists where id=" + id);
                if (ds.Tables[0].Rows.Count == 0)
                {
                    // When the booking is not found, ViewState is never filled, so a later click
                    // returns early because appuid is null.
                    return;
                }
                DataRow dr = ds.Tables[0].Rows[0];

                ViewState["id"] = id;
                ViewState["appuid"] = dr["appuid"].ToString();
                ViewState["appusername"] = dr["appusername"].ToString();
                ViewState["ccemail"] = dr["ccemail"].ToString();
                // The applicant may always reach the page. Anyone else must be an admin, or
                // Response.Redirect with true ends the response here.
                if (int.Parse(dr["appuid"].ToString()) != uid)
                {
                    if (!isadmin)
                    {
                        Response.Redirect("../deny.aspx", true);
                    }
                }
            }
        }
        public void InitUser()
        {
            DataTable dt = UsersHelper.GetUserInfoById(UserHelper.GetUserId);
            if (dt.Rows.Count > 0)
            {
                DataRow dr = dt.Rows[0];
                hf_myemail.Value = dr["email"].ToString();
            }
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            string tomail = "";
            if (ViewState["appuid"] == null)
            {
                return;
            }
            if (ViewState["ccemail"] != null)
            {
                tomail = ViewState["ccemail"].ToString();
            }
            string userName = UserHelper.GetUserName;
            int process = 2;
            // Process 2 marks a cancellation by the applicant. Process 4 marks a cancellation by
            // someone else, which can only be an admin, given the check on load.
            if (uid == int.Parse(ViewState["appuid"].ToString()))
            {
                process = 2;
            }
            else
            {
                process = 4;
            }
            // carid is read again at click time instead of from ViewState, so a car assigned after
            // the page loaded still blocks a non-admin.
            int carid = int.Parse(DBHelper.Instance.ExeScalar(" select carid from car_booklists where id=" + id).ToString());
            // A positive carid means a car has been assigned. 0 means none yet, and -1 means
            // cancelled.
            if (carid > 0)
            {
                if (!isadmin)
                {
                    Helper.Result(this, "行政已经分配车辆无法自行取消，如需取消请联系管理员");
                    return;

                }
            }
            // Admins get here even when a car is assigned, so only an earlier cancellation stops
            // them.
            if (carid == -1)
            {
                Helper.Result(this, "申请已经被取消，无法再次取消。");
                return;
            }
            else
            {
                // Setting carid to -1 is the cancelled marker that the check above and Details
                // both test. The car and driver columns are blanked together with it.
                DBHelper.Instance.ExeNonquery(" update car_booklists set  carid=-1, carname='',carnum='',carcolor='',duid=-1,dusername='',dtel='',  process=" + process + " where id=" + id);
                string subject = "[Cancel CarID:" + id + "]" + userName + "取消了用车申请";
                if (Helper.IsSendmail)
                {
                    // Mail errors are swallowed because the cancellation is already saved, and the
                    // user still gets the success message.
                    try
                    {
                        tomail = Helper.FormatEmail(tomail);

                        Helper.Sendmail(tomail, subject, subject + "；请见用车申请网站。");
                    }
                    catch { }
                }
                // Shows a success alert in the browser and then sends the user to mycar.aspx.
                Page.RegisterClientScriptBlock("news", "<script>alert('操作成功');window.location='mycar.aspx';</script>");

                return;
            }

        }
    }
}
