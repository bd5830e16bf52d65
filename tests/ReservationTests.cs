/// <summary>
/// Drives the reservation page as a signed-in user and checks which ids each list shows and what
/// the detail view fills in. The tests share site data: 2 starts pending and is approved here, and
/// 3 starts approved and is finished here.
/// </summary>
public class ReservationTests
{
    [Fact]
    public void Pending_lists_only_the_branchs_unapproved_reservations()
    {
        var ids = Browser.SignedIn("reservation.aspx").Column(1);
        Assert.Contains("1", ids);
        Assert.DoesNotContain("3", ids); // approved
        Assert.DoesNotContain("4", ids); // the other branch
    }

    [Fact]
    public void Approving_moves_a_reservation_to_the_approved_list()
    {
        var b = Browser.SignedIn("reservation.aspx");
        // The click happens on the list that opens by default, so reservation 2 must still be
        // pending at this point.
        b.Click("2", "Action");
        Assert.DoesNotContain("2", b.Column(1));
        b.Search("2");
        Assert.Contains("2", b.Column(1));
    }

    [Fact]
    public void Finishing_takes_a_reservation_off_both_lists()
    {
        var b = Browser.SignedIn("reservation.aspx");
        b.Search("2");
        // The list that Search("2") brings up holds approved reservation 3, so finishing starts
        // from that list.
        b.Click("3", "Action1");
        Assert.DoesNotContain("3", b.Column(1));
        b.Search("2");
        Assert.DoesNotContain("3", b.Column(1));
    }

    [Fact]
    public void Details_show_the_customer_the_party_and_the_receipt()
    {
        var b = Browser.SignedIn("reservation.aspx");
        b.Click("1", "Action2");
        Assert.Equal("Ali", b.Text("firstname"));
        Assert.Equal("4", b.Text("Text1"));
        Assert.Equal("YES", b.Text("Text8"));
        Assert.Equal("Ali Khan", b.Text("rname"));
        Assert.Equal("Window table please", b.Text("note"));
        Assert.Contains("launchModal()", b.Page);

        // a caller with no customer row
        b.Get("reservation.aspx");
        b.Click("5", "Action2");
        // The note still shows while the customer fields are empty, so the note does not depend on
        // a customer row.
        Assert.Equal("", b.Text("firstname"));
        Assert.Equal("First visit", b.Text("note"));
    }
}
