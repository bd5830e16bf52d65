/*
 * Lists the signed-in branch's reservations that are not finished, split by the dropdown into
 * those with approved = '0' and those with approved = '1'. Row commands approve a reservation,
 * mark it finished or open its details. Each command identifies a reservation by a comma-separated
 * CommandArgument of id and reservation time, and matches that time as a prefix of reservetime.
 * Every command branch ends in Server.Transfer, which stops the request, so at most one branch
 * runs and the list is rebuilt on the target page.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using System.Web.Configuration;
using System.Web.UI.HtmlControls;

public class pages_reservation : System.Web.UI.Page
{
    private string data;
    protected HtmlSelect status;
    protected Button search;
    protected GridView GridView1;
    protected HtmlGenericControl reservelbl;
    protected void Page_Load(object sender, EventArgs e)
    {
          if (!IsPostBack)
        {
            create_reservelist(status.Value);
        }
    }
    protected void create_reservelist(string status)
    {

        try
        {
            // A missing branchid in session throws NullReferenceException, which is caught below
            // to sign the user out.
            data = Session["branchid"].ToString();
            string query;
            // Both lists exclude finished reservations; a status value other than "1" or "2" binds
            // nothing.
            if (status == "1")
            {
                query = "SELECT rid,name,guest,reservetime,date from reservation where approved = '0' and finished = '0' and branchid = @branchid";
                reservebind(query);
            }
            else if (status == "2")
            {
                query = "SELECT rid,name,guest,reservetime,date from reservation where approved = '1' and finished = '0' and branchid = @branchid";
                reservebind(query);
            }
        }
        catch (NullReferenceException)
        {
            System.Web.Security.FormsAuthentication.SignOut();
            Session.RemoveAll();
            System.Web.Security.FormsAuthentication.RedirectToLoginPage();
        }
    }
    protected void reservebind(String query)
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

                // reservelbl, the empty notice, is shown only when no reservation matched.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    reservelbl.Visible = false;
                }
                else
                {
                    reservelbl.Visible = true;
                }
            }
            connection.Close();
        }
    }
    protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        
        
        // Read for every command, pager clicks included, and bound as @branchid so only this
        // branch's rows change.
        data = Session["branchid"].ToString();
        
        if (e.CommandName == "Action")
        {
            string thisrid = e.CommandArgument.ToString();

            // The argument must hold the id, then a comma, then the time; without a comma
            // split_id[1] is out of range.
            string[] split_id = thisrid.Split(',');
            string rid = split_id[0];
            string date = split_id[1];
            // Convert.ToDateTime parses with the server culture. Reformatting to yyyy-MM-dd
            // HH:mm:ss gives the same 19-character form as style 121 cut to varchar(19), so the
            // LIKE prefix matches the stored time to the second.
            string conve_date = Convert.ToDateTime(date).ToString("yyyy-MM-dd HH:mm:ss");
            // Setting approved to 1 moves the row from list "1" to list "2".
            string Query = "update reservation set approved=1,approvedtime=CURRENT_TIMESTAMP where rid = @rid and branchid = @branchid and convert(varchar(19), reservetime, 121) LIKE @date + '%'";
             string conString = WebConfigurationManager.ConnectionStrings["myConnectionString"].ConnectionString;
            SqlConnection conn = new SqlConnection(conString);

            using (conn)
            {

                conn.Open();
                SqlCommand myCommand = new SqlCommand(Query, conn);
                myCommand.Parameters.AddWithValue("@rid", rid);
                myCommand.Parameters.AddWithValue("@branchid", data);
                myCommand.Parameters.AddWithValue("@date", conve_date);
                myCommand.ExecuteNonQuery();
                conn.Close();
            }
            Server.Transfer("reservation.aspx");
        }
        if (e.CommandName == "Action1")
        {
            string thisrid = e.CommandArgument.ToString();

            string[] split_id = thisrid.Split(',');
            string rid = split_id[0];
            string date = split_id[1];
            string conve_date = Convert.ToDateTime(date).ToString("yyyy-MM-dd HH:mm:ss");
            // Setting finished to 1 drops the reservation from both lists.
            string Query = "update reservation set finished=1, finishtime=CURRENT_TIMESTAMP where rid = @rid and branchid = @branchid and convert(varchar(19), reservetime, 121) LIKE @date + '%'";
            string conString = WebConfigurationManager.ConnectionStrings["myConnectionString"].ConnectionString;
            SqlConnection conn = new SqlConnection(conString);

            using (conn)
            {

                conn.Open();
                SqlCommand myCommand = new SqlCommand(Query, conn);
                myCommand.Parameters.AddWithValue("@rid", rid);
                myCommand.Parameters.AddWithValue("@branchid", data);
                myCommand.Parameters.AddWithValue("@date", conve_date);
                myCommand.ExecuteNonQuery();
                conn.Close();
            }
            Server.Transfer("reservation.aspx");
        }
        if (e.CommandName == "Action2")
        {
            string thisrid = e.CommandArgument.ToString();

            string[] split_id = thisrid.Split(',');
            string rid = split_id[0];
            string date = split_id[1];
            string conve_date = Convert.ToDateTime(date).ToString("yyyy-MM-dd HH:mm:ss");

            // The rid and the formatted time go into session for reservedetails.aspx. "date" is
            // the same key the order details page reads, so this replaces any value stored under
            // it.
            Session["rid"] = rid;
            Session["date"] = conve_date;
            Server.Transfer("reservedetails.aspx");
        }
    }
    /// <summary>
    /// Sets the new index before rebinding, so the re-queried list opens on that page.
    /// </summary>
    protected void reserve_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        GridView1.PageIndex = e.NewPageIndex;
        create_reservelist(status.Value);
    }
    /// <summary>
    /// Rebinds with the dropdown's current value, while the grid keeps its PageIndex.
    /// </summary>
    protected void search_Click(object sender, EventArgs e)
    {
        create_reservelist(status.Value);
    }
}
