/// <summary>
/// Tests product.aspx and deals.aspx, which share one layout: a grid of the branch's items on sale,
/// names in column 2, with Action taking an item off sale and Action1 putting it back, Search("2")
/// listing what is off sale, and a pager of ten rows per page.
/// </summary>
public class ProductTests
{
    /// <summary>Lists on sale, checks the other branch's item is absent, then switches one off and on.</summary>
    static void ListAndSwitch(string page, string item, string otherBranch, string offSale, string id)
    {
        var b = Browser.SignedIn(page);
        var names = b.Column(2);
        // Comparing the list with its distinct values fails if any name appears twice.
        Assert.Equal(names.Distinct(), names);
        Assert.Contains(item, names);
        Assert.DoesNotContain(otherBranch, names);
        Assert.DoesNotContain(offSale, names);

        b.Click(id, "Action");
        Assert.DoesNotContain(item, b.Column(2));
        b.Search("2");
        // The off-sale list holds the item just switched off and the one that was off sale in the
        // sample data.
        Assert.Contains(item, b.Column(2));
        Assert.Contains(offSale, b.Column(2));

        b.Click(id, "Action1");
        Assert.Contains(item, b.Column(2));
    }

    [Theory]
    [InlineData("product.aspx")]
    [InlineData("deals.aspx")]
    public void The_pager_shows_the_rest_of_the_list(string page)
    {
        var b = new Browser();
        b.SignIn("johar", "johar123");
        b.Get(page);
        var first = b.Column(1);
        // This is the pager's own postback; the johar branch has eleven items, so page 2 must hold
        // exactly one, and it must not repeat any id from page 1.
        b.Post("GridView1", ("__EVENTARGUMENT", "Page$2"));
        Assert.Equal(10, first.Count);
        Assert.DoesNotContain(Assert.Single(b.Column(1)), first);
    }

    [Fact]
    public void Units_on_sale_are_listed_once_and_switch_off_and_on() =>
        ListAndSwitch("product.aspx", "Pizza--Medium", "Burger--Regular", "Cola--1.5 Litre", "2");

    [Fact]
    public void Deals_on_sale_are_listed_once_and_switch_off_and_on() =>
        ListAndSwitch("deals.aspx", "Lunch Deal", "Seaside Deal", "Midnight Deal", "2");
}
