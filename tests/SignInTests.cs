/// <summary>
/// Checks sign-in and the redirects around it. A good sign-in lands on the branch dashboard, a
/// failed one stays on the sign-in page, pages without a branch in the session send the user back,
/// and an unhandled error ends on the error page.
/// </summary>
public class SignInTests
{
    [Fact]
    public void Signing_in_lands_on_the_dashboard_of_the_users_branch()
    {
        var b = new Browser();
        b.SignIn("johar", "johar123");
        Assert.EndsWith("/dashboard.aspx", b.Url.AbsolutePath);
        // Exactly one row, 105, shows the dashboard is filtered to this user's branch.
        Assert.Equal(new[] { "105" }, b.Column(1));
    }

    [Theory]
    [InlineData("", "")]
    [InlineData("gulberg", "wrong")]
    public void An_empty_or_wrong_entry_shows_a_message_and_sets_no_branch(string user, string password)
    {
        var b = new Browser();
        b.SignIn(user, password);
        Assert.EndsWith("/login.aspx", b.Url.AbsolutePath);
        Assert.NotEqual("", b.Text("loginlbl"));
        // A second page still redirects, which shows the failed attempt left no branch in the
        // session.
        b.Get("complain.aspx");
        Assert.EndsWith("/login.aspx", b.Url.AbsolutePath);
    }

    [Fact]
    public void A_list_page_opened_without_signing_in_goes_to_the_sign_in_page()
    {
        var b = new Browser();
        b.Get("order.aspx");
        Assert.EndsWith("/login.aspx", b.Url.AbsolutePath);
    }

    [Fact]
    public void A_page_whose_session_lost_the_branch_signs_out_and_goes_to_the_sign_in_page()
    {
        var b = new Browser();
        b.SignIn();
        // Only the session cookie is expired, so the next request starts a new session that holds
        // no branch.
        foreach (System.Net.Cookie c in b.Cookies.GetCookies(Browser.Site))
            if (c.Name == "ASP.NET_SessionId") c.Expired = true;
        b.Get("reservation.aspx");
        Assert.EndsWith("/login.aspx", b.Url.AbsolutePath);
        // The dashboard redirecting as well shows the user was signed out, not just turned away
        // once.
        b.Get("dashboard.aspx");
        Assert.EndsWith("/login.aspx", b.Url.AbsolutePath);
    }

    [Fact]
    public void An_unhandled_error_lands_on_the_error_page()
    {
        var b = Browser.SignedIn("report.aspx");
        // Only date1 is unparseable, so that one value triggers the error.
        b.Post("", ("date1", "not a date"), ("date2", "2020-01-02"), ("generate", "Generate"));
        Assert.EndsWith("/error.aspx", b.Url.AbsolutePath);
        Assert.Contains("Something went wrong", b.Page);
    }
}
