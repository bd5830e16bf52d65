/*
 * Shows one order of the signed-in branch, with its customer, items and totals, and fills a
 * printable receipt from the same data. The order is chosen by the session keys oid, branchid and
 * date, and each query on Order or orderdetail matches it by id, branch and a prefix of its time.
 * Page_Load runs retrieve_data1, retrieve_data2 and create_receipt on every request, in that
 * order. The first sets oidno and the delivery charge, and the second binds the item grid and the
 * totals. The receipt copies all of these, so reordering the calls would leave it reading empty
 * controls.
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


public class pages_orderdetails : System.Web.UI.Page
{
    protected Label oidno;
    protected HtmlInputText firstname;
    protected HtmlInputText lastname;
    protected HtmlInputText phone;
    protected HtmlInputText phone2;
    protected HtmlInputText city;
    protected HtmlTextArea address;
    protected Label time;
    protected CheckBox pickup;
    protected Label dsc;
    protected GridView GridView1;
    protected Label tota;
    protected TextBox tot;
    protected Label dcharge;
    protected Label shopname;
    protected Label shopbranch;
    protected Label shopno;
    protected HtmlGenericControl orderno;
    protected Label desc;
    protected Label rcity;
    protected Label rtime;
    protected Label rname;
    protected Label rphone;
    protected Label raddress;
    protected GridView GridView2;
    protected Label totamt;
    protected Label payable;
    protected Label note;
    protected Label agent;
    protected Label rrtime;

    /// <summary>
    /// Registers a startup script, so the browser calls launchModal when the page returned by this
    /// postback loads. Because the key "key" is fixed, a second registration in the same request is
    /// ignored.
    /// </summary>
    protected void ServerButton_Click(object sender, EventArgs e)
    {
        ClientScript.RegisterStartupScript(this.GetType(), "key", "launchModal();", true);
    }
    private string oid;
    private string branchid;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on postbacks too, so main.js is included on every response.
        this.Page.ClientScript.RegisterClientScriptInclude("main", this.ResolveUrl("~/js/main.js"));
        // These calls are not guarded by IsPostBack, so paging and button clicks re-query the
        // whole order before their handlers run.
        retrieve_data1();
        retrieve_data2();
        create_receipt();
    }
    private void retrieve_data1()
    {
        try
        {
            // If any of the three session keys is missing, ToString throws NullReferenceException,
            // which is caught below.
            oid = Session["oid"].ToString();
            branchid = Session["branchid"].ToString();
            string date = Session["date"].ToString();
            oidno.Text = oid;

            string area;
            // The customer is found through the order's ordername column. Style 121 cut to
            // varchar(19) gives yyyy-mm-dd hh:mi:ss, and @date is matched as its prefix. A
            // date-only value would therefore match every order of that day with this id and
            // branch.
            string query1 = "select Customer.area,Customer.firstname,Customer.lastname,Customer.phone2,Customer.phone,tbl_city.city_name as city,Customer.description,Customer.address from Customer join tbl_city on Customer.city = tbl_city.city_id  where cid in (select ordername from [Order] where oid = @oid and orderbranch = @branchid and convert(varchar(19), ordertime, 121) LIKE @date + '%' ) ";
            // The CASE passes only '0' and '1' through; any other pickup value comes back as NULL.
            string query2 = "select CASE pickup when '0' then '0' when '1' then '1' END as pickup from [Order] where oid = @oid and orderbranch = @branchid and convert(varchar(19), ordertime, 121) LIKE @date + '%'";
            string constr = WebConfigurationManager.ConnectionStrings["myConnectionString"].ConnectionString;
            using (SqlConnection con = new SqlConnection(constr))
            {
                con.Open();
                using (SqlCommand cmd = new SqlCommand(query1, con))
                {
                    cmd.Parameters.AddWithValue("@oid", oid);
                    cmd.Parameters.AddWithValue("@branchid", branchid);
                    cmd.Parameters.AddWithValue("@date", date);
                    using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                    {
                        DataSet ds = new DataSet();
                        da.Fill(ds, "Customer");


                        // Only the first row is read. area is kept to look up the delivery charge
                        // below.
                        area = ds.Tables["Customer"].Rows[0]["area"].ToString();
                        firstname.Value = ds.Tables["Customer"].Rows[0]["firstname"].ToString();
                        lastname.Value = ds.Tables["Customer"].Rows[0]["lastname"].ToString();
                        phone.Value = ds.Tables["Customer"].Rows[0]["phone"].ToString();
                        phone2.Value = ds.Tables["Customer"].Rows[0]["phone2"].ToString();
                        city.Value = ds.Tables["Customer"].Rows[0]["city"].ToString();
                        address.Value = ds.Tables["Customer"].Rows[0]["address"].ToString();
                    }
                }

                using (SqlCommand cmd2 = new SqlCommand(query2, con))
                {
                    string pk;
                    cmd2.Parameters.AddWithValue("@oid", oidno.Text);
                    cmd2.Parameters.AddWithValue("@branchid", branchid);
                    cmd2.Parameters.AddWithValue("@date", date);
                    // If no order row matches, ExecuteScalar returns null and ToString throws,
                    // landing in the catch. A NULL from the CASE instead becomes an empty string
                    // and takes the pickup branch.
                    pk = cmd2.ExecuteScalar().ToString();

                    // '0' means delivery, and the charge comes from branch_concat for the
                    // customer's area at this branch. Any other value is treated as pickup with a
                    // charge of 0.
                    if (pk == "0")
                    {
                        pickup.Checked = false;
                        string query3 = "select delivery_charge from branch_concat where area_id = @area and branch_id = @branchid";

                        using (SqlCommand cmd3 = new SqlCommand(query3, con))
                        {
                            cmd3.Parameters.AddWithValue("@area", area);
                            cmd3.Parameters.AddWithValue("@branchid", branchid);
                            using (SqlDataAdapter sda1 = new SqlDataAdapter(cmd3))
                            {

                                DataSet ds1 = new DataSet();
                                sda1.Fill(ds1, "branch_concat");


                                // create_receipt reads dcharge and adds it to the item total.
                                dcharge.Text = ds1.Tables["branch_concat"].Rows[0]["delivery_charge"].ToString();
                            }
                        }
                    }
                    else 
                    {
                        pickup.Checked = true;
                        dcharge.Text = "0";
                            
                        
                    }

                }
                con.Close();
            }

        }
        catch (NullReferenceException)
        {
            // Server.Transfer ends this page's execution, so retrieve_data2 and create_receipt do
            // not run after it.
            Server.Transfer("order.aspx");
        }
    }
    private void retrieve_data2()
    {
        // There is no catch here, but when a key was missing retrieve_data1 has already
        // transferred away.
        branchid = Session["branchid"].ToString();
        string date = Session["date"].ToString();
        // total is qty*price per row. query3 sums the same product, so tot is the sum of that
        // column over all items, not just over the grid's current page.
        string query1 = "select (itemname+' - '+unitsize) as itemname, qty, price,optA,optB,instruction, qty*price as total from orderdetail where oid = @oid and orderbranch = @branchid and convert(varchar(19), ordertime, 121) LIKE @date + '%'";
        string query2 = "select ordertime from [Order] where oid = @oid and orderbranch = @branchid and convert(varchar(19), ordertime, 121) LIKE @date + '%'";
        string query3 = "select sum(qty*price) as tot from orderdetail where oid = @oid and orderbranch = @branchid and convert(varchar(19), ordertime, 121) LIKE @date + '%'";
        // Like the queries above this matches @date as a prefix of ordertime, as the session date
        // is cut to the second and a stored time may carry milliseconds.
        string query4 = "select agent,description from [Order] where orderbranch = @branchid and convert(varchar(19), ordertime, 121) LIKE @date + '%' and  oid = @oid";

        string constr = WebConfigurationManager.ConnectionStrings["myConnectionString"].ConnectionString;
         using (SqlConnection con = new SqlConnection(constr))
         {
             con.Open();
            using ( SqlCommand cmd1 = new SqlCommand(query1, con))
             {
                        // oidno.Text was set from session by retrieve_data1, which must run first.
                        cmd1.Parameters.AddWithValue("@oid", oidno.Text);
                        cmd1.Parameters.AddWithValue("@branchid", branchid);
                        cmd1.Parameters.AddWithValue("@date", date);
                        DataTable dt = new DataTable();
                    using(SqlDataAdapter sda = new SqlDataAdapter(cmd1))
                    {
                        sda.Fill(dt);
                        GridView1.DataSource = dt;
                        GridView1.DataBind();
                    }
                 
             }
             using(SqlCommand cmd2 = new SqlCommand(query2, con))
             {
                 cmd2.Parameters.AddWithValue("@oid", oidno.Text);
                 cmd2.Parameters.AddWithValue("@branchid", branchid);
                 cmd2.Parameters.AddWithValue("@date", date);
                 // The returned value is shown through ToString, so its format follows the
                 // server's culture.
                 time.Text = cmd2.ExecuteScalar().ToString();
             }
             using (SqlCommand cmd3 = new SqlCommand(query3, con))
             {
                 cmd3.Parameters.AddWithValue("@oid", oidno.Text);
                 cmd3.Parameters.AddWithValue("@branchid", branchid);
                 cmd3.Parameters.AddWithValue("@date", date);
                 tot.Text = cmd3.ExecuteScalar().ToString();
             }
             // The parameters are named, so adding them in a different order from the other
             // commands does not change how they bind.
             using (SqlCommand cmd4 = new SqlCommand(query4, con))
             {
                 cmd4.Parameters.AddWithValue("@branchid", branchid);
                 cmd4.Parameters.AddWithValue("@date", date);
                 cmd4.Parameters.AddWithValue("@oid", oidno.Text);
                 using (SqlDataAdapter sda4 = new SqlDataAdapter(cmd4))
                 {
                     DataSet ds = new DataSet();
                     sda4.Fill(ds, "Order");


                     // Only the first matching order row is read. Its description later feeds desc
                     // on the receipt.
                     dsc.Text = ds.Tables["Order"].Rows[0]["description"].ToString();
                     agent.Text = ds.Tables["Order"].Rows[0]["agent"].ToString();
                 }
             }
             con.Close();
         }
        

    }
    /// <summary>
    /// Builds the receipt from the controls the two earlier methods filled, plus the shop's name,
    /// number and branch name.
    /// </summary>
    protected void create_receipt()
    {
        string branchid = Session["branchid"].ToString();
        string date = Session["date"].ToString();
        // Returns the same rows as GridView1 but without the options and instruction, for the
        // receipt grid GridView2.
        string query1 = "select (itemname+' - '+unitsize) as itemname, qty, price, qty*price as total from orderdetail where oid = @oid and orderbranch = @branchid and convert(varchar(19), ordertime, 121) LIKE @date + '%'";
        // Looks up the shop by branch only. If several shops share the branch, the first row is
        // used.
        string query2 = "select Shop.shopname, Shop.shopno, tbl_branch.branch_name from Shop join tbl_branch on Shop.branchid = tbl_branch.branch_id where Shop.branchid = @branchid";
        string constr = WebConfigurationManager.ConnectionStrings["myConnectionString"].ConnectionString;


       using (SqlConnection con = new SqlConnection(constr))
      {
            con.Open();
            using (SqlCommand cmd1 = new SqlCommand(query1, con) )
            {
                    cmd1.Parameters.AddWithValue("@oid", oidno.Text);
                    cmd1.Parameters.AddWithValue("@branchid", branchid);
                    cmd1.Parameters.AddWithValue("@date", date);
                    DataTable dt1 = new DataTable();
                    using(SqlDataAdapter sda1 = new SqlDataAdapter(cmd1))
                    {
                        sda1.Fill(dt1);
                        GridView2.DataSource = dt1;
                        GridView2.DataBind();
                    }
            }

           using (SqlCommand cmd2 = new SqlCommand(query2, con))
           {
               cmd2.Parameters.AddWithValue("@branchid", branchid);
               using (SqlDataAdapter sda2 = new SqlDataAdapter(cmd2))
               {

                   DataSet ds2 = new DataSet();
                   sda2.Fill(ds2, "Shop");


                   shopname.Text = ds2.Tables["Shop"].Rows[0]["shopname"].ToString();
                   shopno.Text = ds2.Tables["Shop"].Rows[0]["shopno"].ToString();
                   shopbranch.Text = ds2.Tables["Shop"].Rows[0]["branch_name"].ToString();
               }
           }
            con.Close();
       }
           // GridView1.Rows holds only the rows of its current page. Cell 5 of each of those rows
           // is appended to note with no separator.
           for (int j = 0; j < GridView1.Rows.Count; j++)
           {
               GridViewRow row = GridView1.Rows[j];
               note.Text += row.Cells[5].Text;
           }
           orderno.InnerText = oidno.Text; 
           rcity.Text = city.Value;

           rtime.Text = time.Text;
           // The customer's own text is encoded, as a Label writes its text as it is.
           rname.Text = HttpUtility.HtmlEncode(firstname.Value + ' ' + lastname.Value);
           raddress.Text = HttpUtility.HtmlEncode(address.InnerText);
           rphone.Text = HttpUtility.HtmlEncode(phone.Value + ',' + phone2.Value);
           totamt.Text = tot.Text;
           double tota = Convert.ToDouble(tot.Text);
           double delc = Convert.ToDouble(dcharge.Text);
           double payabl = tota + delc;
           payable.Text = payabl.ToString();
           desc.Text = dsc.Text;
           // Print time of the receipt, taken from the web server's local clock when the page is
           // built, not the order time.
           rrtime.Text = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

  }
    /// <summary>
    /// Page_Load has already run all three loaders on this postback. This handler only re-queries
    /// the items and totals so that GridView1 shows the new page.
    /// </summary>
    protected void order_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        GridView1.PageIndex = e.NewPageIndex;
        retrieve_data2();
    }
    }
