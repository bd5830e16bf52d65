/*
 * Lists a branch's orders for the current business day, which runs from 03:00 to 03:00 the next
 * morning, and lets staff close an order or open its details. create_orderlist builds that window
 * from the clock, picks the open or closed variant of the query from the status field, and hands
 * the SQL to orderbind, which binds the grid and shows or hides the empty-list label. The branch
 * id is copied from the session into the data field before orderbind runs, and orderbind reads it
 * from there. The first load, paging and the search button all rebuild the list, while row
 * commands either update the order or pass it on through the session.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;

public partial class pages_order : System.Web.UI.Page
{
    private string data;
    protected void Page_Load(object sender, EventArgs e)
    {
        // On postbacks the list is rebuilt only by the paging and search handlers.
        if (!IsPostBack)
        {
            create_orderlist(status.Value);
        }
    }
    public void create_orderlist(string status)
    {
        // Times from 00:00 to 03:00 inclusive still belong to the previous business day.
        TimeSpan start = TimeSpan.Parse("00:00");
        TimeSpan end = TimeSpan.Parse("03:00");
        TimeSpan now;
        string otherdaytext;
        string nowtext;
        string[] nowparts;
        string[] otherdayparts;
        string today3am,otherday3am,query2;
        DateTime orderdate = DateTime.Now;
        now = orderdate.TimeOfDay;
        // Example: at 01:30 the window is yesterday 03:00 to today 03:00, and at 14:00 it is today
        // 03:00 to tomorrow 03:00. Exactly 03:00 falls in this first branch.
        if ((now >= start) && (now <= end))
        {
            orderdate = DateTime.Today;
            orderdate = orderdate.AddDays(-1);
            otherdaytext = orderdate.ToString("yyyy-MM-dd HH:mm:ss");
            orderdate = DateTime.Now;
            nowtext = orderdate.ToString("yyyy-MM-dd HH:mm:ss");
            // Splitting the formatted text on the space keeps only its yyyy-MM-dd part, to which
            // 03:00:00 is then appended.
            nowparts = nowtext.Split(' ');
            otherdayparts = otherdaytext.Split(' ');
            today3am = nowparts[0];
            today3am += " 03:00:00";
            otherday3am = otherdayparts[0];
            otherday3am += " 03:00:00";
            try
            {
                // A missing branchid makes ToString throw NullReferenceException, which the catch
                // below handles.
                data = Session["branchid"].ToString();
                // Status 1 lists open orders (closed = 0) and status 2 closed ones; any other
                // value binds nothing.
                if (status == "1")
                {
                    query2 = "select [Order].[oid], (customer.firstname+' '+customer.lastname) as name,Customer.address, tbl_city.city_name,[Order].[ordertime],[Order].[description], Customer.phone from customer join [Order] on Customer.cid = [Order].[ordername] join tbl_city on Customer.city = tbl_city.city_id  where [Order].[pending]='0' and [Order].[closed]='0' and [Order].[orderbranch]=@branch and convert(datetime, [Order].[ordertime], 121) BETWEEN convert(datetime,'" + otherday3am + "', 121) AND convert(datetime,'" + today3am + "', 121) ORDER BY [Order].[oid]";
                    orderbind(query2);
                }
                else if (status == "2")
                {
                    query2 = "select [Order].[oid], (customer.firstname+' '+customer.lastname) as name,Customer.address, tbl_city.city_name,[Order].[ordertime],[Order].[description], Customer.phone from customer join [Order] on Customer.cid = [Order].[ordername] join tbl_city on Customer.city = tbl_city.city_id  where [Order].[pending]='0' and [Order].[closed]='1' and [Order].[orderbranch]=@branch and convert(datetime, [Order].[ordertime], 121) BETWEEN convert(datetime,'" + otherday3am + "', 121) AND convert(datetime,'" + today3am + "', 121) ORDER BY [Order].[oid]";
                    orderbind(query2);
                }
            }
            catch (NullReferenceException)
            {
                // Signs the user out, clears the session and sends the user to the forms login
                // page.
                System.Web.Security.FormsAuthentication.SignOut();
                Session.RemoveAll();
                System.Web.Security.FormsAuthentication.RedirectToLoginPage();
            }
        }
        else
        {
            // After 03:00 the window starts at 03:00 today and ends at 03:00 tomorrow.
            orderdate = DateTime.Today;
            orderdate = orderdate.AddDays(1);
            otherdaytext = orderdate.ToString("yyyy-MM-dd HH:mm:ss");
            orderdate = DateTime.Now;
            nowtext = orderdate.ToString("yyyy-MM-dd HH:mm:ss");
            nowparts = nowtext.Split(' ');
            otherdayparts = otherdaytext.Split(' ');
            today3am = nowparts[0];
            today3am += " 03:00:00";
            otherday3am = otherdayparts[0];
            otherday3am += " 03:00:00";
            try
            {
                data = Session["branchid"].ToString();
                if (status == "1")
                {
                    // Same query as in the first branch, but the bounds are today 03:00 first and
                    // tomorrow 03:00 second.
                    query2 = "select [Order].[oid], (customer.firstname+' '+customer.lastname) as name,Customer.address, tbl_city.city_name,[Order].[ordertime],[Order].[description], Customer.phone from customer join [Order] on Customer.cid = [Order].[ordername] join tbl_city on Customer.city = tbl_city.city_id  where [Order].[pending]='0' and [Order].[closed]='0' and [Order].[orderbranch]=@branch and convert(datetime, [Order].[ordertime], 121) BETWEEN convert(datetime,'" + today3am + "', 121) AND convert(datetime,'" + otherday3am + "', 121) ORDER BY [Order].[oid]";
                    orderbind(query2);
                }
                else if (status == "2")
                {
                    query2 = "select [Order].[oid], (customer.firstname+' '+customer.lastname) as name,Customer.address, tbl_city.city_name,[Order].[ordertime],[Order].[description], Customer.phone from customer join [Order] on Customer.cid = [Order].[ordername] join tbl_city on Customer.city = tbl_city.city_id  where [Order].[pending]='0' and [Order].[closed]='1' and [Order].[orderbranch]=@branch and convert(datetime, [Order].[ordertime], 121) BETWEEN convert(datetime,'" + today3am + "', 121) AND convert(datetime,'" + otherday3am + "', 121) ORDER BY [Order].[oid]";
                    orderbind(query2);
                }
            }
            catch (NullReferenceException)
            {
                System.Web.Security.FormsAuthentication.SignOut();
                Session.RemoveAll();
                System.Web.Security.FormsAuthentication.RedirectToLoginPage();
            }
        }
    }
    protected void orderbind(string query)
    {
        string CS = ConfigurationManager.ConnectionStrings["myConnectionString"].ConnectionString;
        using (SqlConnection cnn = new SqlConnection(CS))
        {
            SqlCommand command = new SqlCommand(query, cnn);
            command.Connection = cnn;
            // A null branch id is sent as SQL NULL.
            command.Parameters.AddWithValue("@branch", (object)data ?? DBNull.Value);
            cnn.Open();

            using (SqlDataAdapter oda = new SqlDataAdapter(command))
            {
                command.ExecuteNonQuery();
                DataSet ds = new DataSet();
                oda.Fill(ds);
                GridView1.DataSource = ds;
                GridView1.DataBind();
                if (ds.Tables[0].Rows.Count > 0)
                {
                    orderlbl.Visible = false;
                }
                else
                {
                    orderlbl.Visible = true;
                }
            }
            cnn.Close();
        }
    }
    /// <summary>
    /// Both grid buttons send CommandArgument as text split on commas, with the order id first and
    /// the order time second.
    /// </summary>
    protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        // The branch is read before the command name is checked.
        data = Session["branchid"].ToString();
        if (e.CommandName == "Action")
        {
            string val = e.CommandArgument.ToString();
            string[] values = val.Split(',');
            string oid = values[0];
            string orderdate = values[1];
            // The time is reformatted to yyyy-MM-dd HH:mm:ss so it matches the first 19 characters
            // of the style-121 text of ordertime.
            orderdate = Convert.ToDateTime(orderdate).ToString("yyyy-MM-dd HH:mm:ss");
            // Closes the order and stamps closedtime. Order id, branch and time must all match, so
            // the same oid at another branch or time is left alone.
            string query = "update [Order] set closed = '1',closedtime=CURRENT_TIMESTAMP where oid = @oid and orderbranch=@branch and convert(varchar(19), ordertime, 121) LIKE @orderdate + '%'";
            string CS = ConfigurationManager.ConnectionStrings["myConnectionString"].ConnectionString;
            using (SqlConnection con = new SqlConnection(CS))
            {
                con.Open();
                SqlCommand cmd = new SqlCommand(query, con);
                cmd.Parameters.AddWithValue("@oid", oid);
                cmd.Parameters.AddWithValue("@branch", data);
                cmd.Parameters.AddWithValue("@orderdate", orderdate);
                cmd.ExecuteNonQuery();
                con.Close();
            }
            // Transfers to this page again so the list is loaded afresh.
            Server.Transfer("order.aspx");
        }

        if (e.CommandName == "Action2")
        {
            string val = e.CommandArgument.ToString();
            string[] values = val.Split(',');
            string oid = values[0];
            string orderdate = values[1];
            orderdate = Convert.ToDateTime(orderdate).ToString("yyyy-MM-dd HH:mm:ss");
            // Passes the order id and time in the session, then transfers to orderdetails.aspx.
            Session["oid"] = oid;
            Session["date"] = orderdate;
            Server.Transfer("orderdetails.aspx");
        }
    }
    protected void order_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // The grid keeps no data source across postbacks, so the new page needs the query to run
        // again.
        GridView1.PageIndex = e.NewPageIndex;
        create_orderlist(status.Value);
    }
    protected void search_Click(object sender, EventArgs e)
    {
        create_orderlist(status.Value);
    }
}
