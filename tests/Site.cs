using System.Diagnostics;
using System.Net;
using System.Text.RegularExpressions;

// Starts the site with ./start.sh, as README does, and stops it when the tests end.
public sealed class Site : IDisposable
{
    public static readonly string Root = FindRoot();
    readonly Process process;

    public Site()
    {
        // UseShellExecute is false by default on .NET, so start.sh is run directly and needs its
        // execute bit and shebang.
        process = Process.Start(new ProcessStartInfo(Path.Combine(Root, "start.sh")) { WorkingDirectory = Root })!;
        using var http = new HttpClient();
        // Polls index.aspx once a second for up to five minutes. Refused connections come out of
        // .Result as AggregateException and are retried.
        for (var until = DateTime.Now.AddMinutes(5); ; Thread.Sleep(1000))
        {
            // A script that exits fails the fixture at once instead of waiting out the five
            // minutes.
            if (process.HasExited) throw new Exception("start.sh ended early");
            if (DateTime.Now > until) throw new TimeoutException("the site did not answer");
            try { if (http.GetAsync(Browser.Base + "index.aspx").Result.IsSuccessStatusCode) return; }
            catch (AggregateException) { }
        }
    }

    /// <summary>
    /// Kills the whole tree, so processes that start.sh started end too and do not hold port 8080
    /// for the next run.
    /// </summary>
    public void Dispose() => process.Kill(entireProcessTree: true);

    static string FindRoot()
    {
        var dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "start.sh"))) dir = Path.GetDirectoryName(dir)!;
        return dir;
    }
}

// A visitor with its own session cookie, who posts the pages' forms back as a browser does.
public class Browser
{
    public const string Base = "http://127.0.0.1:8080/Site/";
    /// <summary>
    /// Redirects are not followed, so tests can read Location. Each Browser keeps its own cookies,
    /// and with them its own session.
    /// </summary>
    readonly HttpClient http = new(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = false });

    public Task<HttpResponseMessage> Open(string page) => http.GetAsync(Base + page);

    public async Task<string> Get(string page) => await (await Open(page)).Content.ReadAsStringAsync();

    public async Task<HttpResponseMessage> Post(string page, params (string Name, string Value)[] fields) =>
        await Post(page, await Get(page), fields);

    // Names of the page's own controls are given without the master page's "ctl00$ContentPlaceHolder1$".
    public Task<HttpResponseMessage> Post(string page, string html, params (string Name, string Value)[] fields)
    {
        // Only hidden inputs written with the attributes in the order type, name, id, value are
        // carried back; ASP.NET writes its __VIEWSTATE-style fields that way.
        var form = Regex.Matches(html, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\"")
            .ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
        foreach (var (name, value) in fields)
            form[name.StartsWith("__") || name == "faction" ? name : "ctl00$ContentPlaceHolder1$" + name] = value;
        return http.PostAsync(Base + page, new FormUrlEncodedContent(form));
    }

    // Fills the register form; a null captcha is answered with the code the page shows.
    public async Task<HttpResponseMessage> Register(string user, string email = "player@mail.com",
        string password = "secret1", string password2 = "secret1", string? captcha = null)
    {
        var html = await Get("register.aspx");
        // ??= replaces only null, so an empty string is posted as an empty answer.
        captcha ??= Regex.Match(html, "class=\"captcha\">(\\d+)<").Groups[1].Value;
        return await Post("register.aspx", html, ("user", user), ("email", email), ("password", password),
            ("password2", password2), ("Recaptcha1", captcha), ("btnReg", "Register"));
    }

    public Task<HttpResponseMessage> LogIn(string user, string password = "secret1") =>
        Post("login.aspx", ("userID", user), ("userPWD", password), ("ctl00", "Log in"));

    // A new account, logged in.
    public static async Task<(Browser, string)> Player()
    {
        var browser = new Browser();
        var user = "p" + Guid.NewGuid().ToString("N")[..8];
        await browser.Register(user);
        await browser.LogIn(user);
        return (browser, user);
    }
}
