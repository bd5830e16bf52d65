/*
 * Lists the deals of the signed-in branch in the grid, filtered by the status dropdown, and lets
 * row commands switch a deal's Isavailable flag. create_deallist takes the branch id from session
 * into data, picks a query by status and hands it to dealbind, which runs it and binds the grid.
 * Page_Load calls it only on the first request, and the search button and the pager call it on
 * postbacks. A row command writes the flag and then transfers to deals.aspx.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using System.Web.Configuration;
using System.Web.UI.HtmlControls;

public class pages_deals : System.Web.UI.Page
{
    private string data;
    protected HtmlSelect status;
    protected Button search;
    protected GridView GridView1;
    protected HtmlGenericControl prodlbl;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            create_deallist(status.Value);
        }
    }
    public void create_deallist(string status)
    {

        try
        {
            // A missing branchid throws NullReferenceException here, which is handled below by
            // signing the user out.
            data = Session["branchid"].ToString();
            string query;
            // "1" lists deals flagged available and "2" those flagged not; any other value leaves
            // the grid unbound. DISTINCT keeps a deal linked to several categories of the branch
            // to one row.
            if (status == "1")
            {
                query = "SELECT DISTINCT Deals.did, Deals.dealname, Deals.time FROM  Deals INNER JOIN  deal_concat ON Deals.did = deal_concat.did INNER JOIN Category ON Category.catid = deal_concat.catid  WHERE (Category.branchid = @branchid and Deals.Isavailable = '1')";
                dealbind(query);
            }
            else if (status == "2")
            {
                query = "SELECT DISTINCT Deals.did, Deals.dealname, Deals.time FROM  Deals INNER JOIN  deal_concat ON Deals.did = deal_concat.did INNER JOIN Category ON Category.catid = deal_concat.catid  WHERE (Category.branchid = @branchid and Deals.Isavailable = '0')";
                dealbind(query);
            }
        }
        catch (NullReferenceException)
        {
            // Clears the forms ticket and the session, then redirects to the login page.
            System.Web.Security.FormsAuthentication.SignOut();
            Session.RemoveAll();
            System.Web.Security.FormsAuthentication.RedirectToLoginPage();
        }
    }
    protected void dealbind(String query)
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

                DataSet ds = new DataSet();
                ad.Fill(ds);
                GridView1.DataSource = ds;
                GridView1.DataBind();

                // Fill puts the result into the first table of a new DataSet. prodlbl is shown
                // only when that table has no rows.
                if (ds.Tables[0].Rows.Count > 0)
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
        // CommandArgument carries the deal id of the clicked row.
        string did = e.CommandArgument.ToString();
        data = Session["branchid"].ToString();

        String conString = WebConfigurationManager.ConnectionStrings["myConnectionString"].ConnectionString;
        string Query;
        if (e.CommandName == "Action")
        {
            // The subquery limits the change to deals linked through deal_concat to a category of
            // this branch, so an id from another branch updates nothing. time records when the
            // flag last changed.
            Query = "update Deals set Isavailable = '0',time = CURRENT_TIMESTAMP where did = @did and did in (select deal_concat.did from deal_concat inner join Category on Category.catid = deal_concat.catid where Category.branchid = @branchid)";
            SqlConnection conn = new SqlConnection(conString);

            using (conn)
            {
                conn.Open();
                SqlCommand myCommand = new SqlCommand(Query, conn);
                myCommand.Parameters.AddWithValue("@did", did);
                myCommand.Parameters.AddWithValue("@branchid", data);
                myCommand.ExecuteNonQuery();
                conn.Close();
            }
        }

        if (e.CommandName == "Action1")
        {
            Query = "update Deals set Isavailable = '1',time = CURRENT_TIMESTAMP where did = @did and did in (select deal_concat.did from deal_concat inner join Category on Category.catid = deal_concat.catid where Category.branchid = @branchid)";
            SqlConnection conn = new SqlConnection(conString);

            using (conn)
            {
                
                conn.Open();
                SqlCommand myCommand = new SqlCommand(Query, conn);
                myCommand.Parameters.AddWithValue("@did", did);
                myCommand.Parameters.AddWithValue("@branchid", data);
                myCommand.ExecuteNonQuery();
                conn.Close();
            }
        }

        // Transferring back reloads the deal list with the new availability. A pager click raises
        // this event too and goes on to the paging handler.
        if (e.CommandName == "Action" || e.CommandName == "Action1")
        {
            Server.Transfer("deals.aspx");
        }

    }
    /// <summary>
    /// Sets the index first, so the rebind shows the chosen page of the re-queried list.
    /// </summary>
    protected void deal_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        GridView1.PageIndex = e.NewPageIndex;
        create_deallist(status.Value);
    }
    /// <summary>
    /// Rebinds with the dropdown's current value, while the grid keeps its PageIndex.
    /// </summary>
    protected void search_Click(object sender, EventArgs e)
    {
        create_deallist(status.Value);
    }
}
