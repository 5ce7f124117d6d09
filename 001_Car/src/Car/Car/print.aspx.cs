/*
 * Fills a printable booking form from the one car_booklists row chosen by the id query parameter.
 * A missing row, or one with carid 0 or less, gets a message with default.aspx as the target
 * instead.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Car.Car;
using Car.logic;
namespace Car.Car
{
    public partial class Print : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
           DataTable dt= DBHelper.Instance.ExeDataSet(" select * from car_booklists where id=" + int.Parse(Request.QueryString["id"])).Tables[0];
           DataRow drow = dt.Rows.Count > 0 ? dt.Rows[0] : null;
           // The return keeps the label code below from reading a null row or one without an
           // assigned car.
           if (drow == null || int.Parse(drow["carid"].ToString()) <= 0)
           {
               Helper.Result(this, "审批正在进行或者已经取消，暂时无法打印","default.aspx");
               return;
           }
            displayname.Text= drow["contactname"].ToString();
            dept.Text = drow["contactdept"].ToString();
            date.Text = DateTime.Parse(drow["begintime"].ToString()).ToString("yyyy-MM-dd");
            // The "to" and "back" labels hold only the times of begintime and endtime. The date
            // label takes its day from begintime.
            to.Text = DateTime.Parse(drow["begintime"].ToString()).ToString("HH:mm");
            back.Text = DateTime.Parse(drow["endtime"].ToString()).ToString("HH:mm");
            address.Text = drow["to1"].ToString();

            reason.Text = drow["reason"].ToString();
            driver.Text = drow["dusername"].ToString();
            num.Text = drow["numbers"].ToString();

            // Each approval line shows the note, or a fixed default text when the note is empty,
            // then "/" and the approver's name.
            note1.Text = (drow["audit1note"].ToString()==""?"同意":drow["audit1note"].ToString()) + "/" + drow["audit1name"].ToString();
            note2.Text = (drow["audit2note"].ToString()==""?"同意":drow["audit2note"].ToString()) + "/" + drow["audit2name"].ToString();
            note3.Text = (drow["audit3note"].ToString()==""?"同意":drow["audit3note"].ToString()) + "/" + drow["audit3name"].ToString();

            carnum.Text = drow["carnum"].ToString();
            lbl_print1.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
            ltl_id1.Text = Request.QueryString["id"];
            
        }
       
    }
}
