/*
 * Shows a branch's orders between two entered dates, each with its line-item total, plus the sum
 * of those totals. The generate button and paging both call orderbind. It reads the branch from
 * the session, binds the grid, shows or hides the empty-result label and then adds up the total
 * column of the rows shown. A missing session branch signs the user out.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;

public partial class pages_report : System.Web.UI.Page
{
    /// <summary>
    /// Only Page_Load reads this field, so the total shows 0 until a report is generated; orderbind
    /// uses its own local sum.
    /// </summary>
    private decimal sum = 0;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            total.Text = sum.ToString();
        }
    }
    protected void orderbind()
    {
        try
        {

            string data = Session["branchid"].ToString();
            // The raw input values are passed as parameters and converted by SQL Server with style
            // 121, so text such as yyyy-MM-dd is expected.
            string startdate = date1.Value;
            string enddate = date2.Value;
            // Each order's total is SUM(qty * price) over its Orderdetail rows, joined on both oid
            // and ordertime. Because of the inner join, orders with no detail rows drop out.
            string query = "SELECT [Order].oid, Customer.firstname + ' ' + Customer.lastname AS name, Customer.address, tbl_city.city_name, [Order].ordertime, [Order].description, Customer.phone, SUM(Orderdetail.qty * Orderdetail.price)  AS total FROM Customer INNER JOIN [Order] ON [Order].ordername = Customer.cid INNER JOIN tbl_city ON Customer.city = tbl_city.city_id INNER JOIN Orderdetail ON [Order].oid = Orderdetail.oid AND [Order].ordertime = Orderdetail.ordertime WHERE ([Order].orderbranch = @branch) AND (CONVERT(datetime, [Order].ordertime, 121) BETWEEN CONVERT(datetime, @date1, 121) AND CONVERT(datetime, @date2, 121)) GROUP BY [Order].oid, Customer.firstname, Customer.lastname, Customer.address, tbl_city.city_name, [Order].ordertime, [Order].description, Customer.phone";
            string CS = ConfigurationManager.ConnectionStrings["myConnectionString"].ConnectionString;
            using (SqlConnection cnn = new SqlConnection(CS))
            {
                SqlCommand command = new SqlCommand(query, cnn);
                command.Connection = cnn;
                command.Parameters.AddWithValue("@branch", data);
                command.Parameters.AddWithValue("@date1", (object)startdate ?? DBNull.Value);
                command.Parameters.AddWithValue("@date2", (object)enddate ?? DBNull.Value);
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
                        reportlbl.Visible = false;
                    }
                    else
                    {
                        reportlbl.Visible = true;
                    }
                }
                cnn.Close();
            }
            // Sums column 7 (total) of the rows the grid shows, so with paging on, only the
            // current page is counted. A total may be decimal, such as "12.50".
            decimal sum = 0;
            for (int y = 0; y < GridView1.Rows.Count; y++)
            {
                GridViewRow row = GridView1.Rows[y];
                sum = sum + decimal.Parse(row.Cells[7].Text);
            }

            total.Text = sum.ToString();
        }
        catch (NullReferenceException)
        {
            // Reached when branchid is absent from the session; signs the user out and redirects
            // to the login page.
            System.Web.Security.FormsAuthentication.SignOut();
            Session.RemoveAll();
            System.Web.Security.FormsAuthentication.RedirectToLoginPage();
        }
    }
    protected void grid_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // Rebinding for the new page also recomputes the sum for that page's rows.
        GridView1.PageIndex = e.NewPageIndex;
        orderbind();
    }
    protected void generate_Click(object sender, EventArgs e)
    {
        orderbind();
    }
}
