/*
 * Adds, edits and removes drivers and records drivers_kf entries for them. Without a uid in the
 * query string the page is in add mode and hides edit and delete. With a uid it hides Add, shows
 * the drivers_kf section, and Restore fills the form. Saving adds the user to the Drivers role if
 * absent, then inserts or updates the drivers_info row; deleting removes only the role row.
 */
using System;
using Car.logic;
using Car.Model;
using Car.BLL;
using Book.SqlDAL;
using System.Data;
using System.Data.SqlClient;
namespace Car.Car
{
    public partial class driver_addedit : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                // Every user is listed, shown as display name with username in parentheses and
                // valued by uid.
                string sql=" select displayname+'('+username+')' as name, uid from users_users order  by  displayname asc ";
                ddl_drivername.DataSource = DBHelper.Instance.ExeDataSet(sql);
                ddl_drivername.DataTextField = "name";
                ddl_drivername.DataValueField = "uid";
                ddl_drivername.DataBind();
                if (Request.QueryString["uid"] != null)
                {
                    btnAdd.Visible = false;
                    ph_addkf.Visible = true;
                    Restore();
                }
                else
                {
                    ph_addkf.Visible = false;
                    btn_edit.Visible = false;
                    btn_del.Visible = false;
                }
          }


        }

        /// <summary>
        /// 还原
        /// </summary>
        public void Restore()
        {
            // Expects a numeric uid of a user in the 'drivers' role, since otherwise Rows[0]
            // throws for lack of a row. birthday, from1, to1 and firstdriver must also parse as
            // dates; an empty value makes DateTime.Parse throw.
            int uid = int.Parse(Request.QueryString["uid"]);
            string sql=@" select uid,username,displayname,Department,mobile,avtor,drivercartype,firstdriver,from1,to1,birthday,drivers_info.note 
from users_users left  join drivers_info   on users_users.uid=drivers_info.duid
where uid  in (select uid from users_usersinroles where rolename='drivers')  and users_users.uid=" + uid;
            sql = sql + " ; select * from drivers_kf where duid=" + uid + " order by id desc ";
            DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            DataRow dr = ds.Tables[0].Rows[0];
          
            txt_birthday.Text =DateTime.Parse( dr["birthday"].ToString()).ToString("yyyy-MM-dd");
            txt_from1.Text = DateTime.Parse(dr["from1"].ToString()).ToString("yyyy-MM-dd"); ;
            txt_to1.Text = DateTime.Parse(dr["to1"].ToString()).ToString("yyyy-MM-dd");
            txt_firstdriver.Text = DateTime.Parse(dr["firstdriver"].ToString()).ToString("yyyy-MM-dd");

            txt_note.Text = dr["note"].ToString();
            try
            {
                // The driver list is locked in edit mode. FindByValue returns null when the uid is
                // not listed, and the catch swallows the resulting exception, leaving the default
                // selection.
                ddl_drivername.Enabled = false; 
               
                ddl_drivername.Items.FindByValue(dr["uid"].ToString()).Selected = true;
            }
            catch
            {

            }
            try
            {
                ddl_drivercartype.Items.FindByText(dr["drivercartype"].ToString()).Selected = true;
            }
            catch
            {

            }

            DataTable dt = ds.Tables[1];

            // The drivers_kf repeater shows only when records exist, with the newest first.
            if (dt.Rows.Count > 0)
            {
                rpt_kf.Visible = true;
                rpt_kf.DataSource = dt;
                rpt_kf.DataBind();
            }
            else
            {
                rpt_kf.Visible = false;
            }

        }



        protected void btnAdd_Click(object sender, EventArgs e)
        {
            //新增司机
            string uid = ddl_drivername.SelectedItem.Value;
            // Both statements check existence first. Saving the same driver again adds no second
            // role row, and the second statement updates drivers_info instead of inserting when a
            // row already exists.
            string sql = @"
 if(not exists(select * from users_usersinroles where rolename='Drivers' and uid=@uid))
  begin
  insert into users_usersinroles(uid,rolename) values(@uid,'Drivers')
  end
";
            DBHelper.Instance.ExeNonquery(sql, new SqlParameter[] { new SqlParameter("@uid", uid) });


            //增加关联
            sql = @"
if (not exists (select * from drivers_info where duid=@duid ))
begin
insert into drivers_info(duid,drivercartype,firstdriver,from1,to1,birthday,note)
values (@duid,@drivercartype,@firstdriver,@from1,@to1,@birthday,@note)
end
else
begin
update drivers_info set drivercartype=@drivercartype,firstdriver=@firstdriver,from1=@from1, to1=@to1,birthday=@birthday,note=@note where duid=@duid
end

";

            // Empty from1, to1 and birthday are sent as 1900-1-1. firstdriver is sent as typed,
            // even when empty.
            SqlParameter[] para = new SqlParameter[] {
				new SqlParameter("@drivercartype",ddl_drivercartype.SelectedItem.Text ),
					new SqlParameter("@firstdriver",txt_firstdriver.Text ),
					new SqlParameter("@from1",txt_from1.Text ==""?   "1900-1-1":txt_from1.Text),
					new SqlParameter("@to1",txt_to1.Text ==""?   "1900-1-1":txt_to1.Text),
					new SqlParameter("@birthday",txt_birthday.Text==""?  "1900-1-1":txt_birthday.Text),
					new SqlParameter("@note",txt_note.Text.ToString() ),
					new SqlParameter("@duid",ddl_drivername.SelectedItem.Value ),
					};
            DBHelper.Instance.ExeNonquery(sql, para);
            Helper.Result(this, "操作成功");
        }

        /// <summary>
        /// //移除该人司机身份
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btn_del_click(object sender, EventArgs e)
        {
            // Only the role row is deleted; drivers_info and drivers_kf rows for the uid remain.
            // The redirect target opens the page without a uid, which is add mode.
            int uid = int.Parse(Request.QueryString["uid"]);
            string sql ="delete  from users_usersinroles where rolename='Drivers' and uid=" + uid;
            DBHelper.Instance.ExeNonquery(sql);
            Helper.Result(this, "移除成功", "driver_addedit.aspx");

        }

        protected void btn_addkf_Click(object sender, EventArgs e)
        {
             string sql = "insert into drivers_kf(duid,kfdate,kf,uid,username) values (@duid,@kfdate,@kf,@uid,@username)";
            // duid comes from the query string, so a record needs the edit-mode URL where this
            // section is visible. uid and username record who entered it.
            SqlParameter[] para = new SqlParameter[]{
				new SqlParameter("@duid",Request.QueryString["uid"]),
					new SqlParameter("@kfdate",txt_kfdate.Text),
					new SqlParameter("@kf",txt_kf.Text),
					new SqlParameter("@uid",UserHelper.GetUserId),
					new SqlParameter("@username",UserHelper.GetUserName),
					};
            DBHelper.Instance.ExeNonquery(sql, para);
            Helper.Result(this, "操作成功", Request.RawUrl);

        }
    }
}
