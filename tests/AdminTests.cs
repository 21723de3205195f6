using Xunit;

namespace cmsbeta5.Tests;

public class AdminTests
{
    [Fact]
    public async Task AddingAClassMakesStudentLoginsThatSignIn()
    {
        var admin = await Browser.Admin();
        var name = "BS " + Browser.Letters(5).ToUpper();
        var added = await admin.Post("Admin/class1", ("Name", name), ("Fall", "Spring"), ("year", "2021"), ("TotaStudents", "3"));
        Assert.Contains("Class%20Has%20been%20added", added.Location);
        var login = name.Replace(' ', '-') + "F21S503";
        var student = new Browser();
        Assert.Equal("/Student/Index/" + login, await student.SignIn(login));
        Assert.Contains(login, (await student.Get("Student/Index/" + login)).Body);

        var bad = await admin.Post("Admin/class1", ("Name", name + "X"), ("Fall", "Spring"), ("year", ""), ("TotaStudents", "3"));
        Assert.Contains("An error Has Occured", (await admin.Get(bad.Location)).Body);
    }

    [Fact]
    public async Task AddingATeacherMakesALoginThatSignsIn()
    {
        var admin = await Browser.Admin();
        var name = "John " + Browser.Letters();
        Assert.Contains("Teacher%20Has%20been%20Added", (await admin.Post("Admin/addingTeacher", ("Name", name), ("PayScale", "17"))).Location);
        var teacher = new Browser();
        var home = await teacher.SignIn(name.Replace(' ', '.'));
        Assert.StartsWith("/Teacher/Index/", home);
        Assert.Contains(name, (await teacher.Get(home)).Body);

        Assert.Equal("/Admin/addTeacherError", (await admin.Post("Admin/addingTeacher", ("Name", "John2"), ("PayScale", "1"))).Location);
    }

    [Fact]
    public async Task AssigningTwoSubjectsSavesBoth()
    {
        var school = await School.Make();
        var admin = await Browser.Admin();
        var second = await admin.Post("Admin/setSubjects", ("Name", "Second" + Browser.Letters()), ("TeacherId", school.TeacherId), ("ClassName", school.Class));
        Assert.Contains("Subject%20Has%20been%20set", second.Location);
        var home = await (await school.SignIn(school.TeacherId)).Get("Teacher/Index?id=" + Uri.EscapeDataString(school.Teacher));
        Assert.Contains(school.Subject, home.Body);
        Assert.Contains("Second", home.Body);
    }

    [Fact]
    public async Task FreezingAndUnfreezingAnAccount()
    {
        var school = await School.Make(1);
        var admin = await Browser.Admin();
        var student = school.Students[0];
        Assert.Contains("Freezed", (await admin.Post("Admin/freeze", ("id", student))).Location);
        var frozen = new Browser();
        Assert.Equal("/Main/loginError", await frozen.SignIn(student));
        Assert.Equal("/", (await frozen.Get("Student/Index/" + student)).Location);
        Assert.Contains("Cannot%20freeze%20Admin", (await admin.Post("Admin/freeze", ("id", "Admin"))).Location);

        var list = await admin.Get("Admin/listOfFreezeAccounts");
        Assert.Contains("unfreezeAccount?loginId=" + student, list.Body);
        await admin.Get("Admin/unfreezeAccount?loginId=" + student);
        Assert.Equal("/Student/Index/" + student, await new Browser().SignIn(student));
        Assert.DoesNotContain(student, (await admin.Get("Admin/listOfFreezeAccounts")).Body);
    }

    [Fact]
    public async Task ResettingAPasswordSetsTheResetValue()
    {
        var school = await School.Make(1);
        await (await Browser.Admin()).Post("Admin/resetPass", ("id", school.Students[0]));
        Assert.Equal("/Main/loginError", await new Browser().SignIn(school.Students[0]));
        Assert.Equal("/Student/Index/" + school.Students[0], await new Browser().SignIn(school.Students[0], "RESET_PASSWORD_PLACEHOLDER"));
    }

    [Fact]
    public async Task ChangingTheAdminPasswordNeedsTheOldOne()
    {
        var admin = await Browser.Admin();
        await admin.Post("Admin/password", ("userName", "Admin"), ("pPassword", "wrong"), ("nPassword", "other"));
        Assert.Equal("/Main/loginError", await new Browser().SignIn("Admin", "other"));
        await admin.Post("Admin/password", ("userName", "Admin"), ("pPassword", "evrotra"), ("nPassword", "other"));
        Assert.Equal("/Admin", await new Browser().SignIn("Admin", "other"));
        await admin.Post("Admin/password", ("userName", "Admin"), ("pPassword", "other"), ("nPassword", "evrotra"));
    }

    [Theory]
    [InlineData("Index"), InlineData("AddStudent"), InlineData("AddTeacher"), InlineData("AssignSubject"), InlineData("FreezeMember")]
    [InlineData("listOfFreezeAccounts"), InlineData("ResetPassword"), InlineData("changePassword"), InlineData("Messages")]
    [InlineData("ForgertPassword"), InlineData("activity1"), InlineData("addStudentError"), InlineData("addTeacherError")]
    public async Task EveryPageOpensForTheAdminOnly(string action)
    {
        Assert.Equal(System.Net.HttpStatusCode.OK, (await (await Browser.Admin()).Get("Admin/" + action)).Status);
        Assert.Equal("/", (await new Browser().Get("Admin/" + action)).Location);
    }
}
