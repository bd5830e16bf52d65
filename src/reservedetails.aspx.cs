/*
 * Shows one reservation and a printable receipt for it, chosen by the rid, branchid and date
 * session values. Page_Load runs on every request, and the order of its three calls matters. The
 * two retrieve methods fill the form fields, and create_receipt copies those fields onto the
 * receipt labels along with the branch's shop details. A missing session value in either retrieve
 * method sends the request to reservation.aspx.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;

public partial class pages_reservedetails : System.Web.UI.Page
{
    /// <summary>
    /// Session values shared by the two retrieve methods, each of which reads them again.
    /// </summary>
    private string rid;
    private string branchid;
    

    protected void Page_Load(object sender, EventArgs e)
    {
        // Registers main.js under the key "main", so registering it again with that key adds it
        // only once.
        Page.ClientScript.RegisterClientScriptInclude("main", ResolveUrl("~/js/main.js"));
        retrieve_data1();
        retrieve_data2();
        create_receipt();
    }
    private void retrieve_data1()
    {
        try
        {
            // A null session entry throws here and is caught below.
            rid = Session["rid"].ToString();
            branchid = Session["branchid"].ToString();
            string date = Session["date"].ToString();
            ridno.Text = rid;
            // The customer is found by matching Customer.phone against the reservation's cli
            // value. The reservation must match rid, branch and a reservetime whose style-121 text
            // begins with the session date.
            string query = "select Customer.firstname,Customer.lastname,Customer.phone2,Customer.phone,tbl_city.city_name as city,Customer.description,Customer.address from Customer join tbl_city on Customer.city = tbl_city.city_id  where Customer.phone in (select cli from reservation where rid = @rid and branchid = @branchid and convert(varchar(19), reservetime, 121) LIKE @date + '%' ) ";
            string CS = ConfigurationManager.ConnectionStrings["myConnectionString"].ConnectionString;
            using (SqlConnection con = new SqlConnection(CS))
            {
                SqlCommand cmd = new SqlCommand(query, con);
                cmd.Parameters.AddWithValue("@rid", rid);
                cmd.Parameters.AddWithValue("@branchid", branchid);
                cmd.Parameters.AddWithValue("@date", date);
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adp.Fill(ds, "Customer");
                // A caller with no customer row leaves the customer fields empty.
                if (ds.Tables["Customer"].Rows.Count == 0) return;
                firstname.Value = ds.Tables["Customer"].Rows[0]["firstname"].ToString();
                lastname.Value = ds.Tables["Customer"].Rows[0]["lastname"].ToString();
                phone.Value = ds.Tables["Customer"].Rows[0]["phone"].ToString();
                phone2.Value = ds.Tables["Customer"].Rows[0]["phone2"].ToString();
                city.Value = ds.Tables["Customer"].Rows[0]["city"].ToString();
                address.Value = ds.Tables["Customer"].Rows[0]["address"].ToString();
            }
        }
        catch (NullReferenceException)
        {
            Server.Transfer("reservation.aspx");
        }
    }
    private void retrieve_data2()
    {
        try
        {
            branchid = Session["branchid"].ToString();
            rid = Session["rid"].ToString();
            string date = Session["date"].ToString();
            // smoking 1 becomes YES and 0 becomes NO; any other value yields NULL, which shows as
            // empty text.
            string query = "select date,guest,child,chairqty,citizen,wheelchairqty,CASE smoking when '1' then 'YES' when '0' then 'NO' END as smoking,type,description,reservetime from reservation where rid = @rid and branchid = @branchid and convert(varchar(19), reservetime, 121) LIKE @date + '%'";
            string CS = ConfigurationManager.ConnectionStrings["myConnectionString"].ConnectionString;
            using (SqlConnection con = new SqlConnection(CS))
            {
                SqlCommand cmd = new SqlCommand(query, con);
                cmd.Parameters.AddWithValue("@rid", rid);
                cmd.Parameters.AddWithValue("@branchid", branchid);
                cmd.Parameters.AddWithValue("@date", date);
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adp.Fill(ds, "reservation");
                // Reads only the first matching row, so all fields come from that one reservation.
                Text6.Text = ds.Tables["reservation"].Rows[0]["date"].ToString();
                Text1.Value = ds.Tables["reservation"].Rows[0]["guest"].ToString();
                Text2.Value = ds.Tables["reservation"].Rows[0]["child"].ToString();
                Text3.Value = ds.Tables["reservation"].Rows[0]["chairqty"].ToString();
                Text4.Value = ds.Tables["reservation"].Rows[0]["citizen"].ToString();
                Text5.Value = ds.Tables["reservation"].Rows[0]["wheelchairqty"].ToString();
                Text8.Value = ds.Tables["reservation"].Rows[0]["smoking"].ToString();
                Text7.Value = ds.Tables["reservation"].Rows[0]["type"].ToString();
                Text9.Value = ds.Tables["reservation"].Rows[0]["description"].ToString();
                calltime.Text = ds.Tables["reservation"].Rows[0]["reservetime"].ToString();
            }
            
        }
        catch (NullReferenceException)
        {
            // Sends the request back to reservation.aspx when rid, branchid or date is not in the
            // session.
            Server.Transfer("reservation.aspx");
        }
    }
    /// <summary>
    /// Must run after both retrieve methods, because it copies their field values; it reads the
    /// session without a catch.
    /// </summary>
    protected void create_receipt()
    {
        string branch = Session["branchid"].ToString();
        string date = Session["date"].ToString();
        string connectionString = ConfigurationManager.ConnectionStrings["myConnectionString"].ConnectionString;
        // Only the first Shop row for the branch is used for the receipt header.
        string querystring = "select Shop.shopname, Shop.shopno, tbl_branch.branch_name from Shop join tbl_branch on Shop.branchid = tbl_branch.branch_id where Shop.branchid = @branchid";
        using (SqlConnection connection =new SqlConnection(connectionString))
        {   connection.Open();
            SqlCommand cmd = new SqlCommand(querystring, connection);
            cmd.Parameters.AddWithValue("@branchid", branch);
            SqlDataAdapter adp = new SqlDataAdapter(cmd);
            DataSet ds = new DataSet();
            adp.Fill(ds, "Shop");
            shopname.Text = ds.Tables["Shop"].Rows[0]["shopname"].ToString();
            shopno.Text = ds.Tables["Shop"].Rows[0]["shopno"].ToString();
            shopbranch.Text = ds.Tables["Shop"].Rows[0]["branch_name"].ToString();
            connection.Close();
        }
        reserveno.InnerText = ridno.Text;
        rcity.Text = city.Value;
        rtime.Text = calltime.Text;
        // The char ' ' is joined with strings, so this gives "first last".
        // The customer's own text is encoded, as a Label writes its text as it is.
        rname.Text = HttpUtility.HtmlEncode(firstname.Value + ' ' + lastname.Value);
        raddress.Text = HttpUtility.HtmlEncode(address.InnerText);
        // Both numbers are joined by a comma, such as "555,556", and an empty phone2 gives "555,".
        rphone.Text = HttpUtility.HtmlEncode(phone.Value + "," + phone2.Value);
        rdated.Text = Text6.Text;
        rguest.Text = Text1.Value;
        rchild.Text = Text2.Value;
        rchair.Text = Text3.Value;
        rcitizen.Text = Text4.Value;
        rwheelchair.Text = Text5.Value;
        rsmoke.Text = Text8.Value;
        rtype.Text = Text7.Value;
        note.Text = Text9.Value;
        // The receipt's print time is the server's current local time, not the reservation time.
        rrtime.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
    }
}
