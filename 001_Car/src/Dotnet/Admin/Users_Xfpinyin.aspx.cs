/*
 * Rebuilds every user's pinyin column. The page reads each user's display name, computes
 * Pinyin.GetFirst from it, and sends one update per user as a single batch.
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

namespace Dotnet.Admin
{
    public partial class Users_Xfpinyin : AdmBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void btn_fix_pin_Click(object sender, EventArgs e)
        {
            string sql = " select uid, displayname, pinyin from users_users   ";
            DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            sql = "";
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // The uid is written into the statement straight from the row, and quotes in the
                // computed value are doubled.
                sql = sql + " update users_users set pinyin='" + Pinyin.GetFirst(dr["displayname"].ToString()).Replace("'", "''") + "' where uid=" + dr["uid"] + " ; ";
            }

            // All updates travel in one command, whose text grows by one statement per user.
            DBHelper.Instance.ExeNonquery(sql);
            Helper.Result(this, "操作成功");
        }
    }
}
