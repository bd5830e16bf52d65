/*
 * Error page whose load handler runs no code when the page loads.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class pages_error : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
