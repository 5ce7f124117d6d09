/*
 * Add, edit and delete screen for one car, with sub-forms for its insurance and inspection
 * records. The id query string selects the mode. With an id, Page_Load hides the add button, and
 * Restore loads the car and both of its record lists in one query. Without an id, only the add
 * form shows. carid is parsed on every request, postbacks included, so the record handlers act on
 * the car named in the URL. The insurance type options come from a text file, one type per line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;

namespace Car.Car
{
    public partial class car_addedit : System.Web.UI.Page
    {
        /// <summary>
        /// Car id taken from the query string. It stays 0 when no id is given, so any records added
        /// in that case get carid 0.
        /// </summary>
        public int carid = 0;


        protected void Page_Load(object sender, EventArgs e)
        {

          
            if (Request.QueryString["id"] != null)
            {
                // Int32.Parse throws on a non-numeric id, so such a request fails before any
                // control is filled.
                carid = Int32.Parse(Request.QueryString["id"]);
            }

            if (!this.Page.IsPostBack)
            {
                // Each line of insuretype.txt becomes one option, with the line as both value and
                // text. The options go into a literal, not a server control, which is why
                // btn_add1_Click reads the chosen type from the raw request.
                string[] insureTypes = File.ReadAllLines(Server.MapPath("~/app_data/insuretype.txt"));
                lt_options.Text = "";
                string options = "";
                foreach (String insureType in insureTypes)
                {
                    options = options + @" <option value='" + insureType + "'>" + insureType + "</option>";
                }
                lt_options.Text = options;
                
                // 初始化drivers
               System.Data.DataSet ds= CarHelper.GetDrivers();
               // The driver list shows username and posts uid. Restore may add one more item if
               // the car's stored driver is not in this list.
               ddl_duid.DataSource = ds;
               ddl_duid.DataTextField = "username";
               ddl_duid.DataValueField = "uid";
               ddl_duid.DataBind();


                //数据
                if (Request.QueryString["id"] != null)
                {
                    btnAdd.Visible = false;
                    Restore();

                    ph_record.Visible = true;
                }
                else
                {
                    btn_edit.Visible = false;
                    btn_del.Visible = false;
                    ph_record.Visible = false;

                }
            }
            else {
                Cache.Remove("drivers");
            }
        }

        /// <summary>
        /// Needs the id query string. It runs only on first load in edit mode, after the driver
        /// list is bound, so the stored driver can be matched against that list.
        /// </summary>
        public void Restore()
        {
            int id = Int32.Parse(Request.QueryString["id"]);

            // Three result sets come back in one batch: Tables[0] is the car, Tables[1] its
            // insurance rows and Tables[2] its inspection rows, each ordered newest id first. Here
            // id and carid hold the same query value.
            string sql = @"select * from car_lists where id=" + id + "; select * from car_insure where carid=" + carid + " order by id desc ; select * from car_check where carid=" + carid + " order by id desc";
            System.Data.DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            // If no car has this id, Tables[0] is empty and Rows[0] throws.
            System.Data.DataRow dr= ds.Tables[0].Rows[0];
            txt_carname.Text = dr["carname"].ToString();
            txt_carnum.Text = dr["carnum"].ToString();
            txt_num.Text = dr["num"].ToString();
            txt_color.Text = dr["color"].ToString();
            txt_note.Text = dr["note"].ToString();
            // A stored status missing from the list is added first. That way the stored value is
            // shown, and kept on save, instead of being replaced by the default.
            if (ddl_status.Items.FindByText(dr["status"].ToString()) == null)
            {
                ddl_status.Items.Add(dr["status"].ToString());
            }
            try
            {
                ddl_status.Items.FindByText(dr["status"].ToString()).Selected = true;
            }
            catch { }
            // The driver works the same way. For example, a car assigned to uid 12 that GetDrivers
            // no longer returns still shows that driver, added with its stored name.
            if (ddl_duid.Items.FindByValue(dr["duid"].ToString()) == null)
            {
                ddl_duid.Items.Add(new ListItem(dr["dusername"].ToString(), dr["duid"].ToString()));
            }
            try
            {
                ddl_duid.Items.FindByValue(dr["duid"].ToString()).Selected = true;
            }
            catch { }

            System.Data.DataTable dt = ds.Tables[1];
            // A repeater with no rows is hidden rather than bound empty.
            if (dt.Rows.Count > 0)
            {
                rpt_insure.Visible = true;
                rpt_insure.DataSource = dt;
                rpt_insure.DataBind();
            }
            else
            {
                rpt_insure.Visible = false;
            }

            //保险年检
            dt = ds.Tables[2];
            if (dt.Rows.Count > 0)
            {
                rpt_nj.Visible = true;
                rpt_nj.DataSource = dt;
                rpt_nj.DataBind();
            }
            else
            {
                rpt_nj.Visible = false;
            }
        }

        protected void btnAdd_Click(object sender, EventArgs e)
        {
            // Purchase and inspection dates are not on this form, so fixed placeholder dates are
            // stored, and km starts at "0".
            string purchasedate = "1900-1-1";
            string njdate = "1900-1-1";

            // With no driver selected, the car is saved with uid -1 and an empty name.
            string driverUid = "-1";
            string driverName = "";
            if (ddl_duid.SelectedItem != null)
            {
                driverUid = ddl_duid.SelectedItem.Value;
                driverName = ddl_duid.SelectedItem.Text;
            }

            string sql = @" 
INSERT INTO  car_lists(carname,carnum,num,status,purchasedate,njdate,note,km,color,duid,dusername )
     VALUES(@carname,@carnum,@num,@status,@purchasedate,@njdate,@note,@km,@color,@duid,@dusername)";


            System.Data.SqlClient.SqlParameter[] sps = { 
                                    new System.Data.SqlClient.SqlParameter("@carname", txt_carname.Text),
                                       new System.Data.SqlClient.SqlParameter("@carnum", txt_carnum.Text),
                                     new System.Data.SqlClient.SqlParameter("@num", txt_num.Text),
                                     new System.Data.SqlClient.SqlParameter("@status", ddl_status.Text),
                                       
    new System.Data.SqlClient.SqlParameter("@purchasedate", purchasedate),
                                    new System.Data.SqlClient.SqlParameter("@njdate",njdate ),
                                      new System.Data.SqlClient.SqlParameter("@note", txt_note.Text),
                        new System.Data.SqlClient.SqlParameter("@km", "0"),
                                      new System.Data.SqlClient.SqlParameter("@color", txt_color.Text),
	new System.Data.SqlClient.SqlParameter("@duid", driverUid),
                                      new System.Data.SqlClient.SqlParameter("@dusername",driverName)
                                     };
            DBHelper.Instance.ExeNonquery(sql, sps);

            Helper.Result(this, "添加成功");
        }



        protected void btn_del_click(object sender, EventArgs e)
        {
            int id = Int32.Parse(Request.QueryString["id"]);
            string sql = "delete from car_lists where id=" + id;
            DBHelper.Instance.ExeNonquery(sql);

            // After the delete, the user is sent back to the page without an id, which is the
            // empty add form.
            Helper.Result(this, "删除成功", "car_addedit.aspx");
        }

        /// <summary>
        /// Rewrites every column of the car from the form. The driver name and uid come from the
        /// list, with the same fallback of -1 when no driver is selected.
        /// </summary>
        protected void btn_edit_Click(object sender, EventArgs e)
        {
            int id = Int32.Parse(Request.QueryString["id"]);
            string purchasedate = "1900-1-1";
            string njdate = "1900-1-1";


            string driverUid = "-1";
            string driverName = "";
            if (ddl_duid.SelectedItem != null)
            {
                driverUid = ddl_duid.SelectedItem.Value;
                driverName = ddl_duid.SelectedItem.Text;
            }

            string sql = @"
update  car_lists set carname=@carname,carnum=@carnum,num=@num,status=@status,purchasedate=@purchasedate,njdate=@njdate,note=@note,km=@km,color=@color,duid=@duid,dusername=@dusername where id=" + id;


            System.Data.SqlClient.SqlParameter[] sps = { 
                                new System.Data.SqlClient.SqlParameter("@carname", txt_carname.Text),
                                       new System.Data.SqlClient.SqlParameter("@carnum", txt_carnum.Text),
                                     new System.Data.SqlClient.SqlParameter("@num", txt_num.Text),
       new System.Data.SqlClient.SqlParameter("@status", ddl_status.Text),
       
    new System.Data.SqlClient.SqlParameter("@purchasedate", purchasedate),
   
                                     new System.Data.SqlClient.SqlParameter("@njdate", "2000-1-1"),
                                      new System.Data.SqlClient.SqlParameter("@note", txt_note.Text),
                        new System.Data.SqlClient.SqlParameter("@km", "0"),
                                      new System.Data.SqlClient.SqlParameter("@color", txt_color.Text),
		new System.Data.SqlClient.SqlParameter("@duid", driverUid),
                                      new System.Data.SqlClient.SqlParameter("@dusername",driverName)
                                     };
            DBHelper.Instance.ExeNonquery(sql, sps);

            Helper.Result(this, "更新成功");
        }


        protected void btn_add1_Click(object sender, EventArgs e)
        {
            // carid comes from the URL. The type comes from the request field insuresel because
            // that select is plain markup built from lt_options. The current user's id and name
            // are stored with the record.
            System.Data.SqlClient.SqlParameter[] sps = { 
                                            new System.Data.SqlClient.SqlParameter("@carid", carid),
                                       new System.Data.SqlClient.SqlParameter("@insuretype", Request.Params["insuresel"]),
                                           new System.Data.SqlClient.SqlParameter("@money", txt_money.Text),
                                               new System.Data.SqlClient.SqlParameter("@begintime", txt_begintime.Text), 
                                                  new System.Data.SqlClient.SqlParameter("@endtime", txt_endtime.Text),
                                               new System.Data.SqlClient.SqlParameter("@uid", UserHelper.GetUserId),
                                          new System.Data.SqlClient.SqlParameter("@username", UserHelper.GetUserName),
new System.Data.SqlClient.SqlParameter("@insurename", txt_insurename.Text)
                                     };
            string sql = @"   insert into car_insure(carid,insuretype,money,begintime,endtime,uid,username,insurename)
  values (@carid,@insuretype,@money,@begintime,@endtime,@uid,@username,@insurename) ";
            DBHelper.Instance.ExeNonquery(sql, sps);

            // The current URL is passed on, so the user stays on this car's page.
            Helper.Result(this, "操作成功", Request.RawUrl);
        }

        protected void btn_add2_Click(object sender, EventArgs e)
        {
            // Builds an inspection record the same way as an insurance record, with TextBox1
            // supplying its note.
            System.Data.SqlClient.SqlParameter[] sps = { 
                                            new System.Data.SqlClient.SqlParameter("@carid", carid),
                                       new System.Data.SqlClient.SqlParameter("@njusername", txt_njusername.Text),
                                           new System.Data.SqlClient.SqlParameter("@money", txt_money2.Text),
                                               new System.Data.SqlClient.SqlParameter("@njdate", txt_njdate.Text), 
                                                  new System.Data.SqlClient.SqlParameter("@expiredate", txt_expiredate.Text),
                                               new System.Data.SqlClient.SqlParameter("@uid", UserHelper.GetUserId),
                                          new System.Data.SqlClient.SqlParameter("@username", UserHelper.GetUserName),
                                                  new System.Data.SqlClient.SqlParameter("@note", TextBox1.Text),

                                     };
            string sql = @"   insert into car_check(carid,njusername,money,njdate,expiredate,uid,username,note)
  values (@carid,@njusername,@money,@njdate,@expiredate,@uid,@username,@note) ";
            DBHelper.Instance.ExeNonquery(sql, sps);

            Helper.Result(this, "操作成功", Request.RawUrl);
        }

        /// <summary>
        /// Turns an insurance end time into status markup. An empty value, including a database
        /// null whose ToString is empty, gives "-". An end date before today gives gray 无; anything
        /// else gives green 有. For example, an end time of yesterday gives gray, but one of today
        /// is still green, because only a date strictly before today counts. A string that is not a
        /// date makes DateTime.Parse throw.
        /// </summary>
        public string insureState(Object endtime)
        {
            if (endtime.ToString() == "")
            {
                return "-";
            }
            else
            {
                if (System.DateTime.Today > DateTime.Parse(endtime.ToString()))
                {
                    return "<span style='color:gray'>无</span>";
                }
                else
                {
                    return "<span style='color:green'>有</span>";
                }
            }
        }
    }
}
