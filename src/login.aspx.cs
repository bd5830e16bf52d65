using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Web.Configuration;

/// <summary>
/// Signs staff in: the user name and password are checked against tbl_login, and the user's branch
/// goes into Session["branchid"], which every other page reads.
/// </summary>
public class pages_login : System.Web.UI.Page
{
    protected HtmlInputText username;
    protected HtmlInputPassword password;
    protected Label loginlbl;

    protected void login_Click(object sender, EventArgs e)
    {
        if (username.Value == "" || password.Value == "")
        {
            loginlbl.Text = "Please enter your user name and password.";
            return;
        }
        string query = "select branchid from tbl_login where username = @username and password = @password";
        string strcon = WebConfigurationManager.ConnectionStrings["myConnectionString"].ConnectionString;
        using (SqlConnection con = new SqlConnection(strcon))
        {
            con.Open();
            SqlCommand cmd = new SqlCommand(query, con);
            cmd.Parameters.AddWithValue("@username", username.Value);
            cmd.Parameters.AddWithValue("@password", password.Value);
            object branchid = cmd.ExecuteScalar();
            con.Close();
            if (branchid == null)
            {
                loginlbl.Text = "Wrong user name or password.";
                return;
            }
            Session["branchid"] = branchid.ToString();
            // Every sign-in lands on the dashboard (defaultUrl in web.config).
            System.Web.Security.FormsAuthentication.SetAuthCookie(username.Value, false);
            Response.Redirect(System.Web.Security.FormsAuthentication.DefaultUrl);
        }
    }
}
