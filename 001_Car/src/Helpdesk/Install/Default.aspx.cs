/*
 * Runs a one-time installer from the server, database, user and password fields. After checking
 * for lock.txt, write access and a connection to master, it drops and recreates the database and
 * runs app_data/car.sql batch by batch. It then writes the connection string and app path into
 * web.config, creates lock.txt and redirects to the app root. While lock.txt exists, the install
 * refuses to run again.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;

namespace Helpdesk.Install
{
    public partial class _Default : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            // Makes the app path end with a slash before it goes into web.config, e.g. /car
            // becomes /car/.
            var apppath = Request.ApplicationPath;
            if (!apppath.EndsWith("/"))
            {
                apppath += "/";
            }


            var db_filename = "car.sql";
            // Both strings use the same credentials: conn targets the new database, and connmaster
            // targets master, where the drop and create run.
            string conn = " server=" + svr.Text + "; database=" + db.Text + "; uid=" + uid.Text + "; pwd=" + pwd.Text + ";";
            string connmaster = " server=" + svr.Text + "; database=master; uid=" + uid.Text + "; pwd=" + pwd.Text + ";";

            if (svr.Text == "" || db.Text == "" || uid.Text == "" || pwd.Text == "")
            {
                Helper.Result(this, "参数无法为空");
                return;
            }


            bool isLock = System.IO.File.Exists(Server.MapPath("lock.txt"));
            if (isLock)
            {
                Helper.Result(this, "请先删除install下的lock.txt文件");
                return;
            }


            //写文件权限测试
            try{
            // Writes a throwaway file in the install folder to confirm write access, which the
            // later lock.txt and web.config writes depend on.
            System.IO.File.WriteAllText(Server.MapPath("test_right.txt"), "test");
            
            }
            catch
            {
                Helper.Result(this, "系统无权写入文件夹权限，请给予文件夹读写权限。");
                return;

            }


            //db权限测试
            if (!CheckDb(connmaster))
            {
                Helper.Result(this, "系统无法连接数据库");
                return;
            }

            // A failed drop is ignored, so an install with no existing database carries on.
            try
            {
                DeleteDatabase(connmaster, db.Text);
            }
            catch
            { }

            try
            {
                if (!CreateDatabase(connmaster, db.Text))
                {
                    Helper.Result(this, "系统无法创建数据库");
                    return;
                }
            }
            catch
            {
            }



            SqlConnection conDB = null;
            try
            {
                var reader = new System.IO.StreamReader(Server.MapPath("~/app_data/" + db_filename));
                using (reader)
                {
                    Response.Write("Connecting to SQL Server database...<BR>");

                    conDB = new SqlConnection(conn);
                    conDB.Open();

                    while (!reader.EndOfStream)
                    {
                        var strBld = new System.Text.StringBuilder();
                        SqlCommand cmd = conDB.CreateCommand();


                        // Reads lines until one whose trimmed, upper-cased text is GO, e.g. " go
                        // ", which ends the batch. GO is a client-side separator that SQL Server
                        // does not accept, so those lines are never sent.
                        while (!reader.EndOfStream)
                        {
                            var line = reader.ReadLine();
                            if (line != null && line.ToUpper().Trim().Equals("GO"))
                            {
                                break; // Reached end of command
                            }
                            else
                            {
                                strBld.AppendLine(line);
                            }
                        }

                        cmd.CommandText = strBld.ToString();
                        // CommandTimeout is in seconds, so each batch may run for up to 3000
                        // seconds.
                        cmd.CommandTimeout = 3000;
                        cmd.ExecuteNonQuery();
                    }
                }
                Response.Write("T-SQL file executed successfully");
            }
            catch (Exception ex)
            {
                // Any batch failure stops here, before web.config or lock.txt are written, so the
                // installer can be run again.
                Response.Write(string.Format("An error occured: {0}", ex.ToString()));
                return;
            }
            finally
            {
                if (conDB != null)
                {
                    try
                    {
                        conDB.Close();
                        conDB.Dispose();
                    }
                    catch (Exception ex)
                    {
                        Response.Write(string.Format("Could not close the connection.  Error was {0}", ex.ToString()));
                    }
                }
            }

            // web.config and lock.txt are written only after the whole script has run.
            if (!WriteWebConfig(Server.MapPath("~/web.config"), conn, apppath))
            {
                Helper.Result(this, "系统无法写入web.config");
                return;
            }
            System.IO.File.WriteAllText(Server.MapPath("lock.txt"), "1");

            Response.Redirect("../");




        }

        /// <summary>
        /// Sets the connectionString of the connectionStrings add element named "connectionstring"
        /// and the value of the appSettings key "apppath", both matched case-insensitively, then
        /// saves the file. Returns true if either element was found. Any exception, such as a
        /// missing section, gives false.
        /// </summary>
        public static bool WriteWebConfig(string FileName,string conn,string apppath)
        {
            try
            {
                bool isset = false;

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(FileName);

                foreach (XmlNode childNode in xmlDoc["configuration"]["connectionStrings"].ChildNodes)
                {
                    if (childNode.Name == "add")
                    {
                        if (childNode.Attributes["name"].Value.ToLower() == "connectionstring")
                        {
                            childNode.Attributes["connectionString"].Value = conn;
                            isset = true;
                            break;
                        }
                    }
                }


               
                foreach (XmlNode childNode in xmlDoc["configuration"]["appSettings"].ChildNodes)
                {
                    if (childNode.Name == "add")
                    {
                        if (childNode.Attributes["key"].Value.ToLower() == "apppath")
                        {
                            childNode.Attributes["value"].Value = apppath;
                            isset = true;
                            break;
                        }
                    }
                }

                xmlDoc.Save(FileName);
                return isset;
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// Returns true only if a connection can be opened with the given string.
        /// </summary>
        public static Boolean CheckDb(string conn)
        {
            try
            {
                SqlConnection conDB = new SqlConnection(conn);
                conDB.Open();
                conDB.Close();
                return true;

            }
            catch (Exception)
            {
                return false;
            }
        }

        public static void  DeleteDatabase(string conn,string dbname)
        {
            // Wraps the name in brackets and doubles any ] inside it, e.g. a]b becomes [a]]b].
            string quotedName = "[" + (dbname ?? "").Replace("]", "]]") + "]";
            // The backup-history call takes the name as a parameter. SINGLE_USER WITH ROLLBACK
            // IMMEDIATE disconnects other sessions so that DROP can go ahead. Every error is
            // swallowed.
            string sql = string.Format("EXEC msdb.dbo.sp_delete_database_backuphistory @database_name = @dbname; ALTER DATABASE {0} SET SINGLE_USER WITH ROLLBACK IMMEDIATE; DROP DATABASE {0}", quotedName);
            try
            {
                using (SqlConnection sqlcon = new SqlConnection(conn))
                {
                    SqlCommand cmd = new SqlCommand(sql);
                    cmd.Parameters.AddWithValue("@dbname", dbname ?? "");
                    cmd.Connection = sqlcon;
                    sqlcon.Open();
                    cmd.ExecuteNonQuery();
                    sqlcon.Close();
                }

            }
            catch (Exception)
            {  
       
            }
        }

        public static Boolean CreateDatabase(string conn, string dbname)
        {

            // Uses the same bracket quoting as DeleteDatabase. Returns true when CREATE DATABASE
            // completes and false on any exception.
            string sql = string.Format("CREATE DATABASE [{0}] ", (dbname ?? "").Replace("]", "]]"));
            try
            {
                using (SqlConnection sqlcon = new SqlConnection(conn))
                {
                    SqlCommand cmd = new SqlCommand(sql);
                    cmd.Connection = sqlcon;
                    sqlcon.Open();
                    cmd.ExecuteNonQuery();
                    sqlcon.Close();
                }
                return true;
            }
            catch (Exception)
            {
                return false;

            }

        }





    }
}
