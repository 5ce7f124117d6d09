/*
 * Grid editor for cars, backed by a SqlDataSource. Before a row is updated, the driver chosen in
 * that row's ddl_drivers list supplies the dusername and duid update parameters.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Car.admin
{
    public partial class car_mgr : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void GridView1_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            GridViewRow row = GridView1.Rows[e.RowIndex];

            DropDownList ddl = row.FindControl("ddl_drivers") as DropDownList;
            String driverName = ddl.SelectedItem.Text;
            String driverUid = ddl.SelectedItem.Value;
            // DefaultValue is set just before the update runs, so both the driver's name and id
            // are saved from a single list.
            this.SqlDataSource1.UpdateParameters["dusername"].DefaultValue = driverName;
            this.SqlDataSource1.UpdateParameters["duid"].DefaultValue = driverUid;
        }
    }
}
