/// <summary>
/// Tests report.aspx: Report signs in, fills the two dates and clicks Generate; the grid lists each
/// order of the branch in that range, with its total in column 7, and the total label shows their
/// sum.
/// </summary>
public class ReportTests
{
    static Browser Report(string from, string to)
    {
        var b = Browser.SignedIn("report.aspx");
        b.Post("", ("date1", from), ("date2", to), ("generate", "Generate"));
        return b;
    }

    [Fact]
    public void A_range_with_todays_orders_lists_each_orders_total_and_their_sum()
    {
        var today = DateTime.Today;
        // The range runs from yesterday to tomorrow so that all of today's orders fall inside it,
        // while orders 105 and 106 are absent from the result.
        var b = Report(today.AddDays(-1).ToString("yyyy-MM-dd"), today.AddDays(1).ToString("yyyy-MM-dd"));
        var totals = b.Rows().ToDictionary(r => r[0], r => r[7]);
        Assert.Equal(new Dictionary<string, string> { ["101"] = "2580", ["102"] = "1350", ["103"] = "250", ["104"] = "900",
            ["107"] = "250", ["108"] = "450", ["109"] = "360" }, totals);
        // The sum of the seven totals: 2580 + 1350 + 250 + 900 + 250 + 450 + 360 = 6140.
        Assert.Equal("6140", b.Text("total"));
        Assert.Null(b.Text("reportlbl"));
    }

    [Fact]
    public void A_range_without_orders_shows_the_empty_label_and_zero()
    {
        var b = Report("2019-01-01", "2019-12-31");
        Assert.Empty(b.Rows());
        Assert.Equal("No orders in this range.", b.Text("reportlbl"));
        Assert.Equal("0", b.Text("total"));
    }
}
