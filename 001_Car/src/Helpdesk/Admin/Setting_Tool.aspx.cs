/*
 * Admin maintenance tools. They empty the app's temp folder, truncate every user table not listed
 * in keep_db.txt, write a SQL Server backup into a dbback folder, and run an install script named
 * after the database. GetTable builds the truncate batch from sysobjects. The backup and install
 * handlers take the database name from the connection string.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.IO;
using System.Text;

namespace Helpdesk.Admin
{
    public partial class Setting_Tool : AdmBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void btn_clear_ext_Click(object sender, EventArgs e)
        {

            // Deleting the folder and then recreating it removes all files and subfolders, leaving
            // an empty temp folder.
            String temp_path = Server.MapPath(AppHelper.GetAppPath() + "temp");
            if (Directory.Exists(temp_path))
            {
                Directory.Delete(temp_path, true);
            }

            if (!Directory.Exists(temp_path))
            {
                Directory.CreateDirectory(temp_path);
            }
            
            Helper.Result(this, "操作成功");
        }
        protected void btn_del_ext_Click(object sender, EventArgs e)
        {
            String sql = GetTable();
            DBHelper.Instance.ExeNonquery(sql);
            Helper.Refresh();
        }


        public String GetTable()
        {
            // Entries in keep_db.txt are split on whitespace. Table names are lowercased before an
            // exact match, so entries in the file must be lowercase to take effect.
            String keepTables = System.IO.File.ReadAllText(Server.MapPath("~/app_data/keep_db.txt"));

            String script = "";

            // Only rows with type 'U', the user tables, are returned, so system objects are never
            // truncated.
            SqlDataReader reader = DBHelper.Instance.ExeDataReader(" select name from sysobjects where type='U' ");

            String tableName = "";
            while (reader.Read())
            {
                tableName = reader["name"].ToString().ToLower();
                if (Array.IndexOf(keepTables.Split(), tableName) >= 0)
                {

                    continue;
                }
                // For example, with tables a and b where b is kept, the script ends up as "
                // truncate table a ; ".
                script = script + " truncate table " + tableName + " ; ";
            }
            reader.Close();

            return script;

        }
        protected void btn_back_ext_Click(object sender, EventArgs e)
        {
            if (!Directory.Exists(Server.MapPath("../dbback")))
            {
                Directory.CreateDirectory(Server.MapPath("../dbback"));
            }
            // The file name carries a yyyyMMddHHmmss timestamp, so backups taken in different
            // seconds never overwrite each other.
            String name="../dbback/car_"+System.DateTime.Now.ToString("yyyyMMddHHmmss")+".bak";

            System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(Helper.GetCon());
            // Constructing a SqlConnection only parses the string. Database returns the initial
            // catalog, and no connection is opened here.
            String dbname = conn.Database;

            // SQL Server writes the backup to this path as it is seen from the database server.
            String sql = " use "+ dbname +"; backup database " + dbname + " to disk='" + Server.MapPath(name) + "'";
            DBHelper.Instance.ExeNonquery(sql);
            Helper.Result(this, "操作成功,请保存数据库",name);

        }
        protected void btn_install_ext_Click(object sender, EventArgs e)
        {
            System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(Helper.GetCon());
            // The install script is expected at app_data/<database name>.sql.
            String scriptFile = conn.Database + ".sql";

            try
            {
                // Open the text file using a stream reader.
                using (StreamReader sr = new StreamReader(Server.MapPath("~/app_data/" + scriptFile)))
                {
                    conn.Open();
                    while (!sr.EndOfStream)
                    {

                        // Each batch is made of the lines up to a line that is only GO, in any
                        // case and ignoring spaces. The GO line is dropped because SqlCommand does
                        // not accept it.
                        StringBuilder strSQL = new StringBuilder();
                        System.Data.SqlClient.SqlCommand cmd = conn.CreateCommand();
                        String strLine;

                        while (!sr.EndOfStream)
                        {
                            strLine = sr.ReadLine();

                            if (strLine != null && strLine.ToUpper().Trim().Equals("GO"))
                                break;
                            strSQL.AppendLine(strLine);
                        }

                        cmd.CommandText = strSQL.ToString();

                        // Allows each batch up to 3000 seconds.
                        cmd.CommandTimeout = 3000;
                        cmd.ExecuteNonQuery();

                    }
                }
                Helper.Result(this, "操作成功");
            }
            catch (Exception ex)
            {
                // Batches that ran before the failure stay applied, and the error text is written
                // into the response.
                Response.Write(string.Format("An error occured: {0}", ex.ToString()));
            }

            finally
            {
                if (conn != null)
                {
                    try
                    {
                        conn.Close();
                        conn.Dispose();
                    }
                    catch (Exception ex)
                    {
                        Response.Write(string.Format("Could not close the connection.  Error was {0}", ex.ToString()));
                    }
                }
            }



        }

    }
}
