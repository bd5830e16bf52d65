/// <summary>
/// Tests the order pages against the sample data: dashboard.aspx lists the branch's pending orders
/// of today and refreshes on its timer, order.aspx lists open orders and, with Search("2"), closed
/// ones. Action accepts or closes an order and Action2 opens its details, whose totals, note,
/// pickup box and receipt modal are checked. Other tests check that a row command stays bound to
/// the row shown when the list changes in between, that an order time with milliseconds is still
/// found, and that an address with angle brackets is shown as written on every page that shows it.
/// </summary>
public class OrderTests
{
    [Fact]
    public void Dashboard_lists_todays_pending_orders_of_the_branch_again_at_each_tick()
    {
        var b = Browser.SignedIn("dashboard.aspx");
        var ids = b.Column(1);
        Assert.Contains("101", ids);
        Assert.DoesNotContain("103", ids); // accepted already
        Assert.DoesNotContain("105", ids); // the other branch
        Assert.DoesNotContain("106", ids); // an older day
        // Posting with Timer1 as the event target is what the page's timer sends; the page must
        // stay on the dashboard and list the pending orders again.
        b.Post("Timer1");
        Assert.EndsWith("/dashboard.aspx", b.Url.AbsolutePath);
        Assert.Contains("101", b.Column(1));
    }

    [Fact]
    public void Accepting_an_order_moves_it_from_the_dashboard_to_the_open_orders()
    {
        var b = Browser.SignedIn("dashboard.aspx");
        b.Click("102", "Action");
        Assert.DoesNotContain("102", b.Column(1));
        b.Get("order.aspx");
        Assert.Contains("102", b.Column(1));
    }

    [Fact]
    public void Closing_an_open_order_moves_it_to_the_closed_orders()
    {
        var b = Browser.SignedIn("order.aspx");
        b.Click("103", "Action");
        Assert.DoesNotContain("103", b.Column(1));
        b.Search("2");
        Assert.Contains("103", b.Column(1));
    }

    [Fact]
    public void Details_show_the_customer_lines_note_delivery_charge_and_payable()
    {
        var b = Browser.SignedIn("dashboard.aspx");
        b.Click("101", "Action2");
        Assert.Equal("Ali", b.Text("firstname"));
        Assert.Equal(new[] { "Pizza - Large", "Cola - 1.5 Litre" }, b.Column(0));
        Assert.Equal("Well done.No ice.", b.Text("note"));
        Assert.Equal("50", b.Text("dcharge"));
        Assert.Equal("2580", b.Text("tot"));
        // The payable is the line total plus the delivery charge: 2580 + 50 = 2630.
        Assert.Equal("2630", b.Text("payable"));
        Assert.Equal("Bilal", b.Text("agent"));
        Assert.DoesNotMatch("id=\"pickup\"[^>]*checked", b.Page);

        // The receipt postback sends the form's current fields back, so the payable and the note
        // must come back unchanged in the receipt.
        b.Post("", ("ServerButton", "Receipt"));
        Assert.Contains("launchModal();", b.Page);
        Assert.Equal("2630", b.Text("payable"));
        Assert.Equal("Well done.No ice.", b.Text("note"));
    }

    [Fact]
    public void A_row_command_acts_on_the_order_shown_though_the_list_changed_since()
    {
        var b = Browser.SignedIn("dashboard.aspx");
        // A second session accepts order 107 after this browser loaded the dashboard, so the grid
        // it posts back from is out of date and its row positions no longer match the server's
        // list; the details must still be those of order 108, the row that was clicked.
        Browser.SignedIn("dashboard.aspx").Click("107", "Action");
        b.Click("108", "Action2");
        Assert.Equal("108", b.Text("oidno"));
    }

    [Fact]
    public void Details_find_an_order_whose_time_has_milliseconds()
    {
        var b = Browser.SignedIn("order.aspx");
        b.Click("109", "Action2");
        Assert.Equal("Nida", b.Text("agent"));
        Assert.Equal("360", b.Text("tot"));
    }

    [Fact]
    public void Receipts_show_the_customers_address_as_it_is_written()
    {
        var b = new Browser();
        b.SignIn("johar", "johar123");
        b.Click("105", "Action2");
        // Text strips anything that looks like a tag, so this passes only if the page sends the
        // brackets encoded once: unencoded, "<gate 2>" would be stripped, and encoded twice it
        // would show the entities.
        Assert.Equal("3 Sea View <gate 2>", b.Text("raddress"));
        b.Post("", ("address", "3 Sea View <gate 2>"), ("ServerButton", "Receipt"));
        Assert.Contains("launchModal();", b.Page);
        Assert.Equal("3 Sea View <gate 2>", b.Text("raddress"));
        b.Get("complain.aspx");
        b.Click("5", "Action3");
        Assert.Equal("3 Sea View <gate 2>", b.Text("raddress"));
        b.Get("reservation.aspx");
        b.Click("4", "Action2");
        Assert.Equal("3 Sea View <gate 2>", b.Text("raddress"));
    }

    [Fact]
    public void A_pickup_order_has_no_delivery_charge()
    {
        var b = Browser.SignedIn("order.aspx");
        b.Click("104", "Action2");
        Assert.Matches("id=\"pickup\"[^>]*checked", b.Page);
        Assert.Equal("0", b.Text("dcharge"));
        // With no delivery charge the payable equals the order's total, 900, the same amount the
        // report lists for order 104.
        Assert.Equal("900", b.Text("payable"));
    }
}
