/*
 * Serves a teacher's pages in ASP.NET MVC: subject lists, assignment upload and search, attendance
 * marking, activity marks and final letter grades. Every action except Search first checks
 * Session["user"] and, if it is null, redirects to Main/Index. Data goes through the injected
 * IDatabase. Index, searchResult and Search also query a cmsDataBase context directly to find a
 * teacher by name and list that teacher's subjects. Actions that change data end by redirecting to
 * errorMsg with a message and, in most cases, the teacher's name in the className route value, so
 * that page doubles as the confirmation screen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using cmsbeta5.Models;


namespace cmsbeta5.Controllers
{
    public class TeacherController : Controller
    {
        // GET: /Teacher/

        private tcr teacher;
        IDatabase db;
        /// <summary>
        /// The parameter is declared as the concrete Database type but stored as IDatabase, so
        /// whatever builds this controller has to supply a Database instance.
        /// </summary>
        public TeacherController(Database db){
            this.db = db;
        }
     
        /// <summary>
        /// id is matched against the teacher's Name, not the LoginId. The view gets the teacher,
        /// that teacher's subjects and the assignment rows returned by dataOfAssignments.
        /// </summary>
        public ActionResult Index(String id)
        {
          
 	        cmsDataBase entries = new cmsDataBase();
 	        if (Session["user"] == null) {
                 return RedirectToAction("Index", "Main");
 	        }
            List<Subject> listofclass = null;
            // If several teachers share the name, the first row returned supplies both LoginId and
            // Name.
            var query = from x in entries.tcrs where x.Name == id select x;
            if (query.Count() != 0)
            {
                // Only LoginId and Name are copied into a fresh tcr, so any other teacher field is
                // left unset for the view.
                teacher = new tcr();
                teacher.LoginId = query.First().LoginId;
                teacher.Name = query.First().Name;
            }
            else
            {
                // An unknown name ends the request with a 404 instead of an empty page.
                throw new HttpException(404, "Teacher not found");
            }

               ViewBag.teacher = teacher;

               var subjects = from x in entries.Subjects where x.TeacherId == teacher.LoginId select x;

            if (subjects.Count() > 0)
                {
                    listofclass = new List<Subject>();
                    foreach (var a in subjects)
                    {
                        listofclass.Add(a);
                    }
                }
                else
                {
                    // A placeholder subject with only Name set ensures the view always has at
                    // least one entry to render.
                    Subject subject = new Subject();
                    subject.Name = "No Subject";
                    listofclass = new List<Subject>();
                    listofclass.Add(subject);
                }

               ViewBag.list = listofclass;
               // Unlike searchResult and Search, a null from dataOfAssignments is passed to the
               // view unchanged here.
               ViewBag.listofStudents = db.dataOfAssignments(teacher.LoginId);
            return View("Index");
        }


        /// <summary>
        /// className is passed to findSubject. ViewBag.className holds the resulting Subject
        /// object, not the string. Any exception inside the try, including dereferencing sub or t,
        /// redirects to errorMsg, which then shows the raw className rather than a teacher name.
        /// </summary>
        public ActionResult AddActivity(String className)
        {
            if (Session["user"] == null)
            {
                return RedirectToAction("Index", "Main");
            }
            try
            {
                ViewBag.className = db.findSubject(className);
                Subject sub = db.findSubject(className);
                tcr t = db.findTeacher(sub.TeacherId);
                ViewBag.teacher = t.Name;
                return View();
            }
            catch (Exception)
            {
                return RedirectToAction("errorMsg", new { msg = "An Error Has Occured", className = className });
            }

        }

        /// <summary>
        /// Builds the same teacher and subject data as Index. If the teacher has no assignment
        /// data, it renders its own view with one "No Entry" row. Otherwise it renders
        /// displaySearch with the rows filtered by keywords as the model, and
        /// ViewBag.listofStudents is not set on that path.
        /// </summary>
        public ActionResult searchResult(String keywords, String teacherName)
        {
            if (Session["user"] == null)
            {
                return RedirectToAction("Index", "Main");
            }
            List<Subject> listofclass=null;

            cmsDataBase entries = new cmsDataBase();
            var query = from x in entries.tcrs where x.Name == teacherName select x;
            if (query.Count() != 0)
            {
                teacher = new tcr();
                teacher.LoginId = query.First().LoginId;
                teacher.Name = query.First().Name;
            }
            else
            {
                throw new HttpException(404, "Teacher not found");
            }

            ViewBag.teacher = teacher;
    

            var subjects = from x in entries.Subjects where x.TeacherId == teacher.LoginId select x;

            if (subjects.Count() > 0)
            {
                listofclass = new List<Subject>();
                foreach (var a in subjects)
                {
                    listofclass.Add(a);
                }
            }
            else
            {
                Subject subject = new Subject();
                subject.Name = "No Subject";
                listofclass = new List<Subject>();
                listofclass.Add(subject);
            }

            ViewBag.list = listofclass;


            var result = db.dataOfAssignments(teacher.LoginId);
            if (result == null)
            {
                // Three "No Entry" cells match the three columns of an assignment row: student id,
                // description and class name.
                string[] a = new string[3];
                a[0] = "No Entry";
                a[1] = "No Entry";
                a[2] = "No Entry";

                result = new List<string[]>();
                result.Add(a);
                ViewBag.listofStudents = result;
                return View();
            }
            return View("displaySearch",db.searchAssignments(keywords, result));
        }


        /// <summary>
        /// Saves every uploaded file under ~/Files. Path.GetFileName keeps only the name part of
        /// the client path, so two uploads with the same name target the same server path.
        /// </summary>
        public ActionResult save()
        {
            if (Session["user"] == null)
            {
                return RedirectToAction("Index", "Main");
            }
            for (int i = 0; i < Request.Files.Count; i++)
            {
                HttpPostedFileBase file = Request.Files[i];

                file.SaveAs(Server.MapPath("~/Files/" + Path.GetFileName(file.FileName)));
            }
            return View("Activity1");
        }
        /// <summary>
        /// Reads teacherId, className and description from the posted form. It saves the uploaded
        /// files, then records the activity with assignActivity. Both success and failure redirect
        /// to errorMsg with the teacher's name.
        /// </summary>
        [HttpPost]
        public ActionResult createActivity()
        {
            if (Session["user"] == null)
            {
                return RedirectToAction("Index", "Main");
            }
            String tId = Request.Form["teacherId"];
            
            try
            {
                // filename stays null when nothing is uploaded, and assignActivity then receives
                // null. With several files all are saved but only the last name is recorded:
                // uploads a.pdf and b.pdf give filename "b.pdf".
                String filename=null;

                for (int i = 0; i < Request.Files.Count; i++)
                {
                    HttpPostedFileBase file = Request.Files[i];
                    filename = Path.GetFileName(file.FileName);
                    file.SaveAs(Server.MapPath("~/Files/" + filename));
                }

                String description = Request.Form["description"];
                String className = Request.Form["className"];

                db.assignActivity(tId, className, description, filename);
                tcr t= db.findTeacher(tId);
                return RedirectToAction("errorMsg", new { msg = "Assignment Has Been Uploaded And Given to the Respective Students", className = t.Name});
            }
            catch (Exception)
            {
                // findTeacher runs here outside any try, so an exception from it leaves the action
                // uncaught.
                tcr t = db.findTeacher(tId);

                return RedirectToAction("errorMsg", new { msg = "Error Has Occured", className = t.Name });
            }
        }
        public ActionResult Activity1()
        {
            if (Session["user"] == null)
            {
                return RedirectToAction("Index", "Main");
            }
            return View();
        }

        /// <summary>
        /// o1 is the class name. The view gets one row per student: login id, latest attendance and
        /// the one before it. "A" means status 0, "P" means any other status, and "NA" means no
        /// record. The subject and teacher lookups sit before the try, so their exceptions are not
        /// turned into the errorMsg redirect.
        /// </summary>
        public ActionResult MarkAttendence(String o1)
        {
            if (Session["user"] == null)
            {
                return RedirectToAction("Index", "Main");
            }
            List<Student> s= db.listOfStudents(o1);
            List<String[]> list = new List<String[]>();
            Subject sub = db.findSubject(o1);
            tcr t = db.findTeacher(sub.TeacherId);
            ViewBag.subject = sub;
            ViewBag.teacher = t.Name;
            try
            {
                if (s == null)
                {
                    // With no student list, a single message row is shown, and ViewBag.clas is set
                    // only in this branch.
                    String[] a = new String[3];

                    s = new List<Student>();

                    Student stn = new Student();
                    a[0] = "No students in the class Currently";
                    a[1] = "NA";
                    a[2] = "NA";
                    s.Add(stn);
                    list.Add(a);
                    ViewBag.clas = o1;
                    ViewBag.list = list;

                }
                else
                {
                    foreach (Student l in s)
                    {
                        List<Attendence> attendance = db.getLastAttendence(l.LoginId);
                        String[] a = new String[3];
                        a[0] = l.LoginId;
                        // A null attendance list marks both columns "NA". A non-null but empty
                        // list matches neither Count check, so a[1] and a[2] stay null.
                        if (attendance == null)
                        {
                            a[1] = "NA";
                            a[2] = "NA";
                        }
                        else
                        {
                            if (attendance.Count >= 1)
                            {
                                // The last element is treated as the most recent record. For
                                // statuses [1, 0], att is index 1 (status 0, "A") and att2 is
                                // index 0 (status 1, "P").
                                Attendence att = attendance[attendance.Count - 1];
                                if (att.status == 0)
                                {
                                    a[1] = "A";
                                }
                                else
                                {
                                    a[1] = "P";
                                }
                                // Defaults the previous column to "NA" when only one record
                                // exists; the block below overwrites it when there are two or
                                // more.
                                a[2] = "NA";
                            }
                            if (attendance.Count > 1)
                            {
                                Attendence att2 = attendance[attendance.Count - 2];
                                if (att2.status == 0)
                                {
                                    a[2] = "A";
                                }
                                else
                                {
                                    a[2] = "P";
                                }
                            }
                        }
                        list.Add(a);
                    }
                    ViewBag.list = list;
                }



                return View();
            }
            catch (Exception)
            {
                
                return RedirectToAction("errorMsg", new { msg = "Error Has Occured", className = t.Name });
            }
        }

        public ActionResult changePassword()
        {
            if (Session["user"] == null)
            {
                return RedirectToAction("Index", "Main");
            }
            return View();
        }
        /// <summary>
        /// Reads pPassword, nPassword and userName from the form. The password changes only if
        /// isValidLogin accepts the old one. It redirects to Main/Index either way, so the caller
        /// cannot tell whether the change happened.
        /// </summary>
        public ActionResult password()
        {
            if (Session["user"] == null)
            {
                return RedirectToAction("Index", "Main");
            }
            String oldPassword = Request.Form["pPassword"];
            String newPassword = Request.Form["nPassword"];
            String username = Request.Form["userName"];

           if(db.isValidLogin(username,oldPassword))
               db.changePassword(username,newPassword);
            return RedirectToAction("Index", "Main");
        }

        /// <summary>
        /// Creates one attendance date for a class and subject, then stores a present or absent
        /// status for every student in the class.
        /// </summary>
        [HttpPost]
        public ActionResult attendence()
        {

            if (Session["user"] == null)
            {
                return RedirectToAction("Index", "Main");
            }
            String date = Request.Form["date"];
            // The date must be in YYYY-MM-DD order. parts[0] is the year and parts[2] the day, and
            // fewer than three dash-separated parts throws IndexOutOfRangeException.
            String[] parts = date.Split('-');
            String day = parts[2];
            String month = parts[1];
            String year = parts[0];

            String className = Request.Form["className"];
            String subjectId = Request.Form["subjectId"];
            // A missing or non-numeric subjectId makes int.Parse throw before anything is written.
            int subId = int.Parse(subjectId);

            // Student statuses are stored only when insertDate reports success for the date row.
            // getDateId then fetches that row's id so each student entry can reference it.
            if (db.insertDate(className, subId, day, month, year))
            {
                int dateId = db.getDateId(className, subId, day, month, year);
                List<Student> s = db.listOfStudents(className);
                foreach (Student stu in s)
                {
                    String value = Request.Form[stu.LoginId];
                    // Any posted value under the student's LoginId, even an empty one, counts as
                    // present (1). A missing field counts as absent (0).
                    if (value != null)
                    {
                        db.insertDate(stu.LoginId, dateId, 1);
                    }
                    else
                    {
                        db.insertDate(stu.LoginId, dateId, 0);
                    }
                }
            }
            Subject sub = db.findSubject(className);
            tcr t = db.findTeacher(sub.TeacherId);
            return RedirectToAction("errorMsg", new { msg = "Attendence Has Been Marked", className = t.Name });
           
        }

        /// <summary>
        /// Generic message page. className carries whatever the caller passed: the teacher's name
        /// from most actions, the class name from AddActivity.
        /// </summary>
        public ActionResult errorMsg(String msg, String className)
        {
            if (Session["user"] == null)
            {
                return RedirectToAction("Index", "Main");
            }
            ViewBag.msg = msg;
            ViewBag.className = className;
            return View();
        }
        public ActionResult ClassMenu(String className)
        {
            if (Session["user"] == null)
            {
                return RedirectToAction("Index", "Main");
            }
            List<Student> s = db.listOfStudents(className);
            Subject sub = db.findSubject(className);  
            tcr t = db.findTeacher(sub.TeacherId);
            ViewBag.subject = sub;
            ViewBag.teacher = t.Name;
            // With no student list, a placeholder Student carries the message in LoginId so the
            // view's list still has one row.
            if (s == null)
            {
                s = new List<Student>();
               Student student = new Student();
                student.LoginId="No students in the class Currently";
                s.Add(student);

                ViewBag.clas = className;
                ViewBag.list = s;
            }
            else
            {
                ViewBag.list = s;
            }
            return View();
        }

        /// <summary>
        /// Lists each student's stored grade for the class in o1. ViewBag.markcheck is "a" when no
        /// grade was listed and "" once at least one was. ViewBag.status reports the activity marks
        /// total, or that final grades are locked once any grade other than "F" is seen.
        /// </summary>
        public ActionResult markings(String o1)
        {
            if (Session["user"] == null)
            {
                return RedirectToAction("Index", "Main");
            }
            List<Student> s = db.listOfStudents(o1);
            List<Grade> list=null;             
            Subject sub = db.findSubject(o1);
            tcr t = db.findTeacher(sub.TeacherId);
            ViewBag.subject = sub;
            ViewBag.className = sub.ClassName;
            ViewBag.teacher = t.Name;

            String status = "a";
            ViewBag.st = "";
            String per = "The total Marks That have been graded yet are" + db.totalActivityMarks(sub.ClassName);
            // In this branch only ViewBag.list is set; markcheck and status are left unassigned.
            if (s == null)
            {
                s = new List<Student>();
                list = new List<Grade>();
                Grade grade = new Grade();
                grade.studentId ="Marks Has not been Graded yet";
                grade.grade1 = "F";
                list.Add(grade);
                status = "a";
                ViewBag.list = list;
            }
            else
            {
                try
                {
                    list = new List<Grade>();
                    foreach (Student l in s)
                    {
                        Grade grade = db.getGrades(l.LoginId);
                        // The first student without a grade stops the loop, so students after that
                        // one are not listed even if they have grades.
                        if(grade==null)
                            break;
                        if (grade.grade1 != "F")
                        {
                            per = "The Final Grades Has Been Marked You cannot Edit Anything now ";
                        }
                        if (grade != null)
                        {
                            list.Add(grade);
                        }
                        status="";
                    }
                    ViewBag.markcheck = status;
                    ViewBag.status = per;
                    ViewBag.list = list;
                }
                catch (Exception)
                {
                    // Any exception while reading grades replaces everything with one "not graded"
                    // placeholder and sets markcheck back to "a".
                    s = new List<Student>();
                    list = new List<Grade>();
                    status = "a";
                    ViewBag.markcheck = status;
                    ViewBag.status = per;
                    Grade grade = new Grade();
                    grade.studentId = "Marks Has not been Graded yet";
                    grade.grade1 = "F";             
                    list.Add(grade);
                    ViewBag.list = list;
                    ViewBag.status = per;
                }
            }

            return View();
        }
        /// <summary>
        /// Supplies the subject, teacher name and student list that the activity-marking form
        /// needs.
        /// </summary>
        public ActionResult markAnActivity(String subjectName)
        {
            if (Session["user"] == null)
            {
                return RedirectToAction("Index", "Main");
            }
            List<Student> s = db.listOfStudents(subjectName);
            Subject sub = db.findSubject(subjectName);
            tcr t = db.findTeacher(sub.TeacherId);
            ViewBag.subject = sub;
            ViewBag.teacher = t.Name;
            ViewBag.students = s;
            return View();
        }
        public ActionResult final(String className)
        {
            if (Session["user"] == null)
            {
                return RedirectToAction("Index", "Main");
            }
            List<Student> s = db.listOfStudents(className);
            Subject sub = db.findSubject(className);
            // The marks left for the final are whatever activities have not used: activities
            // totalling 40 leave 60.
            int mark = 100 - db.totalActivityMarks(sub.ClassName);
            ViewBag.subject = sub;
            ViewBag.marks = mark;
            tcr t = db.findTeacher(sub.TeacherId);
            ViewBag.teacher = t.Name;
            ViewBag.students = s;
            return View();
        }
        /// <summary>
        /// Creates an activity with the posted total marks, then records each student's mark from
        /// the form field named after their LoginId. A missing or non-numeric field makes int.Parse
        /// throw partway through the loop, after the activity and earlier students' marks are
        /// already stored.
        /// </summary>
        [HttpPost]
        public ActionResult getMarks()
        {
            if (Session["user"] == null)
            {
                return RedirectToAction("Index", "Main");
            }
            String activityName = Request.Form["activityName"];
            String marks = Request.Form["marks"];
            String className = Request.Form["className"];
            List<Student> s = db.listOfStudents(className);
            db.generateActivity(activityName, className, int.Parse(marks));
            foreach (Student l in s)
            {
                String value = Request.Form[l.LoginId];
                db.markActivity(l.LoginId, 1, int.Parse(value));
            }
            Subject sub = db.findSubject(className);
            tcr t = db.findTeacher(sub.TeacherId);
            return RedirectToAction("errorMsg", new { msg = "Activity Has Been Graded", className = t.Name });
        }

        /// <summary>
        /// Converts each student's posted numeric score, keyed by LoginId, into a letter grade and
        /// stores it with the subject name and teacher's LoginId. It reads Request.Form without an
        /// HttpPost attribute.
        /// </summary>
        public ActionResult finalMarks()
        {
            if (Session["user"] == null)
            {
                return RedirectToAction("Index", "Main");
            }
            String className = Request.Form["className"];
            List<Student> s = db.listOfStudents(className);
            Subject sub = db.findSubject(className);
            tcr t = db.findTeacher(sub.TeacherId);
            foreach (Student l in s)
            {
                String value = Request.Form[l.LoginId];
                // Every branch below assigns grade, so this initial value is always replaced.
                String grade = "F";
                int val = int.Parse(value);
                // Thresholds are checked from the top down: 85+ A, 80–84 A-, 75–79 B+, 70–74 B-,
                // 65–69 C+, 60–64 C-, 50–59 D, below 50 F. A score of 72 fails the first three
                // tests and lands on B-.
                if (val >=85)
                {
                    grade = "A";
                }
                else  if (val >= 80)
                {
                    grade = "A-";
                }
                else if (val >= 75)
                {
                    grade = "B+";
                }
                else if (val >= 70)
                {
                    grade = "B-";
                }
                else if (val >= 65)
                {
                    grade = "C+";
                }
                else if (val >= 60)
                {
                    grade = "C-";
                }
                else if (val >= 50)
                {
                    grade = "D";
                }
                else 
                {
                    grade = "F";
                }
                db.finalGrade(l.LoginId, grade, sub.Name, t.LoginId);
            }
            return RedirectToAction("errorMsg", new { msg = "Grades Has Been Graded", className = t.Name });
        }
        /// <summary>
        /// Returns an HTML table as a JSON string for asynchronous search. id is the teacher name
        /// and input the keywords, both defaulting to a single space. It repeats Index's teacher
        /// and subject lookup before filtering that teacher's assignments.
        /// </summary>
        public JsonResult Search(String input = " ", String id = " ")
        {
            List<Subject> listofclass = null;
            cmsDataBase entries = new cmsDataBase();
            var query = from x in entries.tcrs where x.Name == id select x;

            if (query.Count() != 0)
            {
                teacher = new tcr();
                teacher.LoginId = query.First().LoginId;
                teacher.Name = query.First().Name;
            }
            else
            {
                throw new HttpException(404, "Teacher not found");
            }

            ViewBag.teacher = teacher;

            var subjects = from x in entries.Subjects where x.TeacherId== teacher.LoginId select x;
             if (subjects.Count() > 0)
            {
                listofclass = new List<Subject>();
                foreach (var a in subjects)
                {
                    listofclass.Add(a);
                }
            }
             else {
                 Subject subject = new Subject();
                 subject.Name = "No Subject";
                 listofclass = new List<Subject>();
                 listofclass.Add(subject);
             }

            var result = db.dataOfAssignments(teacher.LoginId);
            // Filtering runs before the null check, so a null from either dataOfAssignments or
            // searchAssignments produces the single "No Entry" row.
            result = db.searchAssignments(input, result);
            if (result == null)
            {
                string[] a = new string[3];
                a[0] = "No Entry";
                a[1] = "No Entry";
                a[2] = "No Entry";

                result = new List<string[]>();
                result.Add(a);
            }
            String output = "<table class=\"table table-bordered table-responsive\" style=\"width:600px;margin-left:420px;color:green;margin-top:100px\"> <tr>"
     + "     <th>            Student Id        </th>  "
     + "     <th>          Assignment Description     </th>  "
     + "      <th>            Class Name       </th>  "
     + " </tr>";

            // Body rows are added only when Session["USER"] is non-null; otherwise the response
            // holds just the header row and closing tag.
            if (Session["USER"] != null)
            {

                foreach (String[] output1 in result)
                {

                    output += " <tr>  ";
                    // Each cell is HTML-encoded before being concatenated, so stored text is shown
                    // as text rather than interpreted as markup.
                    output += "<td>" + HttpUtility.HtmlEncode(output1[0]) + "</td> ";
                    output += "<td>" + HttpUtility.HtmlEncode(output1[1]) + "</td> ";
                    output += "<td>" + HttpUtility.HtmlEncode(output1[2]) + " </td> ";
                    output += "</tr>";
                }
            }

            output += "</table>";
            return Json(output);
        }
    }
}
