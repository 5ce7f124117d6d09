/*
 * Reads a spreadsheet into a DataTable of strings with ExcelDataReader: the first row read becomes
 * the column names, and each later row becomes one DataRow.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using ExcelDataReader;

public class ExcelHelper
{
    // the first sheet of an .xls/.xlsx given by a path relative to the page; the first row holds the column names
    public static DataTable ExcelToTable(string path)
    {
        DataTable dt = new DataTable();
        using (FileStream stream = File.OpenRead(HttpContext.Current.Server.MapPath(path)))
        using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
        {
            bool header = true;
            while (reader.Read())
            {
                if (header)
                {
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        string name = Convert.ToString(reader.GetValue(i)).Trim();
                        // A blank or repeated header gets a positional name, because the column
                        // collection throws on a duplicate; e.g. headers "Name", "", "Name" become
                        // Name, Column2, Column3.
                        dt.Columns.Add(name == "" || dt.Columns.Contains(name) ? "Column" + (i + 1) : name);
                    }
                    header = false;
                    continue;
                }
                DataRow dr = dt.NewRow();
                // Cells beyond the header row's width are dropped; in a shorter row, the remaining
                // columns stay DBNull.
                for (int i = 0; i < dt.Columns.Count && i < reader.FieldCount; i++)
                {
                    object value = reader.GetValue(i);
                    // Cells are stored as invariant-culture text, so 1.5 stays "1.5" under any
                    // server culture; empty cells become DBNull.
                    dr[i] = value == null ? (object)DBNull.Value : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
                }
                dt.Rows.Add(dr);
            }
        }
        return dt;
    }
}
