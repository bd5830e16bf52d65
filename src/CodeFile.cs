/*
 * Three Web Forms pages serve one branch, and every query is limited by the branch id held in
 * Session["branchid"]. The complaint list shows complaints in one stage, picked by the `status`
 * control, and its row buttons move a complaint one stage further by setting its next flag column.
 * The dashboard lists pending orders and lets a row be marked done, with a timer that reloads it.
 * Both lists show only records whose time falls inside a 24-hour window that runs from 03:00 to
 * 03:00. The detail page opens after a complaint row's detail button stores the complaint id and
 * timestamp in session, and it fills a printable receipt from the fields it loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

public partial class pages_complain : System.Web.UI.Page
{
    /// <summary>
    /// Branch id copied from session at the start of each list build or row command. It is used
    /// only within that same request.
    /// </summary>
    string data;
 


    /// <summary>
    /// The list is built only on the first GET. Searching and paging call create_complainlist
    /// themselves, and row commands work from the rows already shown and then transfer away.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)

    {
        if (!IsPostBack)

        {
            // status.Value is passed as a string; only "1" to "4" select a query, and any other
            // value leaves the grid as it was.
            create_complainlist(status.Value);
        }

    }

    //===============for the complaint querying in complain.aspx========//
    public void create_complainlist(string status)
    {
        // Times from 00:00 through 03:00 inclusive still count as the previous window, so at
        // exactly 03:00:00 the earlier window is used.
        TimeSpan loadTimeBetweenStart = TimeSpan.Parse("00:00");
        TimeSpan loadTimeBetweenEnd = TimeSpan.Parse("03:00");
        // Uses the web server's local clock, so the window boundaries follow the server's time
        // zone.
        TimeSpan currentTime = DateTime.Now.TimeOfDay;
        //time < 3am
        if (currentTime >= loadTimeBetweenStart && currentTime <= loadTimeBetweenEnd)
        {
            //date yesterday
            DateTime day1 = DateTime.Today;
            // At 01:30 the window starts at yesterday's date with 03:00:00 and ends at today's
            // date with 03:00:00, so it is the 24 hours that end at today's 03:00.
            day1 = day1.AddDays(-1);
            string x = day1.ToString("yyyy-MM-dd HH:mm:ss");

            //date today
            DateTime day2 = DateTime.Now;
            string y = day2.ToString("yyyy-MM-dd HH:mm:ss");
            // Splitting on the space keeps only the yyyy-MM-dd part, so the current time of day is
            // dropped and replaced by a fixed 03:00:00.
            String[] strydate = y.Split(' ');
            String[] strxdate = x.Split(' ');

            string ystrdate = strydate[0];
            ystrdate = ystrdate + " 03:00:00";

            string strxday = strxdate[0];
            strxday = strxday + " 03:00:00";

            //connect to select branch id
            try
            {
                // When the session has expired, Session["branchid"] is null and ToString throws
                // NullReferenceException, which is caught below to sign the user out.
                data = Session["branchid"].ToString();
           
          
          

            // Status 1 is a newly initiated complaint that processing has not yet started on. The
            // four statuses differ only in which of process, resolved and closed are '1'.
            if (status == "1")
            {
                // The start and end strings use the yyyy-MM-dd HH:mm:ss form, which style 121
                // parses. BETWEEN includes both ends, so a record at exactly 03:00:00 falls in
                // both neighbouring windows.
                string anewquery = "select cid,name,type,description,inittime from complaints where branchid=@branchid and initiate='1' and process='0' and resolved='0' and closed='0' and convert(datetime,inittime, 121) BETWEEN convert(datetime,@start, 121) AND convert(datetime,@end, 121)";
                compbind(anewquery, new SqlParameter("@branchid", data), new SqlParameter("@start", strxday), new SqlParameter("@end", ystrdate));
            }
            // Status 2 means processing has started but the complaint is not yet resolved.
            if (status == "2")
            {
                string anewquery = "select cid,name,type,description,inittime from complaints where branchid=@branchid and initiate='1' and process='1' and resolved='0' and closed='0' and convert(datetime,inittime, 121) BETWEEN convert(datetime,@start, 121) AND convert(datetime,@end, 121) ";
                compbind(anewquery, new SqlParameter("@branchid", data), new SqlParameter("@start", strxday), new SqlParameter("@end", ystrdate));

            }
            // Status 3 means resolved but not yet closed.
            if (status == "3")
            {
                string anewquery = "select cid,name,type,description,inittime from complaints where branchid=@branchid and initiate='1' and process='1' and resolved='1' and closed='0' and convert(datetime,inittime, 121) BETWEEN convert(datetime,@start, 121) AND convert(datetime,@end, 121)";
                compbind(anewquery, new SqlParameter("@branchid", data), new SqlParameter("@start", strxday), new SqlParameter("@end", ystrdate));
            }
            // Status 4 means closed; every flag is '1'.
            if (status == "4")
            {
                string anewquery = "select cid,name,type,description,inittime from complaints where branchid=@branchid and initiate='1' and process='1' and resolved='1' and closed='1' and convert(datetime,inittime, 121) BETWEEN convert(datetime,@start, 121) AND convert(datetime,@end, 121)";
                compbind(anewquery, new SqlParameter("@branchid", data), new SqlParameter("@start", strxday), new SqlParameter("@end", ystrdate));
            }
            }
            catch (NullReferenceException ex1)
            {
                // Any NullReferenceException in the try block, most often from a missing session
                // branch id, ends the login and sends the user to the forms-authentication login
                // page.
                System.Web.Security.FormsAuthentication.SignOut();
                Session.RemoveAll();
                System.Web.Security.FormsAuthentication.RedirectToLoginPage();
            }
        }
        //time after 3am
        else
        {
            //date tomorrow
            DateTime day1 = DateTime.Today;
            // After 03:00 the window runs forward, from today's 03:00:00 to tomorrow's 03:00:00.
            // For example, at 14:00 it covers today 03:00 through tomorrow 03:00.
            day1 = day1.AddDays(1);
            string x = day1.ToString("yyyy-MM-dd HH:mm:ss");

            //date today
            DateTime day2 = DateTime.Now;
            string y = day2.ToString("yyyy-MM-dd HH:mm:ss");
            String[] strydate = y.Split(' ');
            String[] strxdate = x.Split(' ');

            string ystrdate = strydate[0];
            ystrdate = ystrdate + " 03:00:00";

            string strxday = strxdate[0];
            strxday = strxday + " 03:00:00";

            //connect to select branch id
            try
            {
                data = Session["branchid"].ToString();

           
            if (status == "1")
            {
                string anewquery = "select cid,name,type,description,inittime from complaints where branchid=@branchid and initiate='1' and process='0' and resolved='0' and closed='0' and convert(datetime,inittime, 121) BETWEEN convert(datetime,@start, 121) AND convert(datetime,@end, 121)";
                // In this branch today's 03:00 is the start and tomorrow's 03:00 is the end, the
                // reverse of which string holds which day in the branch above.
                compbind(anewquery, new SqlParameter("@branchid", data), new SqlParameter("@start", ystrdate), new SqlParameter("@end", strxday));
            }
            if (status == "2")
            {
                string anewquery = "select cid,name,type,description,inittime from complaints where branchid=@branchid and initiate='1' and process='1' and resolved='0' and closed='0' and convert(datetime,inittime, 121) BETWEEN convert(datetime,@start, 121) AND convert(datetime,@end, 121) ";
                compbind(anewquery, new SqlParameter("@branchid", data), new SqlParameter("@start", ystrdate), new SqlParameter("@end", strxday));

            }
            if (status == "3")
            {
                string anewquery = "select cid,name,type,description,inittime from complaints where branchid=@branchid and initiate='1' and process='1' and resolved='1' and closed='0' and convert(datetime,inittime, 121) BETWEEN convert(datetime,@start, 121) AND convert(datetime,@end, 121)";
                compbind(anewquery, new SqlParameter("@branchid", data), new SqlParameter("@start", ystrdate), new SqlParameter("@end", strxday));
            }
            if (status == "4")
            {
               string anewquery = "select cid,name,type,description,inittime from complaints where branchid=@branchid and initiate='1' and process='1' and resolved='1' and closed='1' and convert(datetime,inittime, 121) BETWEEN convert(datetime,@start, 121) AND convert(datetime,@end, 121)";
                compbind(anewquery, new SqlParameter("@branchid", data), new SqlParameter("@start", ystrdate), new SqlParameter("@end", strxday));
            }
            }
            catch (NullReferenceException ex1)
            {
                System.Web.Security.FormsAuthentication.SignOut();
                Session.RemoveAll();
                System.Web.Security.FormsAuthentication.RedirectToLoginPage();
            }
        }
    }

    /// <summary>
    /// Runs a query with no parameters by passing an empty array to the main overload.
    /// </summary>
    protected void compbind(string query)
    {
        compbind(query, new SqlParameter[0]);
    }

    /// <summary>
    /// Runs a select against the configured "myConnectionString" database, binds the result to
    /// GridView1, and shows complbl only when no rows come back. GridView1's current PageIndex
    /// decides which page of the result is shown.
    /// </summary>
    protected void compbind(string query, params SqlParameter[] parameters)
    {
        string strcon = WebConfigurationManager.ConnectionStrings["myConnectionString"].ConnectionString;
        SqlConnection con = new SqlConnection(strcon);
        using (con)
        {
            SqlCommand cmd = new SqlCommand(query, con);
            // The caller's SqlParameter objects are added to this command. A SqlParameter can
            // belong to only one command at a time, so each call needs new instances, as the
            // callers create them.
            cmd.Parameters.AddRange(parameters);

            cmd.Connection = con;
            con.Open();

            using (SqlDataAdapter sda = new SqlDataAdapter(cmd))
            {
                cmd.ExecuteNonQuery();
                DataSet ds = new DataSet();
                // Fill adds a table even when the select matches nothing, so Tables[0] exists and
                // the row count below can be zero.
                sda.Fill(ds);
               GridView1.DataSource = ds;
                GridView1.DataBind();

                if (ds.Tables[0].Rows.Count > 0)
                {
                    complbl.Visible = false;
                }
                else
                {
                    // An empty result shows complbl, which stands in for the empty grid.
                    complbl.Visible = true;
                }

            }
            con.Close();
        }
    }

    //When LinkButton inside of GridView1 is picked , this function is called.
    // Specify the GridView Row Command event handler.
    protected void GridView1_RowCommand(Object sender, GridViewCommandEventArgs e)


    {

        //1 is for initiate
        data = Session["branchid"].ToString();
        // CommandArgument is "id,timestamp". The id alone is not used as the key; the id, the
        // branch and the timestamp to the second together pick the row.
        if (e.CommandName == "Action")
        {
            string thiscid = e.CommandArgument.ToString();

           
            char[] spliter = { ',' };
            // An argument without a comma has no result[1], and indexing it throws.
            string[] result = thiscid.Split(spliter);
            string cid = result[0];

            string thesedate = result[1];
            // Convert.ToDateTime parses with the current culture. The result is rewritten as the
            // 19-character yyyy-MM-dd HH:mm:ss form that SQL style 121 produces.
            string thedate = Convert.ToDateTime(thesedate).ToString("yyyy-MM-dd HH:mm:ss");
            // Style 121 gives yyyy-mm-dd hh:mi:ss.mmm, and varchar(19) cuts off the milliseconds,
            // so the match is to the whole second.
            string updatequery = "update complaints set process='1' where cid = @cid and branchid = @branchid and convert(varchar(19), inittime, 121) LIKE @thedate";
            string strcon = WebConfigurationManager.ConnectionStrings["myConnectionString"].ConnectionString;
            using (SqlConnection con = new SqlConnection(strcon))
            {
                con.Open();
                SqlCommand cmd = new SqlCommand(updatequery, con);
                cmd.Parameters.AddWithValue("@cid", cid);
                cmd.Parameters.AddWithValue("@branchid", data);
                // The trailing % turns LIKE into a prefix match on that 19-character text.
                cmd.Parameters.AddWithValue("@thedate", thedate + "%");
                cmd.ExecuteNonQuery();
                con.Close();
            }

            //finnaly, refreash the page
            Server.Transfer("complain.aspx");
        }
       

        //2 is for in process
        if ((e.CommandName == "Action1"))
        {
            string thiscid = e.CommandArgument.ToString();


            char[] spliter = { ',' };
            string[] result = thiscid.Split(spliter);
            string cid = result[0];

            string thesedate = result[1];
            string thedate = Convert.ToDateTime(thesedate).ToString("yyyy-MM-dd HH:mm:ss");
            // Moves an in-process complaint to resolved. The other flags are left untouched.
            string updatequery = "update complaints set resolved='1' where cid = @cid and branchid = @branchid and convert(varchar(19), inittime, 121) LIKE @thedate";
            string strcon = WebConfigurationManager.ConnectionStrings["myConnectionString"].ConnectionString;
            using (SqlConnection con = new SqlConnection(strcon))
            {
                con.Open();
                SqlCommand cmd = new SqlCommand(updatequery, con);
                cmd.Parameters.AddWithValue("@cid", cid);
                cmd.Parameters.AddWithValue("@branchid", data);
                cmd.Parameters.AddWithValue("@thedate", thedate + "%");
                cmd.ExecuteNonQuery();
                con.Close();
            }

            //finnaly, refreash the page
            Server.Transfer("complain.aspx");
        }

        //3 is for resolve
        if ((e.CommandName == "Action2"))
        {
            string thiscid = e.CommandArgument.ToString();


            char[] spliter = { ',' };
            string[] result = thiscid.Split(spliter);
            string cid = result[0];

            string thesedate = result[1];
            string thedate = Convert.ToDateTime(thesedate).ToString("yyyy-MM-dd HH:mm:ss");
            // Closing also records closedtime from the database server's clock, not the web
            // server's.
            string updatequery = "update complaints set closed='1',closedtime=CURRENT_TIMESTAMP where cid = @cid and branchid = @branchid and convert(varchar(19), inittime, 121) LIKE @thedate";
            string strcon = WebConfigurationManager.ConnectionStrings["myConnectionString"].ConnectionString;
            using (SqlConnection con = new SqlConnection(strcon))
            {
                con.Open();
                SqlCommand cmd = new SqlCommand(updatequery, con);
                cmd.Parameters.AddWithValue("@cid", cid);
                cmd.Parameters.AddWithValue("@branchid", data);
                cmd.Parameters.AddWithValue("@thedate", thedate + "%");
                cmd.ExecuteNonQuery();
                con.Close();
            }

            //finnaly, refreash the page
            Server.Transfer("complain.aspx");
        }

        //4 is open the detail page
        if ((e.CommandName == "Action3"))
        {
            //cust the input (cid and the date it has placed)
            string thiscid = e.CommandArgument.ToString();


            char[] spliter = { ',' };
            string[] result = thiscid.Split(spliter);
            string cid = result[0];

            string thesedate = result[1];
            string thedate = Convert.ToDateTime(thesedate).ToString("yyyy-MM-dd HH:mm:ss");
            // complaindetail.aspx reads these two keys, together with branchid, to find the
            // complaint again. The date is stored in the normalized 19-character form that its
            // LIKE queries expect.
            Session["ccid"] = cid;
            Session["date"] = thedate;
            Server.Transfer("complaindetail.aspx");

        }


    }

    /// <summary>
    /// Sets the new page first and then rebinds, because the grid shows rows from the data bound
    /// after PageIndex changes.
    /// </summary>
    protected void complain_PageIndexChanging(object sender,
    System.Web.UI.WebControls.GridViewPageEventArgs e)
    {
        GridView1.PageIndex = e.NewPageIndex;
        create_complainlist(status.Value);
    }

    /// <summary>
    /// Rebuilds the list for whatever status is now selected, using the current window.
    /// </summary>
    protected void search_Click(object sender, EventArgs e)
    {
        create_complainlist(status.Value);
    }

    
}

public partial class pages_dashboard : System.Web.UI.Page
{
    string data;
  
    protected void Page_Load(object sender, EventArgs e)
    {
        // Only the first load builds the list here; timer ticks and paging rebuild it themselves,
        // and row commands act on the rows that were shown.
        if (!IsPostBack)
        {
            create_orderlist();
        }
    }
    /// <summary>
    /// Uses the same 03:00-to-03:00 window as the complaint list, but reads orders straight into
    /// GridView1 and toggles orderlbl when nothing is pending.
    /// </summary>
    public void create_orderlist()
    {
        TimeSpan loadTimeBetweenStart = TimeSpan.Parse("00:00");
        TimeSpan loadTimeBetweenEnd = TimeSpan.Parse("03:00");
        TimeSpan currentTime = DateTime.Now.TimeOfDay;

        //time is less than 3am
        if (currentTime >= loadTimeBetweenStart && currentTime <= loadTimeBetweenEnd)
        {
            DateTime day1 = DateTime.Today.AddDays(-1);

            DateTime day2 = DateTime.Now;

            string x = day1.ToString("yyyy-MM-dd HH:mm:ss");
            string y = day2.ToString("yyyy-MM-dd HH:mm:ss");

            string thenowtime;
            string thenxtime;
            String[] strdate = y.Split(' ');
            String[] strxdate = x.Split(' ');

            thenowtime = strdate[0];
            thenowtime += " 03:00:00";

            thenxtime = strxdate[0];
            thenxtime += " 03:00:00";

            //connect to select branch id
            try
            {
                // A missing session branch id throws here and is handled by the catch below, just
                // as on the complaint page.
                data = Session["branchid"].ToString();
                string strcon = WebConfigurationManager.ConnectionStrings["myConnectionString"].ConnectionString;
                using (SqlConnection con = new SqlConnection(strcon))
                {
                    // Joins each order to its customer through ordername = Customer.cid, and to
                    // the city name. An order whose customer or city has no matching row is left
                    // out of the inner joins.
                    string query = "select [Order].[oid], (customer.firstname+' '+customer.lastname) as name,Customer.address, tbl_city.city_name,[Order].[ordertime],[Order].[description], Customer.phone from customer join [Order] on Customer.cid = [Order].[ordername] join tbl_city on Customer.city = tbl_city.city_id  where [Order].[pending]='1' and [Order].[orderbranch]=@branchid and convert(datetime, [Order].[ordertime], 121) BETWEEN convert(datetime,@start, 121) AND convert(datetime,@end, 121) order by [Order].[oid]";
                    SqlCommand cmd = new SqlCommand(query, con);
                    cmd.Parameters.AddWithValue("@branchid", data);
                    cmd.Parameters.AddWithValue("@start", thenxtime);
                    cmd.Parameters.AddWithValue("@end", thenowtime);

                    cmd.Connection = con;
                    con.Open();
                    using (SqlDataAdapter sda = new SqlDataAdapter(cmd))
                    {
                        cmd.ExecuteNonQuery();
                        DataSet ds = new DataSet();
                        sda.Fill(ds);
                        GridView1.DataSource = ds;
                        GridView1.DataBind();

                        // orderlbl is shown only when the window holds no pending orders.
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            orderlbl.Visible = false;
                        }
                        else
                        {
                            orderlbl.Visible = true;
                        }

                    }
                    con.Close();
                }
            }

            catch (NullReferenceException ex1)
            {
                System.Web.Security.FormsAuthentication.SignOut();
                Session.RemoveAll();
                System.Web.Security.FormsAuthentication.RedirectToLoginPage();
            }


        }
        //time is more than 3am
        else
        {
            // After 03:00 the window is today 03:00 through tomorrow 03:00, with thenowtime as the
            // start and thenxtime as the end.
            DateTime day1 = DateTime.Today.AddDays(1);

            DateTime day2 = DateTime.Now;

            string x = day1.ToString("yyyy-MM-dd HH:mm:ss");
            string y = day2.ToString("yyyy-MM-dd HH:mm:ss");

            string thenowtime;
            string thenxtime;
            String[] strdate = y.Split(' ');
            String[] strxdate = x.Split(' ');

            thenowtime = strdate[0];
            thenowtime += " 03:00:00";

            thenxtime = strxdate[0];
            thenxtime += " 03:00:00";

            //connect to select branch id
            try
            {
                data = Session["branchid"].ToString();
                string strcon = WebConfigurationManager.ConnectionStrings["myConnectionString"].ConnectionString;
                using (SqlConnection con = new SqlConnection(strcon))
                {
                    string query = "select [Order].[oid], (customer.firstname+' '+customer.lastname) as name,Customer.address, tbl_city.city_name,[Order].[ordertime],[Order].[description], Customer.phone from customer join [Order] on Customer.cid = [Order].[ordername] join tbl_city on Customer.city = tbl_city.city_id  where [Order].[pending]='1' and [Order].[orderbranch]=@branchid and convert(datetime, [Order].[ordertime], 121) BETWEEN convert(datetime,@start, 121) AND convert(datetime,@end, 121) order by [Order].[oid]";
                    SqlCommand cmd = new SqlCommand(query, con);
                    cmd.Parameters.AddWithValue("@branchid", data);
                    cmd.Parameters.AddWithValue("@start", thenowtime);
                    cmd.Parameters.AddWithValue("@end", thenxtime);

                    cmd.Connection = con;
                    con.Open();
                    using (SqlDataAdapter sda = new SqlDataAdapter(cmd))
                    {
                        cmd.ExecuteNonQuery();
                        DataSet ds = new DataSet();
                        sda.Fill(ds);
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
                    con.Close();
                }
            }

            //exception handler
            catch (NullReferenceException ex1)
            {
                System.Web.Security.FormsAuthentication.SignOut();
                Session.RemoveAll();
                System.Web.Security.FormsAuthentication.RedirectToLoginPage();
            }
        }
    }



    //When LinkButton inside of GridView1 is picked , this function is called.
    // Specify the GridView Row Command event handler.
    protected void GridView1_RowCommand(Object sender, GridViewCommandEventArgs e)


    {
        // This read sits outside any try, so an expired session makes this handler throw instead
        // of redirecting to login.
        data = Session["branchid"].ToString();
        if (e.CommandName == "Action")
        {
            string thiscid = e.CommandArgument.ToString();

            
            char[] spliter = { ',' };
            string[] result = thiscid.Split(spliter);
            string oid = result[0];

            string thesedate = result[1];
            string thedate = Convert.ToDateTime(thesedate).ToString("yyyy-MM-dd HH:mm:ss");
            // Setting pending to '0' takes the order out of the dashboard's pending list. The same
            // timestamp match as on the complaint page pins down one row.
            string updatequery = "update [Order] set pending = '0' where oid = @oid and orderbranch =@branchid and convert(varchar(19), ordertime, 121) LIKE @thedate ";
            string strcon = WebConfigurationManager.ConnectionStrings["myConnectionString"].ConnectionString;
            using (SqlConnection con = new SqlConnection(strcon))
            {
                con.Open();
                SqlCommand cmd = new SqlCommand(updatequery, con);
                cmd.Parameters.AddWithValue("@oid", oid);
                cmd.Parameters.AddWithValue("@branchid", data);
                cmd.Parameters.AddWithValue("@thedate", thedate + "%");
                cmd.ExecuteNonQuery();
                con.Close();
            }

            //finnaly, refreash the page
            Server.Transfer("dashboard.aspx");
        }
        

        //go to order detail
        if ((e.CommandName == "Action2"))
        {
            //cust the input (cid and the date it has placed)
            string thisoid = e.CommandArgument.ToString();

            char[] spliter = { ',' };
            string[] result = thisoid.Split(spliter);
            string oid = result[0];

            string thesedate = result[1];
            string thedate = Convert.ToDateTime(thesedate).ToString("yyyy-MM-dd HH:mm:ss");
            // orderdetails.aspx is expected to read these keys; the date uses the same normalized
            // form.
            Session["oid"] = oid;
            Session["date"] = thedate;

            Server.Transfer("orderdetails.aspx");
        }
    }

    /// <summary>
    /// Sets the new page, then rebuilds the pending list so the grid shows that page.
    /// </summary>
    protected void order_PageIndexChanging(object sender,
    System.Web.UI.WebControls.GridViewPageEventArgs e)
    {
        GridView1.PageIndex = e.NewPageIndex;
        create_orderlist();
    }


    protected void OnTimerIntervalElapse(object sender, EventArgs e)
    {
        // Each timer tick refreshes the pending list.
        create_orderlist();
    }
}

public partial class pages_complaindetail : System.Web.UI.Page
{
    private string cid;
    private string branchid;


    /// <summary>
    /// Runs on every request, postbacks included. create_receipt must come last because it copies
    /// from controls that the two retrieve methods fill.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        this.Page.ClientScript.RegisterClientScriptInclude("main", this.ResolveUrl("~/js/main.js"));
        retrieve_data1();
        retrieve_data2();
        create_receipt();
    }

    private void retrieve_data1()
    {
        //display customer info

        try
        {
            // Session["ccid"] and Session["date"] are set by the complaint list's detail command.
            // If any of them is missing, ToString throws and the catch below transfers away.
            cid = Session["ccid"].ToString();
            branchid = Session["branchid"].ToString();
            string thesedate = Session["date"].ToString();
            cidno.Text = cid;
            //selectcmd
            string query = "select Customer.firstname,Customer.lastname,Customer.phone2,Customer.phone,tbl_city.city_name as city,Customer.description,Customer.address from Customer join tbl_city on Customer.city = tbl_city.city_id  where Customer.phone in (select phone from complaints where cid =@cid and branchid = @branchid and convert(varchar(19), inittime, 121) LIKE @thedate) ";
            string strcon = WebConfigurationManager.ConnectionStrings["myConnectionString"].ConnectionString;
            using (SqlConnection con = new SqlConnection(strcon))
            {
                SqlCommand cmd = new SqlCommand(query, con);
                // Finds the customer whose phone matches the complaint's phone, limited by
                // complaint id, branch and timestamp to the second.
                cmd.Parameters.AddWithValue("@cid", cid);
                cmd.Parameters.AddWithValue("@branchid", branchid);
                cmd.Parameters.AddWithValue("@thedate", thesedate + "%");
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adapter.Fill(ds, "Customer");
                // A phone with no customer or city row leaves the customer fields empty.
                if (ds.Tables["Customer"].Rows.Count == 0) return;
                // When several customers share the phone, only the first row returned is shown.
                firstname.Value = ds.Tables["Customer"].Rows[0]["firstname"].ToString();
                lastname.Value = ds.Tables["Customer"].Rows[0]["lastname"].ToString();
                phone.Value = ds.Tables["Customer"].Rows[0]["phone"].ToString();
                phone2.Value = ds.Tables["Customer"].Rows[0]["phone2"].ToString();
                city.Value = ds.Tables["Customer"].Rows[0]["city"].ToString();
                address.Value = ds.Tables["Customer"].Rows[0]["address"].ToString();

            }
        }
        catch (NullReferenceException ex1)

        {
            // Server.Transfer ends this request, so retrieve_data2 and create_receipt do not run
            // after this branch.
            Server.Transfer("order.aspx");


        }
    }

    private void retrieve_data2()
    {
        //display complaint info
        try
        {
            branchid = Session["branchid"].ToString();
            cid = Session["ccid"].ToString();
            string thesedate = Session["date"].ToString();

            string query = "select description,inittime,type,oid from complaints where cid = @cid and branchid = @branchid and convert(varchar(19), inittime, 121) LIKE @thedate";
            string strcon = WebConfigurationManager.ConnectionStrings["myConnectionString"].ConnectionString;

            using (SqlConnection con = new SqlConnection(strcon))
            {
                SqlCommand cmd = new SqlCommand(query, con);
                cmd.Parameters.AddWithValue("@cid", cid);
                cmd.Parameters.AddWithValue("@branchid", branchid);
                cmd.Parameters.AddWithValue("@thedate", thesedate + "%");
                SqlDataAdapter adapter2 = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adapter2.Fill(ds, "Complain");
                // This expects the complaint to exist. When the select returns no rows, Rows[0]
                // throws IndexOutOfRangeException, which the NullReferenceException handler does
                // not catch.
                description.Value = ds.Tables["Complain"].Rows[0]["description"].ToString();
                time.Text = ds.Tables["Complain"].Rows[0]["inittime"].ToString();
                type.Text = ds.Tables["Complain"].Rows[0]["type"].ToString();

                //oid is nullable
                string otypeid = ds.Tables["Complain"].Rows[0]["oid"].ToString();
                // A NULL oid comes back as DBNull, whose ToString is the empty string, so
                // complaints with no order show "Non-Order".
                if (otypeid == "")
                {
                    order.Text = "Non-Order";
                }
                else
                {
                    order.Text = otypeid;
                }
                
           }
        }
        catch (NullReferenceException ex1)

        {
            // Runs when a session key is missing but retrieve_data1 did not hit its own handler
            // first.
            Server.Transfer("complain.aspx");

        }
    }

    protected void create_receipt()
    {

        // There is no handler here, so a missing branch id throws to the page instead of
        // transferring.
        string thisbranchid = Session["branchid"].ToString();
        string query = "select Shop.shopname, Shop.shopno, tbl_branch.branch_name from Shop join tbl_branch on Shop.branchid = tbl_branch.branch_id where Shop.branchid = @branchid";
        string strcon = WebConfigurationManager.ConnectionStrings["myConnectionString"].ConnectionString;
        using (SqlConnection con = new SqlConnection(strcon))
        {

            con.Open();
            SqlCommand cmd = new SqlCommand(query, con);
            cmd.Parameters.AddWithValue("@branchid", thisbranchid);
            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            DataSet ds = new DataSet();
            adapter.Fill(ds, "Shop");
            // Uses the first Shop row for the branch; a branch with no joined Shop row makes
            // Rows[0] throw.
            shopname.Text = ds.Tables["Shop"].Rows[0]["shopname"].ToString();
            shopno.Text = ds.Tables["Shop"].Rows[0]["shopno"].ToString();
            shopbranch.Text = ds.Tables["Shop"].Rows[0]["branch_name"].ToString();

        }
        // These copies depend on retrieve_data1 and retrieve_data2 having run first in the same
        // request.
        compno.InnerText = cidno.Text;
        rcity.Text = city.Value;
        rtime.Text = time.Text;
        // Adding a char to a string concatenates, giving "first last". Encoding stops markup in
        // customer names from being rendered.
        rname.Text = HttpUtility.HtmlEncode(firstname.Value + ' ' + lastname.Value);
        // The address and description come from InnerText, while the other fields use Value. The
        // customer's own text is encoded, as a Label writes its text as it is.
        raddress.Text = HttpUtility.HtmlEncode(address.InnerText);
        // Both numbers are joined with a comma and encoded together. If phone2 is empty, the text
        // ends with a trailing comma.
        rphone.Text = HttpUtility.HtmlEncode(phone.Value +','+phone2.Value);
        aorder.Text = order.Text;
        ctype.Text = type.Text;
        desc.Text = description.InnerText;
        // Print time from the web server's local clock, in the same 19-character form used
        // elsewhere.
        rrtime.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
    }
}
