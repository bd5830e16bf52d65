using System.Net;
using System.Text.RegularExpressions;

/// <summary>
/// Uses the site as a browser does: keeps the cookies, sends the form's fields back with a post and
/// names the link or button clicked in __EVENTTARGET.
/// </summary>
public class Browser
{
    public static readonly Uri Site = new Uri(Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8080/");
    public readonly CookieContainer Cookies = new CookieContainer();
    readonly HttpClient http;

    public string Page { get; private set; } = "";
    public Uri Url { get; private set; }

    public Browser() => http = new HttpClient(new HttpClientHandler { CookieContainer = Cookies });

    public string Get(string path) => Send(new HttpRequestMessage(HttpMethod.Get, new Uri(Site, path)));

    /// <summary>Posts the page's form with its current fields, changed by the given ones.</summary>
    public string Post(string target, params (string name, string value)[] changes)
    {
        var fields = new Dictionary<string, string>();
        foreach (Match m in Regex.Matches(Page, @"<input\b[^>]*>"))
            if (Attr(m.Value, "name") is string name && Attr(m.Value, "type") is "hidden" or "text" or "password")
                fields[name] = Attr(m.Value, "value") ?? "";
        foreach (Match m in Regex.Matches(Page, @"<textarea name=""([^""]+)""[^>]*>(.*?)</textarea>", RegexOptions.Singleline))
            fields[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value);
        foreach (Match m in Regex.Matches(Page, @"<select name=""([^""]+)""[^>]*>(.*?)</select>", RegexOptions.Singleline))
        {
            var option = Regex.Match(m.Groups[2].Value, @"<option selected=""selected"" value=""([^""]*)""");
            fields[m.Groups[1].Value] = option.Success ? option.Groups[1].Value : Regex.Match(m.Groups[2].Value, @"value=""([^""]*)""").Groups[1].Value;
        }
        fields["__EVENTTARGET"] = target;
        fields["__EVENTARGUMENT"] = "";
        foreach (var (name, value) in changes) fields[name] = value;
        var action = WebUtility.HtmlDecode(Regex.Match(Page, @"<form method=""post"" action=""([^""]*)""").Groups[1].Value);
        return Send(new HttpRequestMessage(HttpMethod.Post, new Uri(Url, action)) { Content = new FormUrlEncodedContent(fields) });
    }

    public string SignIn(string user = "gulberg", string password = "gulberg123")
    {
        Get("login.aspx");
        return Post("", ("username", user), ("password", password), ("login", "Sign in"));
    }

    /// <summary>A browser signed in as the sample user of the first branch, on the given page.</summary>
    public static Browser SignedIn(string page)
    {
        var b = new Browser();
        b.SignIn();
        b.Get(page);
        return b;
    }

    /// <summary>Chooses a status in the page's select and clicks Search.</summary>
    public string Search(string status) => Post("", ("status", status), ("search", "Search"));

    /// <summary>Clicks the link named linkId in the grid row that has a cell with the text key.</summary>
    public string Click(string key, string linkId, string grid = "GridView1")
    {
        var row = Regex.Split(Table(grid), "<tr").First(r => Regex.IsMatch(r, $@"<td>{Regex.Escape(key)}</td>"));
        return Post(WebUtility.HtmlDecode(Regex.Match(row, $@"__doPostBack\(&#39;([^&]*\${linkId})&#39;").Groups[1].Value));
    }

    /// <summary>The text of each cell of the grid, row by row, without the header and the pager.</summary>
    public List<string[]> Rows(string grid = "GridView1") =>
        Regex.Split(Table(grid), "<tr").Skip(2).Where(r => !Regex.IsMatch(r, @"colspan|Page\$"))
            .Select(r => Regex.Matches(r, @"<td[^>]*>(.*?)</td>", RegexOptions.Singleline)
                .Select(c => WebUtility.HtmlDecode(Regex.Replace(c.Groups[1].Value, "<[^>]*>", "")).Trim()).ToArray())
            .ToList();

    /// <summary>The column of the grid's rows, for example the ids in column 1.</summary>
    public List<string> Column(int cell, string grid = "GridView1") => Rows(grid).Select(r => r[cell]).ToList();

    /// <summary>The text of a label or span, or the value of an input, by its id; null when it is not on the page.</summary>
    public string Text(string id)
    {
        var m = Regex.Match(Page, $@"<(\w+)[^>]*\bid=""{id}""[^>]*>(.*?)</\1>|<input\b[^>]*\bid=""{id}""[^>]*>", RegexOptions.Singleline);
        if (!m.Success) return null;
        return m.Value.StartsWith("<input") ? Attr(m.Value, "value") ?? "" : WebUtility.HtmlDecode(Regex.Replace(m.Groups[2].Value, "<[^>]*>", "")).Trim();
    }

    string Table(string grid) => Regex.Match(Page, $@"<table[^>]*id=""{grid}"".*?</table>", RegexOptions.Singleline).Value;

    static string Attr(string tag, string name)
    {
        var m = Regex.Match(tag, $@"\b{name}=""([^""]*)""");
        return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
    }

    string Send(HttpRequestMessage request)
    {
        var response = http.Send(request);
        Url = response.RequestMessage.RequestUri;
        Page = response.Content.ReadAsStringAsync().Result;
        return Page;
    }
}
