/*
 * Serves a logged-in student's pages: the home page listing class activities with their submission
 * status, assignment upload, password change, per-subject data and file download. Every action
 * first checks the session "user" value, and the id-based pages also require it to equal the
 * requested id. Uploads are saved under ~/Files with the student id as a prefix, and Download
 * reads from that same folder.
 */
using cmsbeta5.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.Mvc;

namespace cmsbeta5.Controllers
{
    public class StudentController : Controller
    {

        /// <summary>
        /// Set by the constructor; every data lookup and update in this controller goes through it.
        /// </summary>
        IDatabase db;

        public StudentController(Database obj)
        {
            this.db = obj;
        }


        public ActionResult Index(string id)
        {
            // A session holding a different id is redirected to Main, just like a missing session.
            if (Session["user"] == null || (string)Session["user"] != id)
            {
                return RedirectToAction("Index", "Main");
            }

            // If any lookup below throws, the exception is dropped and the view renders with
            // whatever ViewBag values were already set.
            try
            {
                Student obj = db.findStudent(id);
                ViewBag.Student = obj;
                List<Activity> list = db.findActivities(obj.ClassName);

                // A null result becomes one placeholder activity, so the view always gets a list.
                if (list == null)
                {
                    list = new List<Activity>();
                    Activity a = new Activity();
                    a.description = " No current Activities";
                    a.className = "No Class";
                    a.teacherId = "No teacher";
                    list.Add(a);
                    ViewBag.list = list;

                }
                else
                {


                    // className is overwritten with a status label: "Submitted" when findActivity
                    // reports a submission by this student for the activity, else "Not submitted".
                    foreach (Activity a in list)
                    {
                        if (db.findActivity(obj.LoginId, a.Id))
                        {
                            a.className = "Submitted";
                        }
                        else
                        {
                            a.className = "Not submitted";
                        }

                    }

                    ViewBag.list = list;

                }



            }
            catch (Exception)
            {
            }


            return View();
        }


        [HttpPost]
        public ActionResult save()
        {
            if (Session["user"] == null || (string)Session["user"] != Request.Form["studentId"])
            {
                return RedirectToAction("Index", "Main");
            }

            string id = Request.Form["studentId"];
            // int.Parse throws when activityId is missing or not numeric.
            int activityId = int.Parse(Request.Form["activityId"]);
            string fileName = null;

            // Each file is saved as id_name, e.g. student "s1" uploading "hw.pdf" gives
            // "s1_hw.pdf". Only the last file's name is recorded, and fileName stays null when
            // nothing was uploaded.
            for (int i = 0; i < Request.Files.Count; i++)
            {

                HttpPostedFileBase file = Request.Files[i];

                string name = id + "_" + Path.GetFileName(file.FileName);

                file.SaveAs(Server.MapPath("~/Files/" + name));

                fileName = name;
            }

            db.submitAssignment(id, activityId, fileName);


            return RedirectToAction("Index", "Student", new { id });

        }

        public ActionResult ChangePassword()
        {
            if (Session["user"] == null)
            {
                return RedirectToAction("Index", "Main");
            }

            return View();
        }


        public ActionResult Activity()
        {

            if (Session["user"] == null)
            {
                return RedirectToAction("Index", "Main");
            }

            return View();
        }

        public ActionResult gradeList(Class obj)
        {

            if (Session["user"] == null)
            {
                return RedirectToAction("Index", "Main");
            }

            return View();
        }

        public ActionResult password()
        {
            if (Session["user"] == null)
            {
                return RedirectToAction("Index", "Main");
            }

            string oldPassword = Request.Form["pPassword"];

            string newPassword = Request.Form["nPassword"];

            string userName = Request.Form["userName"];


            // The new password is stored only when the old one validates for that user name; the
            // redirect happens either way.
            if (db.isValidLogin(userName, oldPassword))
            {
                db.changePassword(userName, newPassword);
            }


            return RedirectToAction("Index", "Main");
        }

        public ActionResult displayStudentInfo(string id)
        {
            if (Session["user"] == null || (string)Session["user"] != id)
            {
                return RedirectToAction("Index", "Main");
            }

            List<Subject> list = db.findClass(id);

            List<string[]> studentList = new List<string[]>();

            // One row of student data is collected per subject returned for this id.
            foreach (Subject s in list)
            {
                string[] array = db.getStudentData(id, s.Id);

                studentList.Add(array);

            }

            ViewBag.list = studentList;

            ViewBag.id = id;

            return View();
        }


        public ActionResult Download(string id)
        {
            if (Session["user"] == null)
            {
                return RedirectToAction("Index", "Main");
            }
            var contentType = "application/*";

            var baseDir = Path.GetFullPath(Server.MapPath("~/Files/"));
            // The trailing separator makes the prefix test below exact, so a sibling folder such
            // as "Files2" cannot pass as "Files".
            if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                baseDir += Path.DirectorySeparatorChar;
            }

            // GetFullPath resolves ".." segments; a null id resolves to the base folder itself.
            var filePath = Path.GetFullPath(Path.Combine(baseDir, id ?? string.Empty));

            // A resolved path outside the files folder is answered with 404.
            if (!filePath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
            {
                throw new HttpException(404, "File not found");
            }

            // The requested id is also used as the download file name.
            return File(filePath, contentType, id);


        }


    }
}
