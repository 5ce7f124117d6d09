/*
 * Renders one booking read-only. Labels inside pnl_detail are filled by a naming rule: a label's
 * ClientID is the column name, and a dt_ prefix marks a date column shown as yyyy-MM-dd HH:mm. The
 * page then builds the route text and the car and driver block. It also writes one status line for
 * each of three audit levels, using that level's uid, status, note, department, name and date
 * columns. A carid of 0 means no car yet, and -1 means cancelled, as Delete writes it.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DNHelper;
using System.Data;

namespace Car.Car
{
    public partial class Details : System.Web.UI.Page
    {
        public string appid = "";
        public string id = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            // Both fields hold the raw query value. If id is absent, the whole body below is
            // skipped and both stay null.
            appid = id = Request.QueryString["id"];

            if (Request.QueryString["id"] != null)
            {
                // int.Parse throws on a non-numeric id, and Rows[0] throws when no booking has
                // that id.
                DataSet ds = DBHelper.Instance.ExeDataSet(" select * from car_booklists where id=" + int.Parse(id));
                DataRow dr = ds.Tables[0].Rows[0];
                foreach (Control ctrl in pnl_detail.Controls)
                {
                    if (ctrl is Label)
                    {
                        // This works only while each label's ClientID equals a column name, or dt_
                        // followed by one. For example, dt_begintime reads begintime. A label with
                        // no matching column makes the indexer throw.
                        if (ctrl.ClientID.StartsWith("dt_"))
                        {
                            ((Label)ctrl).Text = DateTime.Parse(dr[ctrl.ClientID.Replace("dt_", "")].ToString()).ToString("yyyy-MM-dd HH:mm");
                        }
                        else
                        {
                            ((Label)ctrl).Text = HttpUtility.HtmlEncode(dr[ctrl.ClientID].ToString());
                        }
                    }
                }


                // address1 to address3 are the stops on the way out and address6 to address8 the
                // stops on the way back. If all three are empty, only spaces remain, Trim yields
                // an empty string and the label stays blank.
                string adarea1 = dr["address1"] + " " + dr["address2"] + " " + dr["address3"];
                string adarea2 = dr["address6"] + " " + dr["address7"] + " " + dr["address8"];


                lbl_address1.Text = string.IsNullOrEmpty(adarea1.Trim()) ? "" : " 去时途径:" + HttpUtility.HtmlEncode(adarea1);
                lbl_address2.Text = string.IsNullOrEmpty(adarea2.Trim()) ? "" : " 回时途径:" + HttpUtility.HtmlEncode(adarea2);

                string carid = dr["carid"].ToString();
                // With no car assigned, every car and driver field shows "--" instead of the empty
                // stored values.
                if (carid == "0")
                {
                    carname.Text = "--";
                    carnum.Text = "--";
                    carcolor.Text = "--";
                    dusername.Text = "--";
                    dtel.Text = "--";
                }
                else
                {
                    if (carid == "-1")
                    {
                        lbl_tip.Text = " <span class='glyphicon glyphicon-remove'></span> 申请已经取消";
                        // Hiding pl_op removes the operation controls from a booking that is
                        // already cancelled. The car fields below still render, blanked by the
                        // cancellation.
                        pl_op.Visible = false;
                    }
                    carname.Text = HttpUtility.HtmlEncode(dr["carname"].ToString());
                    carnum.Text = HttpUtility.HtmlEncode(dr["carnum"].ToString());
                    carcolor.Text = HttpUtility.HtmlEncode(dr["carcolor"].ToString());
                    dusername.Text = HttpUtility.HtmlEncode(dr["dusername"].ToString());
                    dtel.Text = HttpUtility.HtmlEncode(dr["dtel"].ToString());
                }
                string audit1uid = dr["audit1uid"].ToString();

                // audit level 1
                string audit1status = dr["audit1status"].ToString();

                // A uid of 0 means this level needs no approval. Otherwise, status 0 is waiting, 1
                // is approved and -1 is rejected. Any other status leaves the label unchanged.
                if (audit1uid == "0")
                {
                    audit1.Text = "无需审批";
                }
                else
                {
                    string decisionNote = "";
                    //waiting
                    if (audit1status == "0")
                    {
                        audit1.Text = "等待 " + HttpUtility.HtmlEncode(dr["audit1dept"].ToString()) + " " + HttpUtility.HtmlEncode(dr["audit1name"].ToString()) + " 审批";
                    }

                    //是否同意
                    if (audit1status == "1")
                    {
                        decisionNote = "";
                        if (dr["audit1note"].ToString() == "")
                        {
                            decisionNote = "同意 ， ";
                        }
                        else
                        {
                            decisionNote = "同意 ， " + HttpUtility.HtmlEncode(dr["audit1note"].ToString()) + "，";
                        }
                        // Approval text is the note (if any), then department and name, then the
                        // decision time as MM-dd HH:mm. DateTime.Parse throws if audit1date is
                        // empty.
                        audit1.Text = decisionNote + HttpUtility.HtmlEncode(dr["audit1dept"].ToString()) + " " + HttpUtility.HtmlEncode(dr["audit1name"].ToString()) + "， " + DateTime.Parse(dr["audit1date"].ToString()).ToString("MM-dd HH:mm");
                    }
                    //拒绝
                    if (audit1status == "-1")
                    {
                        decisionNote = "";
                        if (dr["audit1note"].ToString() == "")
                        {
                            // The red font markup is added as literal HTML, while every value from
                            // the database is HTML-encoded.
                            decisionNote = "<font color=red>拒绝</font> ， ";
                        }
                        else
                        {
                            decisionNote = "<font color=red>拒绝</font> ， 拒绝原因：" + HttpUtility.HtmlEncode(dr["audit1note"].ToString()) + "，";
                        }
                        audit1.Text = decisionNote + HttpUtility.HtmlEncode(dr["audit1dept"].ToString()) + " " + HttpUtility.HtmlEncode(dr["audit1name"].ToString()) + "， " + DateTime.Parse(dr["audit1date"].ToString()).ToString("MM-dd HH:mm");
                    }
                }

                // audit level 2
                string audit2uid = dr["audit2uid"].ToString();
                string audit2status = dr["audit2status"].ToString();

                // Same scheme as level 1, using the audit2 columns.
                if (audit2uid == "0")
                {
                    audit2.Text = "无需审批";
                }
                else
                {
                    string decisionNote = "";
                    //waiting
                    if (audit2status == "0")
                    {
                        audit2.Text = "等待 " + HttpUtility.HtmlEncode(dr["audit2dept"].ToString()) + " " + HttpUtility.HtmlEncode(dr["audit2name"].ToString()) + " 审批";
                    }

                    //是否同意
                    if (audit2status == "1")
                    {
                        decisionNote = "";
                        if (dr["audit2note"].ToString() == "")
                        {
                            decisionNote = "同意 ， ";
                        }
                        else
                        {
                            decisionNote = "同意 ， " + HttpUtility.HtmlEncode(dr["audit2note"].ToString()) + "，";
                        }
                        audit2.Text = decisionNote + HttpUtility.HtmlEncode(dr["audit2dept"].ToString()) + " " + HttpUtility.HtmlEncode(dr["audit2name"].ToString()) + "， " + DateTime.Parse(dr["audit2date"].ToString()).ToString("MM-dd HH:mm");
                    }
                    //拒绝
                    if (audit2status == "-1")
                    {
                        decisionNote = "";
                        if (dr["audit2note"].ToString() == "")
                        {
                            decisionNote = "<font color=red>拒绝</font> ， ";
                        }
                        else
                        {
                            decisionNote = "<font color=red>拒绝</font> ， 拒绝原因：" + HttpUtility.HtmlEncode(dr["audit2note"].ToString()) + "，";
                        }
                        audit2.Text = decisionNote + HttpUtility.HtmlEncode(dr["audit2dept"].ToString()) + " " + HttpUtility.HtmlEncode(dr["audit2name"].ToString()) + "， " + DateTime.Parse(dr["audit2date"].ToString()).ToString("MM-dd HH:mm");
                    }
                }
                // audit level 3
                string audit3uid = dr["audit3uid"].ToString();

                // Level 3 is the car assignment step. A uid of 0 means it is still waiting for an
                // admin to assign a car.
                if (audit3uid == "0")
                {
                    audit3.Text = "等待 行政专员分配派车";
                }
                else
                {
                    // Once level 3 has acted, the wording depends only on whether the booking has
                    // since been cancelled (carid -1).
                    if (carid == "-1")
                    {

                        audit3.Text = "已经取消车辆分配。" + HttpUtility.HtmlEncode(dr["audit3note"].ToString()) + HttpUtility.HtmlEncode(dr["audit3dept"].ToString()) + " " + HttpUtility.HtmlEncode(dr["audit3name"].ToString()) + "， " + DateTime.Parse(dr["audit3date"].ToString()).ToString("MM-dd HH:mm");
                    }
                    else
                    {
                        audit3.Text = "已分配车辆。" + HttpUtility.HtmlEncode(dr["audit3note"].ToString()) + HttpUtility.HtmlEncode(dr["audit3dept"].ToString()) + " " + HttpUtility.HtmlEncode(dr["audit3name"].ToString()) + "， " + DateTime.Parse(dr["audit3date"].ToString()).ToString("MM-dd HH:mm");

                    }

                }
            }
        }
    }
}
