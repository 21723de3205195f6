using System.Net;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace cmsbeta5.Tests;

public record Page(HttpStatusCode Status, string Location, string Body);

/// <summary>One user of the site started by ./run.sh test: its own cookies, redirects not followed.</summary>
public class Browser
{
    static readonly Random random = new();
    readonly HttpClient http = new(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() })
    {
        BaseAddress = new Uri("http://127.0.0.1:8080/"),
        Timeout = TimeSpan.FromMinutes(3),
    };

    /// <summary>The value of the first hidden field with that name after the given text on a page.</summary>
    public static string Field(string html, string name, string after = "") =>
        html[html.IndexOf(after)..].Split($"name=\"{name}\" value=\"")[1].Split('"')[0];

    public static string Letters(int n = 8) => new(Enumerable.Range(0, n).Select(_ => (char)('a' + random.Next(26))).ToArray());

    public async Task<Page> Send(HttpRequestMessage request)
    {
        var response = await http.SendAsync(request);
        return new Page(response.StatusCode, response.Headers.Location?.OriginalString, await response.Content.ReadAsStringAsync());
    }

    public Task<Page> Get(string path) => Send(new HttpRequestMessage(HttpMethod.Get, path));

    public Task<Page> Post(string path, params (string, string)[] fields) =>
        Send(new HttpRequestMessage(HttpMethod.Post, path) { Content = new FormUrlEncodedContent(fields.Select(f => KeyValuePair.Create(f.Item1, f.Item2))) });

    public Task<Page> Upload(string path, string fileName, string text, params (string, string)[] fields)
    {
        var form = new MultipartFormDataContent();
        foreach (var (name, value) in fields)
            form.Add(new StringContent(value), name);
        form.Add(new ByteArrayContent(System.Text.Encoding.UTF8.GetBytes(text)), "file", fileName);
        return Send(new HttpRequestMessage(HttpMethod.Post, path) { Content = form });
    }

    /// <summary>Signs in and returns where the site sends the user.</summary>
    public async Task<string> SignIn(string id, string pass = "evrotra") =>
        (await Post("Main/AcountValidation", ("id", id), ("pass", pass))).Location;

    public static async Task<Browser> Admin()
    {
        var admin = new Browser();
        Assert.Equal("/Admin", await admin.SignIn("Admin"));
        return admin;
    }
}

/// <summary>A class with its students, a teacher and the teacher's subject, made through the Admin portal.</summary>
public class School
{
    public string Class, Teacher, TeacherId, Subject;
    public string[] Students;

    public static async Task<School> Make(int students = 2)
    {
        var admin = await Browser.Admin();
        var name = "C" + Browser.Letters(6).ToUpper();
        var school = new School
        {
            Class = name + "F21S",
            Teacher = "Tom " + Browser.Letters(),
            Subject = "Sub" + Browser.Letters(),
        };
        school.TeacherId = school.Teacher.Replace(' ', '.');
        school.Students = Enumerable.Range(1, students).Select(i => school.Class + "5" + i.ToString("00")).ToArray();
        await admin.Post("Admin/class1", ("Name", name), ("Fall", "Spring"), ("year", "2021"), ("TotaStudents", students.ToString()));
        await admin.Post("Admin/addingTeacher", ("Name", school.Teacher), ("PayScale", "17"));
        await admin.Post("Admin/setSubjects", ("Name", school.Subject), ("TeacherId", school.TeacherId), ("ClassName", school.Class));
        return school;
    }

    public async Task<Browser> SignIn(string id)
    {
        var user = new Browser();
        Assert.NotEqual("/Main/loginError", await user.SignIn(id));
        return user;
    }
}
