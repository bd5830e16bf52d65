/*
 * Lists the units of the signed-in branch in the grid, filtered by the status dropdown, and lets
 * row commands switch a unit between available and unavailable. Page_Load binds the list only on
 * the first request. On later requests the search button and the pager rebind it through
 * create_prodlist, which reads the branch id from session into data and hands a query to prodbind.
 * Row commands write the flag and then transfer away, so the grid is rebuilt by the target page
 * rather than here.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using System.Web.Configuration;
using System.Web.UI.HtmlControls;

public class pages_product : System.Web.UI.Page
{
    protected HtmlSelect status;
    protected Button search;
    protected GridView GridView1;
    protected HtmlGenericControl prodlbl;
    /// <summary>
    /// Holds the rows prodbind loads and is bound to the grid; it lives only for the current page
    /// instance.
    /// </summary>
    DataTable ds = new DataTable();
    private string data;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // On first load the list follows the dropdown's initial value; a value other than "1"
            // or "2" leaves the grid unbound.
            create_prodlist(status.Value);
        }
    }
    public void create_prodlist(string status)
    {

        try
        {
            // A missing branchid key makes ToString throw NullReferenceException, which the catch
            // below treats as a lost session.
            data = Session["branchid"].ToString();
            string query;
            // "1" lists units with available = '1' and "2" those with '0'; the two queries differ
            // only in that flag. DISTINCT turns a unit reached through several Concat rows into
            // one line.
            if (status == "1")
            {
                query = "SELECT DISTINCT Unit.unitid, (Item.itemname+'--'+Unit.unitsize) as itemname, Unit.time FROM Item INNER JOIN Concat INNER JOIN Category ON Concat.catid = Category.catid INNER JOIN Subcategory ON Concat.subcatid = Subcategory.subcatid ON Item.itemid = Concat.itemid JOIN Unit ON Concat.unitid = Unit.unitid WHERE (Category.branchid = @branchid and Unit.available = '1')";
                prodbind(query);
            }
            else if (status == "2")
            {
                query = "SELECT DISTINCT Unit.unitid, (Item.itemname+'--'+Unit.unitsize) as itemname, Unit.time FROM Item INNER JOIN Concat INNER JOIN Category ON Concat.catid = Category.catid INNER JOIN Subcategory ON Concat.subcatid = Subcategory.subcatid ON Item.itemid = Concat.itemid JOIN Unit ON Concat.unitid = Unit.unitid WHERE (Category.branchid = @branchid and Unit.available = '0')";
                prodbind(query);
            }
        }
        catch (NullReferenceException)
        {
            // Signs out, drops all session data and sends the user to the login page, so no list
            // is built without a branch id.
            System.Web.Security.FormsAuthentication.SignOut();
            Session.RemoveAll();
            System.Web.Security.FormsAuthentication.RedirectToLoginPage();
        }
    }
    protected void prodbind(String query)
    {
        string connectionstring = WebConfigurationManager.ConnectionStrings["myConnectionString"].ConnectionString;
        SqlConnection connection = new SqlConnection(connectionstring);
        using (connection)
        {
            SqlCommand cmd = new SqlCommand(query, connection);
            cmd.Connection = connection;
            cmd.Parameters.AddWithValue("@branchid", data);
            connection.Open();

            using (SqlDataAdapter ad = new SqlDataAdapter(cmd))
            {
                cmd.ExecuteNonQuery();

                ad.Fill(ds);
                GridView1.DataSource = ds;
                GridView1.DataBind();

                // prodlbl, the empty-list notice, is shown only when the query returned no rows.
                if (ds.Rows.Count > 0)
                {
                    prodlbl.Visible = false;
                }
                else
                {
                    prodlbl.Visible = true;
                }
            }
            connection.Close();
        }
    }
    protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        // CommandArgument carries the unit id of the clicked row.
        string unitid = e.CommandArgument.ToString();
        data = Session["branchid"].ToString();

        String conString = WebConfigurationManager.ConnectionStrings["myConnectionString"].ConnectionString;
        string Query; 
        // Action marks the unit unavailable and Action1 marks it available again; both stamp time
        // with the database server's current time.
        if (e.CommandName == "Action")
        {
            // The IN subquery limits the update to units linked through Concat to a category of
            // this branch, so an id from another branch updates no rows and raises no error.
            Query = "update Unit set available = '0',time = CURRENT_TIMESTAMP where unitid = @unitid and unitid in (select Concat.unitid from Concat inner join Category on Concat.catid = Category.catid where Category.branchid = @branchid)";
            SqlConnection conn = new SqlConnection(conString);

            using (conn)
            {
                conn.Open();
                SqlCommand myCommand = new SqlCommand(Query, conn);
                myCommand.Parameters.AddWithValue("@unitid", unitid);
                myCommand.Parameters.AddWithValue("@branchid", data);
                myCommand.ExecuteNonQuery();
                conn.Close();
            }
        }

        if (e.CommandName == "Action1")
        {
            Query = "update Unit set available = '1',time = CURRENT_TIMESTAMP where unitid = @unitid and unitid in (select Concat.unitid from Concat inner join Category on Concat.catid = Category.catid where Category.branchid = @branchid)";
            SqlConnection conn = new SqlConnection(conString);

            using (conn)
            {

                conn.Open();
                SqlCommand myCommand = new SqlCommand(Query, conn);
                myCommand.Parameters.AddWithValue("@unitid", unitid);
                myCommand.Parameters.AddWithValue("@branchid", data);
                myCommand.ExecuteNonQuery();
                conn.Close();
            }
        }
        // Transferring back to the list page reloads the list without the unit that was just
        // switched. A pager click raises this event too and goes on to the paging handler.
        if (e.CommandName == "Action" || e.CommandName == "Action1")
        {
            Server.Transfer("product.aspx");
        }

    } 
        /// <summary>
        /// Sets the new index before rebinding, so DataBind shows that page of the freshly queried
        /// list.
        /// </summary>
        protected void product_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        GridView1.PageIndex = e.NewPageIndex;
        create_prodlist(status.Value);
    }
    /// <summary>
    /// Rebinds with the dropdown's current value; the grid keeps its current PageIndex.
    /// </summary>
    protected void search_Click(object sender, EventArgs e)
    {
        create_prodlist(status.Value);
    }
}
