/*
 * Serves the admin pages and the actions behind them. Almost every action first checks
 * Session["user"], which MainController sets at login, and sends the visitor to Main/Index when it
 * is null. Password, freeze and reset operations go through the injected IDatabase. Adding
 * classes, teachers and subjects opens a cmsDataBase context directly. Outcomes are reported by
 * redirecting to displayMsg with a message, or to an error page.
 */
using cmsbeta5.Models;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Web;
using System.Web.Mvc;

namespace cmsbeta4.Controllers
{
    public class AdminController : Controller
    {
      private  IDatabase db;
        /// <summary>
        /// Ninject supplies the Database instance.
        /// </summary>
        public AdminController(Database obj)
        {
            this.db = obj;

        }
        public ActionResult Index()
        {
            // This null check on the session user is repeated in every action except displayMsg.
            if (Session["user"] == null)
            {
                return RedirectToAction("Index", "Main");
            }
          
                return View();
          
           
        }

        public ActionResult AddTeacher()
        {
            if (Session["user"] == null)
            {
                return RedirectToAction("Index", "Main");
            }
            return View();
        }
        public ActionResult AddStudent()
        {
            if (Session["user"] == null)
            {
                return RedirectToAction("Index", "Main");
            }
            return View();
        }
        public ActionResult FreezeMember()
        {
            if (Session["user"] == null)
            {
                return RedirectToAction("Index", "Main");
            }

            return View();
        }
        public ActionResult Messages()
        {
            if (Session["user"] == null)
            {
                return RedirectToAction("Index", "Main");
            }
            return View();
        }
        public ActionResult ResetPassword()
        {
            if (Session["user"] == null)
            {
                return RedirectToAction("Index", "Main");
            }
            return View();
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
        /// The current password comes from the form field pPassword and the new one from nPassword.
        /// The change happens only when the current password validates for "Admin". Either way the
        /// user is sent back to Index without being told the outcome.
        /// </summary>
        public ActionResult password()
        {
            if (Session["user"] == null)
            {
                return RedirectToAction("Index", "Main");
            }
            string pPassword = Request.Form["pPassword"];
            string nPassword = Request.Form["nPassword"];
          
            if (db.isValidLogin( "Admin", pPassword))
            {
               
                    db.changePassword("Admin",nPassword);
                    
                
                  
            }
            return RedirectToAction("Index", "Admin");
        }
        public ActionResult freeze(string loginId)
        {
            if (Session["user"] == null)
            {
                return RedirectToAction("Index", "Main");
            }
            // The account to freeze is read from the posted form field id. Admin is refused before
            // freezeAccount is called.
            string id = Request.Form["id"];
            if (id=="Admin")
            {
                return RedirectToAction("displayMsg","Admin",new { msg = "Cannot freeze Admin" });
            }
            db.freezeAccount(id);
            return RedirectToAction("displayMsg", "Admin", new { msg = "Id has Been Freezed" });
        }
        public ActionResult resetPass(string id)
        {

            if (Session["user"] == null)
            {
                return RedirectToAction("Index", "Main");
            }

            // The reset is delegated to IDatabase, and the caller gets no message about the
            // result.
            db.resetPassword(id);
            return RedirectToAction("Index", "Admin");
        }
        public ActionResult unfreezeAccount(string loginId)
        {
            if (Session["user"] == null)
            {
                return RedirectToAction("Index", "Main");
            }
            db.unfreezeAccount(loginId);
            return RedirectToAction("Index", "Admin");
        }
        /// <summary>
        /// Builds a class code from Name, year and Fall, then creates one student login per seat.
        /// For example, Name "BS CS", year "2019" and Fall "Fall" give "BS-CS" + "F" + "19" + "F" =
        /// "BS-CSF19F".
        /// </summary>
        public ActionResult class1(Class obj)
        {
            if (Session["user"] == null)
            {
                return RedirectToAction("Index", "Main");
            }
            try
            {
                using (cmsDataBase dataBase = new cmsDataBase())
                {
                    int TotaStudents = obj.TotaStudents;
                    string name = obj.Name;
                    name = name.Replace(' ', '-');
                    name += "F";
                    char[] charArry = obj.year.ToCharArray(0, obj.year.Length);
                    // An empty year leads to addStudentError. A one-character year fails at the
                    // index of Length - 2, and the catch reports the generic error.
                    if (charArry.Length <= 0)
                    {
                        return RedirectToAction("addStudentError", "Admin");
                    }
                    name += charArry[charArry.Length - 2];
                    name += charArry[charArry.Length - 1];
                    charArry = obj.Fall.ToCharArray(0, obj.Fall.Length);
                    name += charArry[0];
                    obj.Name = name;
                    for (int i = 0; i < TotaStudents; i++)
                    {
                        string studentId = name;
                        studentId += "5";
                        // Seat numbers are padded to two digits. With i = 0 the id is
                        // "BS-CSF19F501", with i = 9 it is "BS-CSF19F510", and with i = 99 it is
                        // "BS-CSF19F5100".
                        if (i < 9)
                        {
                            studentId += "0";
                            studentId += (i + 1);
                        }
                        else
                        {
                            studentId += (i+1);
                        }
                        // Each login gets the defaultPassword from AppSettings, the status
                        // "student" and the class code.
                        db.insertLogin(studentId,ConfigurationManager.AppSettings["defaultPassword"],"student",obj.Name);
                    }
                    // The class row is saved only after the loop ends. Any exception before that
                    // goes to the catch, which shows the generic error message.
                    dataBase.Classes.Add(obj);
                    dataBase.SaveChanges();
                }

            }
            catch (Exception)
            {
                return RedirectToAction("displayMsg", "Admin", new { msg = "An error Has Occured" });
            }
            return RedirectToAction("displayMsg", "Admin", new { msg = "Class Has been added" });
        }
        public ActionResult addingTeacher(tcr obj)
        {
            if (Session["user"] == null)
            {
                return RedirectToAction("Index", "Main");
            }
            try
            {
                // Any digit in the name sends the user to addTeacherError.
                char[] charArr = obj.Name.ToCharArray();

                for (int i = 0; i < charArr.Length; i++)
                {

                    if (Char.IsDigit(charArr[i]) || charArr.Length == 0)
                    {
                        return RedirectToAction("addTeacherError", "Admin");
                    }
                }

                // In this block db is the new context and hides the IDatabase field.
                using (cmsDataBase db = new cmsDataBase())
                {
                    // Spaces become dots, so "A B" becomes the login "A.B", the form
                    // MainController treats as a teacher.
                    obj.LoginId = obj.Name.Replace(' ', '.');

                    Login log = new Login();
                    log.Id = obj.LoginId;
                    // The stored password is a Crypto.HashPassword hash of the configured default.
                    log.Password = System.Web.Helpers.Crypto.HashPassword(ConfigurationManager.AppSettings["defaultPassword"]);
                    log.Status = "teacher";
                    db.Logins.Add(log);
                    // The Login row is committed before the teacher row. If the second SaveChanges
                    // fails, the login already exists.
                    db.SaveChanges();
                    db.tcrs.Add(obj);
                    db.SaveChanges();


                }
            }
            catch (Exception)
            {
                return RedirectToAction("addTeacherError", "Admin");
            }
            return RedirectToAction("displayMsg", "Admin", new { msg = "Teacher Has been Added" });

        }
        public ActionResult addStudentError()
        {
            if (Session["user"] == null)
            {
                return RedirectToAction("Index", "Main");
            }
            return View();
        }
        public ActionResult addTeacherError()
        {
            if (Session["user"] == null)
            {
                return RedirectToAction("Index", "Main");
            }
            return View();
        }
        public ActionResult ForgertPassword()
        {
            if (Session["user"] == null)
            {
                return RedirectToAction("Index", "Main");
            }
            return View();
        }
       
        public ActionResult AssignSubject()
        {
            if (Session["user"] == null)
            {
                return RedirectToAction("Index", "Main");
            }
            return View();
        }
        public ActionResult setSubjects(Subject obj)
        {
            if (Session["user"] == null)
            {
                return RedirectToAction("Index", "Main");
            }
            try
            {
                Subject s = new Subject();
                using (cmsDataBase db = new cmsDataBase())
                {
                    s.Id = 22;
                    s.Name = obj.Name;
                    s.TeacherId = obj.TeacherId;
                    s.ClassName = obj.ClassName;
                    db.Subjects.Add(s);
                    db.SaveChanges();
                }
            }
            catch (Exception)
            {
                return RedirectToAction("displayMsg", "Admin", new { msg = "An Error Has Occured" });

            }
            return RedirectToAction("displayMsg", "Admin", new { msg = "Subject Has been set" });

        }
        public ActionResult listOfFreezeAccounts()
        {
            if (Session["user"] == null)
            {
                return RedirectToAction("Index", "Main");
            }

            // Only a null result gets replaced, by a single placeholder Login whose Id carries the
            // message for the view. An empty list is passed to the view unchanged.
            List<Login> list = db.listOfFreezeAccounts();
            if (list==null)
            {
                list = new List<Login>();
                Login l = new Login();
                l.Id = "No current Freeze Accounts";
                list.Add(l);
            }
            ViewBag.list = list;

            return View();
        }
        public ActionResult activity1()
        {
            if (Session["user"] == null)
            {
                return RedirectToAction("Index", "Main");
            }
            return View();
        }
        /// <summary>
        /// The only action with no session check. It shows whatever msg arrives in the request.
        /// </summary>
        public ActionResult displayMsg(string msg)
        {
            ViewBag.msg = msg;
            return View();
        }
    }
    
}
