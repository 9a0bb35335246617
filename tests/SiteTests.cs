/*
 * Runs the site's pages end to end over HTTP. xUnit builds one Site fixture for the class, which
 * starts the site before the first test and stops it after the last, and each test drives its own
 * Browser objects against it. Since Browser does not follow redirects, a page's outcome is mostly
 * read from the Location header, with the body checked for greetings, alerts and error text. Most
 * tests make a player with a random name through Browser.Player, so they share no accounts.
 */
using Xunit;

public class SiteTests : IClassFixture<Site>
{
    /// <summary>
    /// Names ending in .x and .y are what a browser posts for a click on an image input.
    /// </summary>
    static readonly (string, string)[] GameStart = { ("gamestartbtn.x", "1"), ("gamestartbtn.y", "1") };

    /// <summary>
    /// Gives "" when the response is no redirect, which is what Assert.Empty looks for below.
    /// </summary>
    static string Location(HttpResponseMessage response) => 
        response.Headers.NonValidated.TryGetValues("Location", out var location) ? location.ToString() : "";

    [Fact]
    public async Task HomeLoggedOutHasNoGreetingAndGameStartGoesToLogin()
    {
        var browser = new Browser();
        Assert.DoesNotContain("Hello", await browser.Get("index.aspx"));
        Assert.EndsWith("/login.aspx", Location(await browser.Post("index.aspx", GameStart)));
    }

    [Theory]
    [InlineData("Formulario_web12.aspx")]
    [InlineData("faction.aspx")]
    [InlineData("ExecGame.aspx")]
    public async Task PagesForPlayersSendALoggedOutVisitorToLogin(string page) =>
        Assert.EndsWith("/login.aspx", Location(await new Browser().Open(page)));

    [Fact]
    public async Task LauncherPageOpens() =>
        Assert.True((await new Browser().Open("../client.launcher/mimebex/autoupgrade.aspx")).IsSuccessStatusCode);

    [Fact]
    public async Task RegisterAddsAnAccountOnceThenShowsTheErrorCode()
    {
        // A fresh Browser has no session, so the second attempt differs only in the name already
        // being taken, and the page then shows the procedure's status code.
        Assert.EndsWith("/login.aspx", Location(await new Browser().Register("newplayer1")));
        var again = await (await new Browser().Register("newplayer1")).Content.ReadAsStringAsync();
        Assert.Matches(@"Error: -?\d+\. Please talk to support\.", again);
    }

    /// <summary>
    /// Each row breaks one rule: an empty name, an email without @, a two-letter name, passwords
    /// that differ, a refused name, an empty captcha and a wrong one. Null lets Register type the
    /// shown code, and the expected texts keep the page's own spelling.
    /// </summary>
    [Theory]
    [InlineData("", "player@mail.com", "secret1", "secret1", null, "Complety the empty fields")]
    [InlineData("player2", "player.mail.com", "secret1", "secret1", null, "Invalid input, fix the requierd fields")]
    [InlineData("pl", "player@mail.com", "secret1", "secret1", null, "Invalid input, fix the requierd fields")]
    [InlineData("player2", "player@mail.com", "secret1", "secret2", null, "Invalid input, fix the requierd fields")]
    [InlineData("theadmin", "player@mail.com", "secret1", "secret1", null, "Forbbiden username")]
    [InlineData("player2", "player@mail.com", "secret1", "secret1", "", "Captcha cannot be empty.")]
    [InlineData("player2", "player@mail.com", "secret1", "secret1", "0", "Incorrect captcha response.")]
    public async Task RegisterRefusesWhatItsRulesForbid(string user, string email, string password, string password2, string? captcha, string message)
    {
        var response = await new Browser().Register(user, email, password, password2, captcha);
        Assert.Contains(message, await response.Content.ReadAsStringAsync());
        Assert.Empty(Location(response));
    }

    [Fact]
    public async Task LogInWithTheRightPairGreetsTheWrongOneAlerts()
    {
        var browser = new Browser();
        await browser.Register("loginplayer");
        // The same browser tries the wrong password, then the right one, and only the second
        // redirects.
        var wrong = await browser.LogIn("loginplayer", "secret2");
        Assert.Contains("alert('ID Password does not matched.')", await wrong.Content.ReadAsStringAsync());
        Assert.EndsWith("/index.aspx", Location(await browser.LogIn("loginplayer")));
        Assert.Contains("Hello loginplayer", await browser.Get("index.aspx"));
    }

    [Fact]
    public async Task FactionIsJoinedKeptAndLeft()
    {
        var (browser, _) = await Browser.Player();
        foreach (var side in new[] { "order", "legion" })
        {
            await browser.Post("faction.aspx", ("faction", side), ("btnJoin", "Join Faction"));
            Assert.Contains("value=\"Leave Faction\"", await browser.Get("faction.aspx"));
            await browser.Post("faction.aspx", ("faction", side), ("btnJoin", "Leave Faction")); // an option still chosen
            Assert.Contains("value=\"Join Faction\"", await browser.Get("faction.aspx"));
        }
    }

    [Fact]
    public async Task StartGameRedirectsToTheGameLink()
    {
        var (browser, user) = await Browser.Player();
        var enc = new ioEncrypt.Encrypt();
        var link = "solvedex://" + enc.Encode15("111111111111111", "111111111111111") + enc.Encode15(user, "losakey") + ",1";
        Assert.Equal(link, Location(await browser.Post("ExecGame.aspx", GameStart)));
    }

    [Fact]
    public async Task MaintenanceLetsOnlyTheNamedUsersStart()
    {
        var (named, namedUser) = await Browser.Player();
        var (other, _) = await Browser.Player();
        // The file is restored in finally, even when an assertion fails. xUnit runs a class's
        // tests one at a time, so no other test here sees maintenance switched on.
        var ini = Path.Combine(Site.Root, "src/Site/config/Global_Config.ini");
        var saved = File.ReadAllText(ini);
        try
        {
            File.WriteAllText(ini, $"[Config]\nMaintenance=true\n[Maintenance]\nUser1=\nUser2=\nUser3={namedUser}\nUser4=\n");
            Assert.EndsWith("/index.aspx", Location(await other.Post("ExecGame.aspx", GameStart)));
            Assert.StartsWith("solvedex://", Location(await named.Post("ExecGame.aspx", GameStart)));
        }
        finally { File.WriteAllText(ini, saved); }
    }

    [Fact]
    public async Task LogOutEndsTheSession()
    {
        var (browser, user) = await Browser.Player();
        Assert.Contains("Hello " + user, await browser.Get("index.aspx"));
        // Imitates the postback a link button makes. Names starting with "__" are not prefixed by
        // Post, so the target is given in full.
        await browser.Post("index.aspx", ("__EVENTTARGET", "ctl00$ContentPlaceHolder1$logout"), ("__EVENTARGUMENT", ""));
        Assert.DoesNotContain("Hello", await browser.Get("index.aspx"));
        Assert.EndsWith("/login.aspx", Location(await browser.Open("ExecGame.aspx")));
    }

    [Fact]
    public async Task ContentPagesGreetTheLoggedInUser()
    {
        var (browser, user) = await Browser.Player();
        // Pages 11 and 16 greet in Spanish, page 12 in English.
        Assert.Contains("Hola " + user, await browser.Get("Formulario_web11.aspx"));
        Assert.Contains("Hola " + user, await browser.Get("Formulario_web16.aspx"));
        Assert.Contains("Hello " + user, await browser.Get("Formulario_web12.aspx"));
    }
}
