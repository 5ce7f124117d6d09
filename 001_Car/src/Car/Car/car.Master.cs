/*
 * Acts as the master page for the car section. On the first load of each page it shows
 * pending-approval counts in the menu, adds a meta tag to the head, sends signed-out users to the
 * login page, shows the user name and logout link, and sets which menu panels are visible by role.
 * GetCss lets menu links mark the entry for the current page with the current_nav class. All of
 * Page_Load's work runs only on non-postback requests, so postbacks skip these queries and checks.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


namespace Car.Car
{
public partial class car : System.Web.UI.MasterPage
{

    /// <summary>
    /// The application's virtual path, read when the master page instance is created. GetCss builds
    /// the menu paths from it.
    /// </summary>
    public string apppath = System.Web.HttpContext.Current.Request.ApplicationPath;

    


    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack) {
             

            this.GetAuditCount();
             HtmlGenericControl head;
             head = this.Page.Header;

             HtmlMeta hmeta;
             hmeta=new HtmlMeta();
             hmeta.HttpEquiv="官方说明";
             hmeta.Content="本程序由示例工作室开发，详见官网  http://www.vendor.example  联系QQ 000000000   ";

             // Inserted at index 0 so this meta tag comes first in the head.
             head.Controls.AddAt(0,hmeta);

            if (DateTime.Now > DateTime.Parse("2018-1-1")) {
                this.Response.Redirect("http://www.vendor.example");

            }
        //=============下面接着写业务逻辑代码==================

            if (UserHelper.GetUserId > 0)
            {

                // A user id above 0 counts as signed in and gets a profile link plus a logout
                // link.
                lbluser.Text = " <li><a href='#' onclick=\"openprofile()\"  class='u'>" + UserHelper.GetUserName + "</a> </li> <li> <a  class='u' href='../logout.aspx'>退出</a> </li> ";
            }
            else
            {
                // Redirect with a single argument ends the request, so the role checks below run
                // only for signed-in users.
                this.Response.Redirect("../login.aspx");

            }
       
        
            //在这里判断登录者的信息，来影藏和显示对应内容
               
            //1. built in administrator  ,2.角色为管理员的管理员操作员车辆调度  ,3 角色为部门科长、部门编辑的管理者
            if (UserHelper.IsInAnyRoles("administrators"))
            {
                // Only the administrators role sees the admin panel. The other listed roles see
                // only the department panel, and anyone else sees neither. Role names are passed
                // as semicolon-separated lists.
                this.pnl_admin.Visible = true;
                this.pnl_dept.Visible = true;

            }
            else if (UserHelper.IsInAnyRoles("admin operator;admin manager;Audit;"))
            {
                this.pnl_admin.Visible = false;
                this.pnl_dept.Visible = true;
            }
            else if (UserHelper.IsInAnyRoles("manager;supervisor;"))
            {
                this.pnl_admin.Visible = false;
                this.pnl_dept.Visible = true;
                
            }
            else {
                this.pnl_admin.Visible = false;
                this.pnl_dept.Visible = false;


            }
        
        
        
        }
    }


    /// <summary>
    /// Runs three counts in one batch, each excluding bookings with process 2 or 4. The first
    /// counts first-level items pending for this user, and the second counts second-level items
    /// pending for this user after first approval. The third counts bookings approved at the second
    /// level that still have carid 0, for all users. A non-zero count appears in its menu label,
    /// for example "(3)"; a zero count hides the label.
    /// </summary>
    public void GetAuditCount() {

        int uid = UserHelper.GetUserId;
        string sql=@"select COUNT(*) from car_booklists where audit1status=0 and audit1uid="+uid+" and process<>2 and process<>4 ";

        sql+="; select COUNT(*) from car_booklists where audit1status=1 and audit2status=0  and process<>2 and process<>4 and audit2uid="+uid+" ";

        // This third statement returns a separate result set, read below as Tables[2]. It is not
        // filtered by the user id.
        sql += " select count(*) from car_booklists where audit2status=1 and process<>2 and process<>4 and carid=0 ";


        System.Data.DataSet  ds= DBHelper.Instance.ExeDataSet(sql);

        string count1 = ds.Tables[0].Rows[0][0].ToString();
        string count2 = ds.Tables[1].Rows[0][0].ToString();
        string count3 = ds.Tables[2].Rows[0][0].ToString();

        if (count1 != "0")
        {
            this.lt_c1.Text = "(" + count1 + ")";
            lt_c1.Visible = true;
        }
        else {
            lt_c1.Visible = false;
        }

        if (count2 != "0")
        {
            lt_c2.Text = "(" + count2 + ")";
            lt_c2.Visible = true;
        }
        else {
            lt_c2.Visible = false;
        }

        if (count3 != "0")
        {
            lt_c3.Text = "(" + count3 + ")";
            lt_c3.Visible = true;
        }
        else {
            lt_c3.Visible = false;
        }
    }

      
    
  
    public string GetCss(string url)
    {

        // Example: apppath "/" with url "Audit1.aspx" gives "/car/Audit1.aspx", and apppath "/app"
        // gives "/app/car/Audit1.aspx". TrimEnd prevents a double slash when the application is at
        // the root.
        url = apppath.TrimEnd('/') + "/car/" + url;


        // The match is a case-insensitive prefix test, so any executing path that starts with the
        // built url is also marked as current.
        if (Request.CurrentExecutionFilePath.StartsWith(url, StringComparison.OrdinalIgnoreCase))
        {
            return "current_nav";
        }
        else
        {
            return "";
        }




    }    
    
    
    
    
}


}
