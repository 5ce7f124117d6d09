/*
 * Handles the final step of a booking: it either assigns a car, and with it the car's driver, or
 * refuses the request. On first load, one two-statement query fills the car dropdown and copies
 * the booking's current car and time range into hidden controls. Changing the car checks those
 * times against other bookings of that car and looks up the driver's mobile. Submit either clears
 * the booking's car fields or copies car, driver and auditor details into it, mails the applicant,
 * may text the driver, and closes the dialog.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

using Car;

namespace Car.Car
{
    public partial class audit3_audit : System.Web.UI.Page
    {
        /// <summary>
        /// The booking id, read from the query string on every request in Page_Load.
        /// </summary>
        private int id = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            id = int.Parse(Request.QueryString["id"]);
            if (!Page.IsPostBack)
            {

                // The display text is the car number with the driver's display name in
                // parentheses, for example "AB123(Driver)". ddl_car_SelectedIndexChanged parses
                // the name back out of this format.
                string sql =@"    select id, carnum+'('+displayname+')' as carname  from car_lists left join users_users on car_lists.duid=users_users.uid  ";
                // Appended as a second statement in the same batch, so its rows come back as
                // Tables[1].
                sql+=@" select carid,begintime,endtime from car_booklists where id="+this.id+"; ";
                
                System.Data.DataSet ds= DBHelper.Instance.ExeDataSet(sql);
                this.ddl_car.DataSource =ds.Tables[0];
                ddl_car.DataValueField = "id";
                ddl_car.DataTextField = "carname";
                ddl_car.DataBind();
                
                //选中 并关联时间范围


                try
                {
                
                    // Any failure in this block is swallowed by the empty catch. Examples are a
                    // missing booking row, an unparseable time, or a car id that is not in the
                    // list (FindByValue returns null). The dropdown then keeps its default
                    // selection.
                    this.hf_orgin_carid.Value = ds.Tables[1].Rows[0][0].ToString();
                    // The time is stored as text in the pattern yyyy-MM-dd  HH:mm. The car change
                    // handler parses this text back into a DateTime.
                    this.hf_orgin_begintime.Text = DateTime.Parse( ds.Tables[1].Rows[0][1].ToString()).ToString("yyyy-MM-dd  HH:mm");
                    this.hf_orgin_endtime.Text = DateTime.Parse( ds.Tables[1].Rows[0][2].ToString()).ToString("yyyy-MM-dd  HH:mm");

                    this.ddl_car.Items.FindByValue(this.hf_orgin_carid.Value).Selected = true;
                }


                catch{
                
                
                    }


            }


        }

        protected void ddl_car_SelectedIndexChanged(object sender, EventArgs e)
        {
         
          
            
            // An empty value hides the tip and skips both lookups.
            if (ddl_car.SelectedItem.Value != "")
            {

                DateTime beginTime = DateTime.Parse(this.hf_orgin_begintime.Text);
                DateTime endTime = DateTime.Parse(this.hf_orgin_endtime.Text);
                int carid = int.Parse(ddl_car.SelectedItem.Value);

                // Two ranges overlap unless one ends at or before the other begins. Example:
                // against a request for 09:00–11:00, an existing 11:00–12:00 booking is excluded
                // because begintime>=endTime holds. An existing 10:00–12:00 booking counts.
                // Bookings with process 2 or 4 are ignored.
                string sql = " select  COUNT(*) from car_booklists  where (not( endtime<='" + beginTime + "' or begintime>='" + endTime + "')) and process<>2 and process<>4 and carid=" + carid;

                int conflictCount = int.Parse(DBHelper.Instance.ExeScalar(sql).ToString());
                lbl_tip.Visible = true;
                // A conflict only shows a warning; the form can still be submitted.
                if (conflictCount > 0)
                {
                    lbl_tip.Text = "所选时间段用车冲突，考虑可以拼车等因素，系统仅提示冲突但是仍允许提交，具体以人工判断稳准。";
                }
                else
                {
                    lbl_tip.Text = "";
                }


                string carname = ddl_car.SelectedItem.Text;
                // Recovers the driver name from the dropdown text. "AB123(Driver)" splits on '('
                // to give "Driver)", then on ')' to give "Driver". Text with no '(' gives "",
                // which clears the mobile box.
                string displayname = carname.Contains("(") ? carname.Split('(')[1] : "";
                displayname = displayname.Split(')')[0];
                // Doubling single quotes keeps the name inside the string literal.
                sql = " select mobile from users_users where displayname='" + displayname.Replace("'", "''") + "'";
                txt_noticemobile.Text = displayname == "" ? "" : Convert.ToString(DBHelper.Instance.ExeScalar(sql));

            }
            else {

                lbl_tip.Visible = false;
            }

             
        
        }
        protected void ddl_driver_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            int id = int.Parse(Request.QueryString["id"]);
            string audit3note = txt_note.Text;

            string sql = "";

            #region 拒绝申请逻辑
            // A refusal stores the current user's id, name and department as third-level auditor.
            // It also resets the car and driver fields to carid -1, duid -1 and empty text.
            if (ddl_totalpoint.SelectedItem.Value == "-1")
            {
                //拒绝申请
                DataSet dsuser = 
DBHelper.Instance.ExeDataSet(" select * from users_users where uid=" + UserHelper.GetUserId);


                // Rows[0] expects the signed-in user to have a users_users row.
                DataRow auditorRow = dsuser.Tables[0].Rows[0];

                string audit3uid = auditorRow["uid"].ToString();
                string audit3name = auditorRow["displayname"].ToString();
                string audit3dept = auditorRow["department"].ToString();
                sql = " update car_booklists set  audit3uid=@audit3uid,audit3name=@audit3name, audit3note=@audit3note, audit3dept=@audit3dept,audit3date=getdate(), carid=-1, carname='', carcolor='', carnum='', dusername='',duid=-1,dtel='' where id=@id";

                SqlParameter[] parameter ={
		new SqlParameter("@id",id),
		new SqlParameter("@audit3uid",audit3uid),
		new SqlParameter("@audit3name",audit3name),
		new SqlParameter("@audit3note",audit3note),
		new SqlParameter("@audit3dept",audit3dept)
		};

                DBHelper.Instance.ExeNonquery(sql, parameter);

                if (Helper.IsSendmail)
                {
                    //给申请人发送邮件
                    string applicantmail = DBHelper.Instance.ExeScalar(" select  ccemail from car_booklists where id=" + id).ToString();

                    Helper.Sendmail(applicantmail, "你的用车申请已经被拒绝", "你的用车申请已经被拒绝,拒绝原因" + txt_note.Text + ",详细信息请到用车申请系统上查看");
                }

            }

 #endregion

            #region 分配车辆逻辑

            if (ddl_totalpoint.SelectedItem.Value == "1")
            {

                // Parsing and re-formatting makes sure only an integer reaches the query below. An
                // empty selection throws here.
                string carid = int.Parse(this.ddl_car.SelectedItem.Value).ToString();
                DataSet ds = DBHelper.Instance.ExeDataSet(" select * from car_lists where id=" + carid + "; select * from users_users where uid=" + UserHelper.GetUserId);
                DataRow drcar = ds.Tables[0].Rows[0];
                // The driver is found by the car's duid. If no user matches, a new empty row from
                // the same table supplies DBNull fields, so the driver strings below become empty.
                DataTable drivers = DBHelper.Instance.ExeDataSet("  select * from users_users where uid=@uid", new SqlParameter[] { new SqlParameter("@uid", drcar["duid"]) }).Tables[0];
                DataRow driverdr = drivers.Rows.Count > 0 ? drivers.Rows[0] : drivers.NewRow();

                DataRow auditorRow = ds.Tables[1].Rows[0];

                string id2 = drcar["id"].ToString();
                string carname = drcar["carname"].ToString();
                string carnum = drcar["carnum"].ToString();
                // A car without a driver record is stored with duid -1, the same value the refusal
                // branch uses.
                string duid = driverdr.IsNull("uid") ? "-1" : driverdr["uid"].ToString();
                string dusername = driverdr["displayname"].ToString();
                string dtel = driverdr["tel"].ToString();
                string carcolor = drcar["color"].ToString();

                string audit3uid = auditorRow["uid"].ToString();
                string audit3name = auditorRow["displayname"].ToString();
                string audit3dept = auditorRow["department"].ToString();




                SqlParameter[] parameter ={
		new SqlParameter("@id",id),
		new SqlParameter("@carid",id2),
		new SqlParameter("@carname",carname),
		new SqlParameter("@carnum",carnum),
		new SqlParameter("@carcolor",carcolor),		
		new SqlParameter("@duid",duid),
		new SqlParameter("@dusername",dusername),
		new SqlParameter("@dtel",dtel),
		new SqlParameter("@audit3uid",audit3uid),
		new SqlParameter("@audit3name",audit3name),
		new SqlParameter("@audit3note",audit3note),
		
		new SqlParameter("@audit3dept",audit3dept)
		
		};

                sql = @" update car_booklists set carid=@carid, carnum=@carnum, carcolor=@carcolor, carname=@carname,duid=@duid, dusername=@dusername, dtel=@dtel, audit3date=getdate(),  audit3note=@audit3note,  audit3name=@audit3name, audit3dept=@audit3dept,audit3uid=@audit3uid where id=@id";

                DBHelper.Instance.ExeNonquery(sql, parameter);


                if (Helper.IsSendmail)
                {

                    //给申请人发送发送邮件

                    string applicantmail = DBHelper.Instance.ExeScalar(" select  ccemail from car_booklists where id=" + id).ToString();

                    // Inside this branch the value is always "1", so the assignment notice with
                    // the booking details is the mail sent.
                    if (ddl_totalpoint.SelectedItem.Value == "1")
                    {
                        Helper.Sendmail(applicantmail, "分配用车通知", CarSendMail.GetMailContent(id));
                    }
                    else { 
                        Helper.Sendmail(applicantmail, "你的用车申请已经被拒绝", "你的用车申请已经被拒绝,拒绝原因" + txt_note.Text + ",详细信息请到用车申请系统上查看");
                    }

                }



            }
            #endregion

#region 短信提醒
            //1. 发送手机信息
            //查数据
            if (ddl_totalpoint.SelectedItem.Value == "1")
            {

                // A text message is sent only on assignment, only when the mobile box is not
                // empty, and only when the SMS switch is on. The box may have been filled by the
                // car change handler or typed in.
                if (this.txt_noticemobile.Text != "")
                {
                    if (Sms.IsSendMobile)
                    {
                        string sqlinfo = " select begintime,endtime,contactname,from1,to1 from car_booklists where id=" + id;

                        SqlDataReader reader = DBHelper.Instance.ExeDataReader(sqlinfo);
                        reader.Read();
                        // Builds the message from the contact name, the start time as yyyy-MM-dd
                        // HH:mm, and the from1 and to1 places joined with connecting words.
                        string info=reader["contactname"]+"于"+DateTime.Parse( reader["begintime"].ToString()).ToString("yyyy-MM-dd HH:mm")+"用车，从"+reader["from1"]+"到"+reader["to1"].ToString();
                        // The reader is closed before the message is sent.
                        reader.Close();
                        Sms.SendMobile(this.txt_noticemobile.Text, info, true, false);
                    }
                }
            }
#endregion


            // Hides the parent page's element _a_ plus the booking id, then closes the layer
            // dialog that hosts this page.
            string script = "<script>    parent.document.getElementById('_a_" + id + "').style.display = 'none';     var index = parent.layer.getFrameIndex(window.name); parent.layer.close(index); </script>";

            this.Page.RegisterClientScriptBlock("exess", script);
        }
    }
}
