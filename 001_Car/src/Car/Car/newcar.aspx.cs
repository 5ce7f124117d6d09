/*
 * Serves the car booking form. On first load it fills the start date, the hour lists, the two
 * approver lists and the applicant's contact details. When the allow_apply_select_car setting is
 * "1", it also lists cars joined to their drivers. On submit, save_Click reads every field and
 * checks that the start is before the end. It then inserts one row into car_booklists and reads
 * back the new id. That id builds the mail body, and at most one notice goes to either the
 * administrator or a single approver. The user is finally sent to mycar.aspx with a result
 * message.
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
using System.Data.SqlClient;

namespace Car.Car
{
    public class newcar : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the signed-in user's email, set by InitUser. save_Click uses it as the applicant
        /// address and as the first entry of the cc list, so it stays the account email even if the
        /// contact email box is edited.
        /// </summary>
        protected HiddenField hf_myemail;
        protected TextBox txt_reason;
        protected TextBox txt_startdate;
        protected DropDownList ddl_starttime;
        protected TextBox txt_enddate;
        protected DropDownList ddl_endtime;
        protected TextBox txt_num;
        protected TextBox txt_from1;
        protected TextBox txt_to1;
        protected TextBox txt_address1;
        protected TextBox txt_address2;
        protected TextBox txt_address3;
        protected TextBox txt_from2;
        protected TextBox txt_to2;
        protected TextBox txt_address6;
        protected TextBox txt_address7;
        protected TextBox txt_address8;
        /// <summary>
        /// save_Click reads SelectedItem.Value without a check, so an item must be selected when
        /// the form posts.
        /// </summary>
        protected RadioButtonList rbl_usecartype;
        /// <summary>
        /// Shown or hidden together with ph_apply_select_car2, both driven by the
        /// allow_apply_select_car setting.
        /// </summary>
        protected PlaceHolder ph_apply_select_car;
        protected Repeater rpt_car;
        protected TextBox txt_contactname;
        protected TextBox txt_contactdept;
        protected TextBox txt_contacttel;
        protected TextBox txt_contactemail;
        protected TextBox txt_specialrequire;
        /// <summary>
        /// save_Click treats the value "0" here as "no first approver". Any other value is taken as
        /// a user id whose item text has the form department-displayname.
        /// </summary>
        protected DropDownList ddl_audit1;
        protected RequiredFieldValidator rq1;
        protected DropDownList ddl_audit2;
        protected RequiredFieldValidator rv2;
        protected DropDownList ddl_audit3;
        protected Button save;
        protected PlaceHolder ph_apply_select_car2;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Everything below runs on the first request only. On postback the lists are not
            // refilled, and the user's selections are not reset to the defaults.
            if (!IsPostBack)
            {
                // The yyyy-MM-dd text is the form that save_Click later joins with the hour value
                // before parsing.
                txt_startdate.Text = DateTime.Now.ToString("yyyy-MM-dd");
                Helper.FillTimes(ddl_starttime);
                Helper.FillTimes(ddl_endtime);

                if (Helper.GetWebconfig("allow_apply_select_car") == "1")
                {
                    // The left join keeps cars that have no driver, with the driver columns
                    // returned as null.
                    string sql = @" select id, carname, carnum,num,color, uid, displayname ,Tel,avtor from car_lists left join users_users on car_lists.duid=users_users.uid ";
                    rpt_car.DataSource = DBHelper.Instance.ExeDataSet(sql);
                    rpt_car.DataBind();

                    ph_apply_select_car.Visible = true;
                    ph_apply_select_car2.Visible = true;
                    // The button posts back only when the client function ischkCar returns true.
                    save.OnClientClick = "if(!ischkCar()) return false;";
                }
                else
                {
                    ph_apply_select_car.Visible = false;
                    ph_apply_select_car2.Visible = false;
                }


                // Both selections are cleared first because a DropDownList may have only one
                // selected item, and the next lines mark one by setting Selected directly.
                ddl_starttime.SelectedIndex = -1;
                ddl_endtime.SelectedIndex = -1;
                // Picks the current hour and the next one by item text, for example 14:35 gives
                // "14:00" and "15:00", and 23:10 gives "23:00" and "00:00". FindByText returns
                // null when no item has that exact text, so FillTimes must produce items of the
                // form HH:00.
                ddl_starttime.Items.FindByText(DateTime.Now.ToString("HH") + ":00").Selected = true;
                ddl_endtime.Items.FindByText(DateTime.Now.AddHours(1).ToString("HH") + ":00").Selected = true;
                // Both bind methods append items without clearing, so they run only inside this
                // first-load block.
                CarHelper.BindAuditUser1(ddl_audit1);
                CarHelper.BindAuditUser2(ddl_audit2);

                InitUser();
            }
        }



        /// <summary>
        /// Copies department, phone, display name and email from the current user's row into the
        /// contact boxes and the hidden email field. When no row is found every field keeps its
        /// current value.
        /// </summary>
        public void InitUser()
        {

            DataTable dt = UsersHelper.GetUserInfoById(UserHelper.GetUserId);
            if (dt.Rows.Count > 0)
            {
                DataRow dr = dt.Rows[0];
                txt_contactdept.Text = dr["department"].ToString();
                txt_contacttel.Text = dr["tel"].ToString();
                txt_contactname.Text = dr["displayname"].ToString();
                txt_contactemail.Text = dr["email"].ToString();
                hf_myemail.Value =dr["email"].ToString();

            }
        }

        protected void save_Click(object sender, EventArgs e)
        {


            // Stored as text in the server's current culture format, not as a DateTime parameter.
            string createdate = System.DateTime.Now.ToString();
            #region  collect fields into variables

            string ccemail =Helper.FormatEmail( hf_myemail.Value + ";" + txt_contactemail.Text) ;

            string reason = "";
            DateTime bookdate, enddate;
            string numbers = "1";
            string begintime, endtime;
            string from1 = "";
            string to1 = "";
            string from2 = "";
            string to2 = "";
            string contactname = "";
            string contactdept = "";
            string contacttel = "";
            string contactemail = "";
            string specialrequir = "";
            // carid and duid keep "0", and the car and driver names keep "", when car selection is
            // turned off.
            string carid = "0"; ;
            string carname = "";

            string duid = "0";
            string dusername = "";
            string dtel = "";

            string address1 = "";
            string address2 = "";
            string address3 = "";
            string address6 = "";
            string address7 = "";
            string address8 = "";




            int appuid = UserHelper.GetUserId;
            string appusername = UserHelper.GetUserName;
            string applyemail = hf_myemail.Value;

            string audit1uid = "0";
            string audit1name = "";
            // Approver status starts at 0 and becomes 1 only when no approver is chosen for that
            // level.
            int audit1status = 0;
            string audit1dept = "";

            string audit2uid = "0";
            string audit2name = "";
            int audit2status = 0;
            string audit2dept = "";


            string usecartype = "";

            address1 = txt_address1.Text;
            address2 = txt_address2.Text;
            address3 = txt_address3.Text;

            address6 = txt_address6.Text;
            address7 = txt_address7.Text;
            address8 = txt_address8.Text;

            reason = txt_reason.Text;
            numbers = txt_num.Text;
            try
            {
                // Each date box is joined with a space and the selected hour value. Any text
                // Convert.ToDateTime cannot parse, including an empty end date, ends in the catch
                // below and stops the save.
                bookdate = Convert.ToDateTime(txt_startdate.Text + " " + ddl_starttime.SelectedValue);
                enddate = Convert.ToDateTime(txt_enddate.Text + " " + ddl_endtime.SelectedValue);
            }
            catch (Exception)
            {
                Helper.Result(this, "日期错误");
                return;
            }

            // The same two moments are also kept as culture-formatted strings for the begintime
            // and endtime columns, while bookdate goes in as a DateTime.
            begintime = bookdate.ToString();
            endtime = enddate.ToString();

            // Equal times are rejected as well, so the same day at 14:00 to 14:00 fails and 14:00
            // to 15:00 passes.
            if (bookdate >= enddate)
            {
                Helper.Result(this, "开始时间必须小于结束时间,请重新选择时间");
                return;
            }


            from1 = txt_from1.Text;
            to1 = txt_to1.Text;
            from2 = txt_from2.Text;
            to2 = txt_to2.Text;

            usecartype = rbl_usecartype.SelectedItem.Value;
            if (Helper.GetWebconfig("allow_apply_select_car") == "1")
            {
                // These come straight from the posted form by name, not from server controls. They
                // are read only when the selection block was rendered.
                carname = Request["__carname"];
                carid = Request["__carid"];



                dusername = Request["__dusername"];
                duid = Request["__duid"];
                dtel = Request["__dtel"];
            }


            contactname = txt_contactname.Text;
            contactdept = txt_contactdept.Text;
            contacttel = txt_contacttel.Text;
            contactemail = txt_contactemail.Text;
            specialrequir = txt_specialrequire.Text;


            // Choosing "0" marks level one as already passed (status 1) and stores "--" as the
            // name. Otherwise the text "Dept-Name" is split on '-', giving department "Dept" and
            // name "Name".
            audit1uid = ddl_audit1.SelectedItem.Value;
            if (audit1uid == "0")
            {
                audit1status = 1;
                audit1name = "--";
            }
            else
            {
                audit1name = ddl_audit1.SelectedItem.Text.Split('-')[1];                
                audit1dept = ddl_audit1.SelectedItem.Text.Split('-')[0];
            }


            // Same handling as level one, applied to the second approver list.
            audit2uid = ddl_audit2.SelectedItem.Value;
            if (audit2uid == "0")
            {
                audit2status = 1;
                audit2name = "--";
            }
            else
            {
                audit2name = ddl_audit2.SelectedItem.Text.Split('-')[1];               
                audit2dept = ddl_audit2.SelectedItem.Text.Split('-')[0];

            }
            #endregion
            // SCOPE_IDENTITY in the same batch returns the identity of the row just inserted, and
            // ExeScalar hands it back as the booking id.
            string sql = @"
INSERT INTO  [car_booklists]
           (

            [reason]
           ,[createdate]
           ,[bookdate]
           ,[begintime]
           ,[endtime]
           ,[contactname]
           ,[contactdept]
           ,[contacttel]
           ,[contactemail]
           ,[numbers]
           ,[from1]
           ,[to1]
           ,[from2]
           ,[to2]
           ,[usecartype]
           ,[specialrequire]


           ,[carid]
           ,[carname]
           ,[duid]
           ,[dusername]
           ,[dtel]


           ,[audit1status]
           ,[audit1uid]
           ,[audit1name]
           ,[audit1dept]
           
           ,[audit2status]
           ,[audit2uid]
           ,[audit2name]
           ,[audit2dept]

           ,[appuid]
           ,[appusername]
           
           ,[process]
           ,[ccemail]
            ,address1
            ,address2
            ,address3
            ,address6
            ,address7
            ,address8

)
     VALUES
(

            @reason
           ,@createdate
           ,@bookdate
           ,@begintime
           ,@endtime
           ,@contactname
           ,@contactdept
           ,@contacttel
           ,@contactemail
           ,@numbers
           ,@from1
           ,@to1
           ,@from2
           ,@to2
           ,@usecartype
           ,@specialrequire



           ,@carid
           ,@carname
           ,@duid
           ,@dusername
           ,@dtel
      

          ,@audit1status
           ,@audit1uid
           ,@audit1name
            ,@audit1dept

           ,@audit2status
           ,@audit2uid
           ,@audit2name
            ,@audit2dept

           ,@appuid
           ,@appusername
           
           ,@process
           ,@ccemail

            ,@address1
            ,@address2
            ,@address3
            ,@address6
            ,@address7
            ,@address8


)  ; select SCOPE_IDENTITY()

";
            // Every value goes in as a parameter. process is always "1" for a new booking.
            SqlParameter[] sps = new SqlParameter[]{new SqlParameter("@reason",reason),
            new SqlParameter("@createdate",createdate),
            new SqlParameter("@bookdate",bookdate),
            new SqlParameter("@begintime",begintime),
            new SqlParameter("@endtime",endtime),
            new SqlParameter("@contactname",contactname),
            new SqlParameter("@contactdept",contactdept),
            new SqlParameter("@contacttel",contacttel),
            new SqlParameter("@contactemail",contactemail),
            new SqlParameter("@numbers",numbers),
            new SqlParameter("@from1",from1),
            new SqlParameter("@to1",to1),
            new SqlParameter("@from2",from2),
            new SqlParameter("@to2",to2),
            new SqlParameter("@usecartype",usecartype),
            new SqlParameter("@specialrequire",specialrequir),


            new SqlParameter("@carid",carid),
            new SqlParameter("@carname",carname),
            new SqlParameter("@duid",duid),
            new SqlParameter("@dusername",dusername),
            new SqlParameter("@dtel",dtel),


            new SqlParameter("@audit1status",audit1status),
            new SqlParameter("@audit1uid",audit1uid),
            new SqlParameter("@audit1name",audit1name),
            new SqlParameter("@audit1dept",audit1dept),
            new SqlParameter("@audit2status",audit2status),
            new SqlParameter("@audit2uid",audit2uid),
            new SqlParameter("@audit2name",audit2name),
            new SqlParameter("@audit2dept",audit2dept),
            new SqlParameter("@appuid",appuid),
            new SqlParameter("@appusername",appusername),
            new SqlParameter("@process","1"),
            new SqlParameter("@ccemail",ccemail),

            new SqlParameter("@address1",address1),
            new SqlParameter("@address2",address2),
            new SqlParameter("@address3",address3),

              new SqlParameter("@address6",address6),
            new SqlParameter("@address7",address7),
            new SqlParameter("@address8",address8)

            };

            object newId = DBHelper.Instance.ExeScalar(sql, sps);

            #region send mail
            if (Helper.IsSendmail)
            {
                // 向审批人发送
                string subject = "[new]" + appusername + "申请新的用车，请及时审批.";
                // SCOPE_IDENTITY yields a numeric value, so it goes through ToString before
                // int.Parse, for example 42 becomes "42" becomes 42.
                string body =CarSendMail.GetMailContent(int.Parse(newId.ToString()));
                // The four conditions below exclude each other, so at most one mail is sent. With
                // no approver it goes to the admin, with only the second it goes to the second,
                // and whenever a first approver is chosen it goes only to the first.
                if (audit1uid=="0"  && audit2uid=="0" )
                {  
                  //send to admin
                    string aemail = CarSendMail.GetAdminEmail();
                    // An address without '@' is skipped rather than passed to Sendmail.
                    if (aemail.Contains("@"))
                    {
                        Helper.Sendmail(aemail, subject, body);
                    };
                }


                if (audit1uid == "0" && audit2uid != "0")
                {                    
                    
                    //发给Audit2
                    string aemail = DBHelper.Instance.ExeScalar("   select email from users_users where uid=@uid", new SqlParameter[] { new SqlParameter("@uid", audit2uid) }).ToString();
                    if (aemail.Contains("@"))
                    {
                        Helper.Sendmail(aemail, subject, body);
                    }


                    
                }
               

                if (audit1uid != "0" && audit2uid == "0")
                {
                    
                    //发给Audit1
                   string aemail= DBHelper.Instance.ExeScalar("   select email from users_users where uid=@uid", new SqlParameter[] { new SqlParameter("@uid", audit1uid) }).ToString();
                    if (aemail.Contains("@"))
                    {
                        Helper.Sendmail(aemail, subject, body);
                    }


                    
                }

                // With both approvers chosen, only the first is mailed here.
                if (audit1uid != "0" && audit2uid != "0")
                {
                    
                    //发给Audit1
                    string aemail = DBHelper.Instance.ExeScalar("   select email from users_users where uid=@uid", new SqlParameter[] { new SqlParameter("@uid", audit1uid) }).ToString();
                    if (aemail.Contains("@"))
                    {
                        Helper.Sendmail(aemail, subject, body);
                    }

                }

            ;

            #endregion
            }
            // Shown after the insert whether or not any mail was sent, with mycar.aspx as the
            // target page.
            Helper.Result(this, "申请成功", "mycar.aspx");
        }
    }
}
