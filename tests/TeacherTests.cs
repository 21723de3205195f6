using Xunit;

namespace cmsbeta5.Tests;

public class TeacherTests
{
    /// <summary>Posts an activity through AddActivity's form fields and returns its description.</summary>
    static async Task<string> PostActivity(Browser teacher, School school, string file, string text, string tail = "")
    {
        var description = "Task" + Browser.Letters() + tail;
        var done = await teacher.Upload("Teacher/createActivity", file, text, ("teacherId", school.TeacherId), ("className", school.Class), ("description", description));
        Assert.Contains("Uploaded", done.Location);
        return description;
    }

    static async Task Submit(School school, string student, string description)
    {
        var browser = await school.SignIn(student);
        var home = (await browser.Get("Student/Index/" + student)).Body;
        var activityId = Browser.Field(home, "activityId", System.Net.WebUtility.HtmlEncode(description));
        await browser.Upload("Student/save", "sub" + Browser.Letters() + ".txt", "work", ("studentId", student), ("activityId", activityId));
    }

    [Fact]
    public async Task HomeListsSubjectsAndSubmissions()
    {
        var school = await School.Make();
        var teacher = await school.SignIn(school.TeacherId);
        var description = await PostActivity(teacher, school, "a" + Browser.Letters() + ".txt", "x");
        await Submit(school, school.Students[1], description);
        var home = (await teacher.Get("Teacher/Index?id=" + Uri.EscapeDataString(school.Teacher))).Body;
        Assert.Contains(school.Subject, home);
        Assert.Contains("ClassMenu?className=" + school.Class, home);
        Assert.Contains($"<td>{school.Students[1]}</td><td>{description}</td><td>{school.Class}</td>", home);
        Assert.Equal(System.Net.HttpStatusCode.NotFound, (await teacher.Get("Teacher/Index?id=Nobody")).Status);
    }

    [Fact]
    public async Task SearchingSubmissionsShowsTheMatchingRowOnly()
    {
        var school = await School.Make();
        var teacher = await school.SignIn(school.TeacherId);
        var first = await PostActivity(teacher, school, "a" + Browser.Letters() + ".txt", "x", " 1<2&3");
        var second = await PostActivity(teacher, school, "a" + Browser.Letters() + ".txt", "x");
        await Submit(school, school.Students[0], first);
        await Submit(school, school.Students[0], second);

        var search = $"Teacher/searchResult?keywords={second}&teacherName={Uri.EscapeDataString(school.Teacher)}";
        var found = (await teacher.Get(search)).Body;
        Assert.Contains(second, found);
        Assert.DoesNotContain(first.Split(' ')[0], found);
        Assert.Equal("/", (await new Browser().Get(search)).Location);
        var json = (await teacher.Post("Teacher/Search", ("input", first), ("id", school.Teacher))).Body;
        var table = System.Text.Json.JsonSerializer.Deserialize<string>(json);
        Assert.Contains("<td>" + System.Net.WebUtility.HtmlEncode(first) + "</td>", table);
        Assert.DoesNotContain(second, table);
    }

    [Fact]
    public async Task ClassMenuListsTheStudents()
    {
        var school = await School.Make();
        var page = (await (await school.SignIn(school.TeacherId)).Get("Teacher/ClassMenu?className=" + school.Class)).Body;
        Assert.All(school.Students, s => Assert.Contains(s, page));
    }

    [Fact]
    public async Task AnActivityWithAFileReachesTheStudents()
    {
        var school = await School.Make(1);
        var teacher = await school.SignIn(school.TeacherId);
        Assert.Contains("name=\"teacherId\" value=\"" + school.TeacherId, (await teacher.Get("Teacher/AddActivity?className=" + school.Class)).Body);
        var file = "act" + Browser.Letters() + ".txt";
        var description = await PostActivity(teacher, school, file, "the task");
        var student = await school.SignIn(school.Students[0]);
        var home = (await student.Get("Student/Index/" + school.Students[0])).Body;
        Assert.Contains(description, home);
        Assert.Equal("the task", (await student.Get("Student/Download/" + file)).Body);

        var upload = "up" + Browser.Letters() + ".txt";
        Assert.Contains("Upload a file", (await teacher.Upload("Teacher/save", upload, "uploaded")).Body);
        Assert.Equal("uploaded", (await student.Get("Student/Download/" + upload)).Body);
        Assert.Equal(System.Net.HttpStatusCode.NotFound, (await student.Get("Files/" + upload)).Status);
        Assert.Equal("/", (await new Browser().Upload("Teacher/save", "anon" + upload, "x")).Location);
    }

    [Fact]
    public async Task AttendanceIsStoredOncePerDate()
    {
        var school = await School.Make(2);
        var teacher = await school.SignIn(school.TeacherId);
        var form = (await teacher.Get("Teacher/MarkAttendence?o1=" + school.Class)).Body;
        var subjectId = Browser.Field(form, "subjectId");
        (string, string)[] Day(string date, params string[] present) =>
            new[] { ("date", date), ("className", school.Class), ("subjectId", subjectId) }.Concat(present.Select(p => (p, "on"))).ToArray();
        await teacher.Post("Teacher/attendence", Day("2026-03-01", school.Students[0]));
        await teacher.Post("Teacher/attendence", Day("2026-03-01", school.Students[1]));
        await teacher.Post("Teacher/attendence", Day("2026-03-02", school.Students[1]));

        var page = (await teacher.Get("Teacher/MarkAttendence?o1=" + school.Class)).Body;
        Assert.Contains($"<td>{school.Students[0]}</td><td>A</td><td>P</td>", page);
        Assert.Contains($"<td>{school.Students[1]}</td><td>P</td><td>A</td>", page);
    }

    [Fact]
    public async Task GradedActivityMarksCountInTheTotal()
    {
        var school = await School.Make(2);
        var teacher = await school.SignIn(school.TeacherId);
        var graded = await teacher.Post("Teacher/getMarks", ("activityName", "Quiz"), ("marks", "20"), ("className", school.Class), (school.Students[0], "15"), (school.Students[1], "9"));
        Assert.Contains("Activity%20Has%20Been%20Graded", graded.Location);
        Assert.Contains("Marks left beside the activities: 80", (await teacher.Get("Teacher/final?className=" + school.Class)).Body);
        Assert.Contains("graded yet are20", (await teacher.Get("Teacher/markings?o1=" + school.Class)).Body);
    }

    [Fact]
    public async Task FinalMarksMapToGradesAtTheBoundaries()
    {
        int[] marks = { 85, 84, 80, 75, 70, 65, 60, 50, 49 };
        string[] grades = { "A", "A-", "A-", "B+", "B-", "C+", "C-", "D", "F" };
        var school = await School.Make(marks.Length);
        var teacher = await school.SignIn(school.TeacherId);
        var fields = school.Students.Select((s, i) => (s, marks[i].ToString())).Prepend(("className", school.Class)).ToArray();
        Assert.Contains("Grades%20Has%20Been%20Graded", (await teacher.Post("Teacher/finalMarks", fields)).Location);
        var page = (await teacher.Get("Teacher/markings?o1=" + school.Class)).Body;
        for (int i = 0; i < marks.Length; i++)
            Assert.Contains($"<td>{school.Students[i]}</td><td>{grades[i]}</td>", page);
    }

    [Fact]
    public async Task ChangingThePasswordNeedsTheOldOne()
    {
        var school = await School.Make(1);
        var teacher = await school.SignIn(school.TeacherId);
        await teacher.Post("Teacher/password", ("userName", school.TeacherId), ("pPassword", "wrong"), ("nPassword", "new"));
        Assert.Equal("/Main/loginError", await new Browser().SignIn(school.TeacherId, "new"));
        await teacher.Post("Teacher/password", ("userName", school.TeacherId), ("pPassword", "evrotra"), ("nPassword", "new"));
        Assert.StartsWith("/Teacher/Index/", await new Browser().SignIn(school.TeacherId, "new"));
    }
}
