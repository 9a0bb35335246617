using Xunit;

public class SiteTests : IClassFixture<Site>
{
    static readonly (string, string)[] GameStart = { ("gamestartbtn.x", "1"), ("gamestartbtn.y", "1") };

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
}
