using Xunit;

namespace cmsbeta5.Tests;

public class SignInTests
{
    [Fact]
    public async Task AdminSignsInToTheAdminPortal()
    {
        var browser = new Browser();
        var form = await browser.Get("");
        Assert.Contains("name=\"pass\"", form.Body);
        Assert.Equal("/Admin", await browser.SignIn("Admin"));
        Assert.Contains("Add a teacher", (await browser.Get("Admin")).Body);
    }

    [Fact]
    public async Task WrongPasswordAndUnknownIdLandOnTheErrorPage()
    {
        var browser = new Browser();
        Assert.Equal("/Main/loginError", await browser.SignIn("Admin", "wrong"));
        Assert.Equal("/Main/loginError", await browser.SignIn("Nobody" + Browser.Letters()));
        Assert.Contains("Sign-in failed", (await browser.Get("Main/loginError")).Body);
        Assert.Equal("/", (await browser.Get("Admin")).Location);
    }

    [Fact]
    public async Task CheckSaysWhenTheIdIsIncorrect()
    {
        var page = await new Browser().Get("Main/check?id=Nobody&pass=x");
        Assert.Contains("Id is incorrect", page.Body);
    }
}
