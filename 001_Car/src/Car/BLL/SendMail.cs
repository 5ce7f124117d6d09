/*
 * Builds booking notification mail and checks booking time conflicts. CarSendMail collects the
 * email addresses of users in the 'admin operator' role, builds absolute URLs from the current
 * request, and fills the HTML template ~/template/car.htm with one car_booklists row. MOService
 * decides whether a booking moved from an old time span to a new one collides with other bookings.
 * It also reads a car's upcoming bookings and creates an empty calendar-shaped DataTable.
 * Everything except CreateDataTable is static and keeps no state between calls.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


public class CarSendMail
{
    /// <summary>
    /// Joins every returned email with a trailing comma after each one, e.g. rows A and B give
    /// "A,B,". With no matching rows the result is the empty string.
    /// </summary>
    public static string GetAdminEmail()
    {
        string emails = "";
        // The left join with group by email returns each distinct address of users holding the
        // role once. A null email forms its own group and adds only a comma, because DBNull
        // converts to an empty string in the concatenation.
        string sql = @"  

select   email from users_users left join users_usersinroles
on users_users.uid=users_usersinroles.uid where rolename='admin operator' 
group by  email
";
        DataSet ds = DBHelper.Instance.ExeDataSet(sql);
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            emails += dr["email"] + ",";
        }


        return emails;
    }

    /// <summary>
    /// Uses HttpContext.Current, so it only works during a web request.
    /// </summary>
    public static string GetFullUrl(string url)
    {
        if (HttpContext.Current.Request.Url.IsDefaultPort)
        {
            return HttpContext.Current.Request.Url.Scheme + "://" + HttpContext.Current.Request.Url.Host + AppHelper.GetAppPath() + url;
        }
        else
        {
            return HttpContext.Current.Request.Url.Scheme + "://" + HttpContext.Current.Request.Url.Host + ":" + HttpContext.Current.Request.Url.Port + AppHelper.GetAppPath() + url;
        }
    }


    /// <summary>
    /// Convert.ToString turns DBNull into an empty string, and HtmlEncode makes column text render
    /// as plain text inside the HTML template.
    /// </summary>
    private static string Encode(object value)
    {
        return HttpUtility.HtmlEncode(Convert.ToString(value));
    }

    /// <summary>
    /// Returns the mail body for booking appid by reading the template and replacing each $name$
    /// placeholder with a value from that booking's row. String.Replace replaces every occurrence,
    /// so a placeholder used twice in the template is filled in both places.
    /// </summary>
    public static string GetMailContent(int appid)
    {
        string url = GetFullUrl("");
        DataSet ds = DBHelper.Instance.ExeDataSet("select *  from car_booklists where id=" + appid);
        // Expects the id to exist; with no matching row, Rows[0] throws.
        DataRow app = ds.Tables[0].Rows[0];
        string content = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath("~/template/car.htm"));

        // $url$ receives the site root, because GetFullUrl is given an empty path.
        content = content.Replace("$url$", url);
        content = content.Replace("$id$", appid.ToString());
        // Date columns are turned into text, parsed back and printed as yyyy-MM-dd HH:mm:ss. A
        // null date becomes an empty string, which DateTime.Parse rejects with an exception.
        content = content.Replace("$createdate$", DateTime.Parse(app["createdate"].ToString()).ToString("yyyy-MM-dd HH:mm:ss"));

        content = content.Replace("$contactname$", Encode(app["contactname"]));
        content = content.Replace("$contactdept$", Encode(app["contactdept"]));
        content = content.Replace("$appusername$", Encode(app["appusername"]));
        content = content.Replace("$contacttel$", Encode(app["contacttel"]));
        content = content.Replace("$reason$", Encode(app["reason"]));
        content = content.Replace("$fromdate$", DateTime.Parse(app["begintime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss"));

        content = content.Replace("$todate$", DateTime.Parse(app["endtime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss"));

        content = content.Replace("$numbers$", Encode(app["numbers"]));

        content = content.Replace("$from1$", Encode(app["from1"]));
        content = content.Replace("$to1$", Encode(app["to1"]));

        content = content.Replace("$from2$", Encode(app["from2"]));
        content = content.Replace("$to2$", Encode(app["to2"]));

        content = content.Replace("$usecartype$", Encode(app["usecartype"]));
        content = content.Replace("$specialrequire$", Encode(app["specialrequire"]));


        string carid = app["carid"].ToString();





        // A carid of "0" means no car has been assigned yet. The car name shows '未分配'
        // (unassigned), and the colour, plate and driver placeholders show '--' instead of row
        // values.
        if (carid=="0")
        {
            content = content.Replace("$carname$", "未分配");
            content = content.Replace("$carcolor$", "--");
            content = content.Replace("$carnum$", "--");
            content = content.Replace("$dusername$", "--");
            content = content.Replace("$dtel$", "--");
        }
        else
        {
            content = content.Replace("$carname$", Encode(app["carname"]));
            content = content.Replace("$carcolor$", Encode(app["carcolor"]));
            content = content.Replace("$carnum$", Encode(app["carnum"]));
            content = content.Replace("$dusername$", Encode(app["dusername"]));
            content = content.Replace("$dtel$", Encode(app["dtel"]));
        }


        // Each approval level follows the same rules. A uid of "0" means the level needs no
        // approval. Otherwise a status of 0 shows the pending text, 1 an approval and -1 a
        // rejection, and the status also decides whether department, name and an MM-dd HH:mm date
        // are filled in.
        string audit1uid = app["audit1uid"].ToString();
        string audit1status = app["audit1status"].ToString();
       
        
        if (audit1uid == "0")
        {
            content = content.Replace("$audit1note$", "无需审批");
            content = content.Replace("$audit1dept$", "");
            content = content.Replace("$audit1name$", "");
            content = content.Replace("$audit1date$", "");


        }
        else
        {
            string audit1note = "";
            // With any status other than 0, 1 or -1, none of these branches runs and the
            // $audit1...$ placeholders remain in the output as they are.
            if (audit1status == "0")
            {
                content = content.Replace("$audit1note$", "等待审批");
                content = content.Replace("$audit1dept$", "");
                content = content.Replace("$audit1name$", "");
                content = content.Replace("$audit1date$", "");
            }
            if (audit1status == "1")
            {
                audit1note = "";
                // An empty note gives just the approval word and separator; otherwise the encoded
                // note follows it. For example, the note "ok" gives "同意 ， ok，".
                if (app["audit1note"].ToString() == "")
                {
                    audit1note = "同意 ， ";
                }
                else
                {
                    audit1note = "同意 ， "+Encode(app["audit1note"])+"，";
                }
                content = content.Replace("$audit1note$", audit1note);
                content = content.Replace("$audit1dept$", Encode(app["audit1dept"]));
                content = content.Replace("$audit1name$", Encode(app["audit1name"]));
                content = content.Replace("$audit1date$", DateTime.Parse(app["audit1date"].ToString()).ToString("MM-dd HH:mm"));
            }

            // A rejection works like an approval, except that a non-empty note gets a reason label
            // in front of it.
            if (audit1status == "-1")
            {
                audit1note = "";
                if (app["audit1note"].ToString() == "")
                {
                    audit1note = "拒绝 ， ";
                }
                else
                {
                    audit1note = "拒绝 ， 拒绝原因：" + Encode(app["audit1note"]) + "，";
                }
                content = content.Replace("$audit1note$", audit1note);
                content = content.Replace("$audit1dept$", Encode(app["audit1dept"]));
                content = content.Replace("$audit1name$", Encode(app["audit1name"]));
                content = content.Replace("$audit1date$", DateTime.Parse(app["audit1date"].ToString()).ToString("MM-dd HH:mm"));
            }


        }



        // The second level repeats the first level's rules, using the audit2 columns.
        string audit2uid = app["audit2uid"].ToString();
        string audit2status = app["audit2status"].ToString();
       
        if (audit2uid == "0")
        {
            content = content.Replace("$audit2note$", "无需审批");
            content = content.Replace("$audit2dept$", "");
            content = content.Replace("$audit2name$", "");
            content = content.Replace("$audit2date$", "");


        }
        else
        {
            string audit2note = "";
            if (audit2status == "0")
            {
                content = content.Replace("$audit2note$", "等待审批");
                content = content.Replace("$audit2dept$", "");
                content = content.Replace("$audit2name$", "");
                content = content.Replace("$audit2date$", "");
            }
            if (audit2status == "1")
            {
                 audit2note = "";
                if (app["audit2note"].ToString() == "")
                {
                    audit2note = "同意 ， ";
                }
                else
                {
                    audit2note = "同意 ， " + Encode(app["audit2note"]) + "，";
                }
                content = content.Replace("$audit2note$", audit2note);
                content = content.Replace("$audit2dept$", Encode(app["audit2dept"]));
                content = content.Replace("$audit2name$", Encode(app["audit2name"]));
                content = content.Replace("$audit2date$", DateTime.Parse(app["audit2date"].ToString()).ToString("MM-dd HH:mm"));
            }


            if (audit2status == "-1")
            {
                audit2note = "";
                if (app["audit2note"].ToString() == "")
                {
                    audit2note = "拒绝 ， ";
                }
                else
                {
                    audit2note = "拒绝 ， 拒绝原因：" + Encode(app["audit2note"]) + "，";
                }
                content = content.Replace("$audit2note$", audit2note);
                content = content.Replace("$audit2dept$", Encode(app["audit2dept"]));
                content = content.Replace("$audit2name$", Encode(app["audit2name"]));
                content = content.Replace("$audit2date$", DateTime.Parse(app["audit2date"].ToString()).ToString("MM-dd HH:mm"));
            }

        }


        // The third level has no status check. A uid of "0" blanks all four placeholders. Any
        // other uid shows the note (or '同意' when the note is empty) followed by a comma, plus
        // department, name and date.
        string audit3uid = app["audit3uid"].ToString();
        if (audit3uid == "0")
        {
            content = content.Replace("$audit3note$", "");
            content = content.Replace("$audit3dept$", "");
            content = content.Replace("$audit3name$", "");
            content = content.Replace("$audit3date$", "");


        }
        else
        {
            content = content.Replace("$audit3note$", (app["audit3note"].ToString()==""?"同意":Encode(app["audit3note"])) + ",");
            content = content.Replace("$audit3dept$", Encode(app["audit3dept"]));
            content = content.Replace("$audit3name$", Encode(app["audit3name"]));
            content = content.Replace("$audit3date$", DateTime.Parse(app["audit3date"].ToString()).ToString("MM-dd HH:mm"));
        }


        return content;




    }
}

namespace Car.BLL
{
    /// <summary>
    /// Time-span checks used when moving an existing booking to a new time, with helpers for a
    /// car's future bookings and an empty calendar table.
    /// </summary>
    public class MOService
    {
        /// <summary>
        /// Returns true when [dtstart, dtend] overlaps no row's [begintime, endtime], returning
        /// false at the first overlap. Touching ends count as free. For example, with a row from
        /// 9:00 to 10:00, a span from 10:00 to 11:00 passes and one from 9:30 to 10:30 fails. A
        /// null table gives false, while an empty table gives true.
        /// </summary>
        public static bool ValidDateIsOk(DateTime dtstart, DateTime dtend, DataTable dt)
        {
            if (dt != null)
            {
                bool result = true;
                foreach (DataRow dr in dt.Rows)
                {
                    if (dtstart >= Convert.ToDateTime(dr["endtime"]) || dtend <= Convert.ToDateTime(dr["begintime"]))
                    {
                        result = true;
                    }
                    else
                    {
                        return false;
                    }
                }
                return result;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Same check with isRoomChange false.
        /// </summary>
        public static bool IsRoomFree(DateTime oStart, DateTime oEnd, DateTime nStart, DateTime nEnd, DataTable datatable)
        {
            return IsRoomFree(oStart, oEnd, nStart, nEnd, datatable, false);
        }

        /// <summary>
        /// Compares the booking's old span (oStart–oEnd) with the requested span (nStart–nEnd).
        /// Only the part of the new span lying outside the old span is checked against the table.
        /// For example, old 9:00–11:00 and new 10:00–12:00 checks only 11:00–12:00. The cases are
        /// tried in order, so the first two catch any new span that only touches or misses the old
        /// one.
        /// </summary>
        public static bool IsRoomFree(DateTime oStart, DateTime oEnd, DateTime nStart, DateTime nEnd, DataTable datatable, bool isRoomChange)
        {
            ///old start ------------oldEnd
            //                             new start ------newEnd
            /////////////////////////////////////////////////
            if (nEnd <= oStart)
            {
                return ValidDateIsOk(nStart, nEnd, datatable);//空闲
            }

            ///old start ------------oldEnd
            //                                               new start ------newEnd
            //////////////////////////////////////////////////////////////
            if (nStart >= oEnd)
            {
                return ValidDateIsOk(nStart, nEnd, datatable);//空闲

            }

            /// old start ------------oldEnd
            //        new start -----newEnd
            //////////////////////////////////////////////////////////////
            if (nEnd >= oStart && nEnd <= oEnd && nStart <= oStart)
            {
                return ValidDateIsOk(nStart, oStart, datatable);//空闲


            }

            /// old start ------------oldEnd
            //            new start -----newEnd
            //////////////////////////////////////////////////////////////
            if (nStart >= oStart && nStart <= oEnd && nEnd >= oEnd)
            {
                return ValidDateIsOk(oEnd, nEnd, datatable);//空闲


            }

            /// old start ------------oldEnd
            //              new start ---newEnd
            //////////////////////////////////////////////////////////////
            if (nStart >= oStart && nEnd <= oEnd)
            {
                // A new span inside the old one counts as free without a lookup, unless
                // isRoomChange is set; in that case the whole new span is checked.
                if(isRoomChange)
                {
                    return ValidDateIsOk(nStart, nEnd, datatable);//空闲
                }
                return true;
            }


            ///old start ------------oldEnd
            //     new start ---------------newEnd
            //////////////////////////////////////////////////////////////
            if (nStart <= oStart && oEnd <= nEnd)
            {
                // When the new span extends past the old one on both sides, both uncovered pieces
                // must be free.
                return ValidDateIsOk(nStart, oStart, datatable) && ValidDateIsOk(oEnd, nEnd, datatable);//空闲
            }





            // Spans that start before they end always match one of the cases above, so only
            // inconsistent spans reach this line.
            return false;//修改也算该会议室不可用
        }



      /// <summary>
      /// Returns the bookings for carid that start strictly after dt, leaving out rows whose
      /// process is 2 or 4. Each row's title combines contact name, the numbers column in
      /// parentheses and the reason. The date is inserted into the SQL as yyyy-MM-dd HH:mm:ss text.
      /// </summary>
      public static DataTable GetOutlookCalendar(int carid, DateTime dt)
    {
        string sDt = dt.ToString("yyyy-MM-dd HH:mm:ss");
        string sql = "";
        sql = @" select 
                    car_booklists.id, 
                    car_booklists.begintime, 
                    car_booklists.endtime, 
                    car_booklists.contactname + '(' + car_booklists.numbers + '人) ' + car_booklists.reason  AS title ";
        sql += " from car_booklists   where begintime>'" + sDt + "' and carid=" + carid + " and process<>2 and process<>4   ";

        DataSet ds = DBHelper.Instance.ExeDataSet(sql);
        return ds.Tables[0];
    }
        /// <summary>
        /// Creates an empty table named calendar with a read-only, unique, auto-increment int id as
        /// primary key and six string columns; nothing here adds rows.
        /// </summary>
        public DataTable CreateDataTable()
        {
            DataTable dt = new DataTable("calendar");
            DataColumn column;
          
            column = new DataColumn();
            column.DataType = System.Type.GetType("System.Int32");
            column.ColumnName = "id";
            column.AutoIncrement = true;
            column.ReadOnly = true;
            column.Unique = true;
            dt.Columns.Add(column);

            // Create second column.
            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "subject";
            column.AutoIncrement = false;
            column.Caption = "subject";
            column.ReadOnly = false;
            column.Unique = false;
            dt.Columns.Add(column);

            //location
            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "location";
            column.AutoIncrement = false;
            column.Caption = "location";
            column.ReadOnly = false;
            column.Unique = false;
            dt.Columns.Add(column);

            //开始
            column = new DataColumn();
            // dtstart and dtend are string columns, so callers store dates as preformatted text.
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "dtstart";
            column.AutoIncrement = false;
            column.Caption = "dtstart";
            column.ReadOnly = false;
            column.Unique = false;
            dt.Columns.Add(column);

            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "dtend";
            column.AutoIncrement = false;
            column.Caption = "dtend";
            column.ReadOnly = false;
            column.Unique = false;
            dt.Columns.Add(column);

            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "busystatus";
            column.AutoIncrement = false;
            column.Caption = "busystatus";
            column.ReadOnly = false;
            column.Unique = false;
            dt.Columns.Add(column);

            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "instancetype";
            column.AutoIncrement = false;
            column.Caption = "instancetype";
            column.ReadOnly = false;
            column.Unique = false;
            dt.Columns.Add(column);



            // Make the ID column the primary key column.
            DataColumn[] PrimaryKeyColumns = new DataColumn[1];
            PrimaryKeyColumns[0] = dt.Columns["id"];
            dt.PrimaryKey = PrimaryKeyColumns;


            return dt;
        }
    }
}
