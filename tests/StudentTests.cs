using Xunit;

namespace cmsbeta5.Tests;

public class StudentTests
{
    [Fact]
    public async Task SubmittingAnAssignmentMarksItSubmitted()
    {
        var school = await School.Make(2);
        var id = school.Students[0];
        var student = await school.SignIn(id);
        Assert.Contains("No current Activities", (await student.Get("Student/Index/" + id)).Body);
        Assert.Equal("/", (await student.Get("Student/Index/" + school.Students[1])).Location);

        var teacher = await school.SignIn(school.TeacherId);
        await teacher.Upload("Teacher/createActivity", "t" + Browser.Letters() + ".txt", "x", ("teacherId", school.TeacherId), ("className", school.Class), ("description", "Essay"));
        var home = (await student.Get("Student/Index/" + id)).Body;
        Assert.Contains("Not submitted", home);
        var activityId = Browser.Field(home, "activityId");

        var file = "s" + Browser.Letters() + ".txt";
        Assert.Equal("/Student/Index/" + id, (await student.Upload("Student/save", file, "my work", ("studentId", id), ("activityId", activityId))).Location);
        Assert.Contains("<td>Submitted</td>", (await student.Get("Student/Index/" + id)).Body);
        Assert.Equal("my work", (await student.Get("Student/Download/" + id + "_" + file)).Body);

        Assert.Equal("/", (await student.Upload("Student/save", file, "not mine", ("studentId", school.Students[1]), ("activityId", activityId))).Location);
        var other = await school.SignIn(school.Students[1]);
        Assert.Contains("Not submitted", (await other.Get("Student/Index/" + school.Students[1])).Body);
    }

    [Fact]
    public async Task DownloadNeedsASignInAndRefusesNamesOutsideFiles()
    {
        Assert.Equal("/", (await new Browser().Get("Student/Download?id=x.txt")).Location);
        var page = await (await Browser.Admin()).Get("Student/Download?id=..%2FWeb.config");
        Assert.Equal(System.Net.HttpStatusCode.NotFound, page.Status);
        Assert.DoesNotContain("connectionString", page.Body);
    }

    [Fact]
    public async Task InfoShowsGradeAndAttendance()
    {
        var school = await School.Make(1);
        var id = school.Students[0];
        var teacher = await school.SignIn(school.TeacherId);
        Assert.Equal("/", (await new Browser().Get("Student/displayStudentInfo/" + id)).Location);
        Assert.Contains($"<td>{school.Subject}</td><td></td><td>0</td>", (await (await school.SignIn(id)).Get("Student/displayStudentInfo/" + id)).Body);
        await teacher.Post("Teacher/finalMarks", ("className", school.Class), (id, "77"));
        var subjectId = Browser.Field((await teacher.Get("Teacher/MarkAttendence?o1=" + school.Class)).Body, "subjectId");
        await teacher.Post("Teacher/attendence", ("date", "2026-04-01"), ("className", school.Class), ("subjectId", subjectId), (id, "on"));
        await teacher.Post("Teacher/attendence", ("date", "2026-04-02"), ("className", school.Class), ("subjectId", subjectId));

        var info = (await (await school.SignIn(id)).Get("Student/displayStudentInfo/" + id)).Body;
        Assert.Contains($"<td>{school.Subject}</td><td>B+</td><td>50</td>", info);

        // The same teacher's subject in a second class gets that class's grades.
        var admin = await Browser.Admin();
        var second = "D" + Browser.Letters(6).ToUpper();
        await admin.Post("Admin/class1", ("Name", second), ("Fall", "Spring"), ("year", "2021"), ("TotaStudents", "1"));
        await admin.Post("Admin/setSubjects", ("Name", "Second"), ("TeacherId", school.TeacherId), ("ClassName", second + "F21S"));
        await teacher.Post("Teacher/finalMarks", ("className", second + "F21S"), (second + "F21S501", "90"));
        var secondInfo = await (await school.SignIn(second + "F21S501")).Get("Student/displayStudentInfo/" + second + "F21S501");
        Assert.Contains("<td>Second</td><td>A</td>", secondInfo.Body);
    }

    [Fact]
    public async Task ChangingThePasswordNeedsTheOldOne()
    {
        var school = await School.Make(1);
        var id = school.Students[0];
        var student = await school.SignIn(id);
        await student.Post("Student/password", ("userName", id), ("pPassword", "wrong"), ("nPassword", "new"));
        Assert.Equal("/Main/loginError", await new Browser().SignIn(id, "new"));
        await student.Post("Student/password", ("userName", id), ("pPassword", "evrotra"), ("nPassword", "new"));
        Assert.Equal("/Student/Index/" + id, await new Browser().SignIn(id, "new"));
    }
}
