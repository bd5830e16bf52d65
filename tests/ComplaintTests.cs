/// <summary>
/// Tests complain.aspx the way a browser uses it, starting from the sample data. Each test signs in
/// afresh, reads the grid's id column, clicks a row's link by its id (Action takes a complaint in
/// process, Action1 resolves it, Action2 closes it, Action3 opens its details) and lists another
/// status with Search ("2" in process, "3" resolved, "4" closed). The tests share one database and
/// change it, so each status change works on its own complaint, and the other tests' asserts hold
/// whether that change has run or not.
/// </summary>
public class ComplaintTests
{
    [Fact]
    public void Initiated_lists_only_todays_complaints_of_the_branch()
    {
        var b = Browser.SignedIn("complain.aspx");
        var ids = b.Column(1);
        Assert.Contains("1", ids);
        Assert.Contains("2", ids);
        Assert.DoesNotContain("3", ids); // in process
        Assert.DoesNotContain("5", ids); // the other branch
        Assert.DoesNotContain("6", ids); // an older day
        // Text returns null when no element has the id, so this checks that the empty label is not
        // rendered at all while the list has rows.
        Assert.Null(b.Text("complbl"));
    }

    [Fact]
    public void Taking_one_in_process_moves_it_to_the_in_process_list()
    {
        var b = Browser.SignedIn("complain.aspx");
        // Click finds the row with a cell reading exactly "7" and posts back the target of that
        // row's Action link, as the link's __doPostBack would.
        b.Click("7", "Action");
        Assert.DoesNotContain("7", b.Column(1));
        b.Search("2");
        Assert.Contains("7", b.Column(1));
    }

    [Fact]
    public void Resolving_one_moves_it_to_the_resolved_list()
    {
        var b = Browser.SignedIn("complain.aspx");
        b.Search("2");
        b.Click("3", "Action1");
        b.Search("3");
        Assert.Contains("3", b.Column(1));
    }

    [Fact]
    public void Closing_one_moves_it_to_the_closed_list()
    {
        var b = Browser.SignedIn("complain.aspx");
        b.Search("3");
        b.Click("4", "Action2");
        b.Search("3");
        Assert.DoesNotContain("4", b.Column(1));
        b.Search("4");
        Assert.Contains("4", b.Column(1));
    }

    [Fact]
    public void A_status_with_no_complaints_today_shows_the_empty_label()
    {
        var b = new Browser();
        // The johar user belongs to the other branch, which has no closed complaint today, so the
        // grid has no rows and only the label shows.
        b.SignIn("johar", "johar123");
        b.Get("complain.aspx");
        b.Search("4");
        Assert.Empty(b.Rows());
        Assert.Equal("No complaints.", b.Text("complbl"));
    }

    [Fact]
    public void Details_show_the_customer_the_complaint_and_its_order_or_non_order()
    {
        var b = Browser.SignedIn("complain.aspx");
        b.Click("2", "Action3");
        Assert.Equal("Sara", b.Text("firstname"));
        Assert.Equal("Rider was rude at the door", b.Text("description"));
        Assert.Equal("Non-Order", b.Text("order"));
        Assert.Equal("Sara Ahmed", b.Text("rname"));
        // The details are shown in a modal, opened by the launchModal() script that the postback
        // writes into the page.
        Assert.Contains("launchModal()", b.Page);

        b.Get("complain.aspx");
        b.Click("1", "Action3");
        Assert.Equal("101", b.Text("order"));
        // A customer with two phone numbers gets them joined by a comma with no space.
        Assert.Equal("0300-1111111,0321-1111111", b.Text("rphone"));

        // a caller with no customer row
        b.Get("complain.aspx");
        b.Click("8", "Action3");
        // Complaint 8 has no customer row, so the customer fields are still rendered but empty;
        // null here would mean the field was missing from the page.
        Assert.Equal("", b.Text("firstname"));
        Assert.Equal("Asked for a call back", b.Text("description"));
    }
}
