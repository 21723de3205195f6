/*
 * Handles sign-in and decides where each user lands. Index clears Session["user"].
 * AcountValidation checks the credentials through IDatabase, then loads the Login row and refuses
 * it when its Status contains "freeze". Otherwise it stores the id in the session and routes by
 * the shape of the id: "Admin" goes to the Admin controller, an id with a dot goes to Teacher, and
 * any other id goes to Student. The session value it sets is the one the Admin pages check before
 * they run.
 */
using cmsbeta5.Models;
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace cmsbeta5.Controllers
{
    public class MainController : Controller
    {
        private IDatabase db;
        /// <summary>
        /// Ninject supplies the Database instance.
        /// </summary>
        public MainController(Database obj)
        {
            this.db = obj;
        }
        public ActionResult Index()
        {
            // Visiting the start page clears the stored user, which signs the user out.
            Session["user"] = null;
            return View();
        }
        [HttpPost]
        public ActionResult AcountValidation(string id, string pass)
        {
            Login ob = new Login();
            ob.Id = id;
            ob.Password = pass;
            using (cmsDataBase sobj = new cmsDataBase())
            {
                if (db.isValidLogin(ob.Id, ob.Password))
                {
                   // First throws if no row matches, but this runs only after isValidLogin has
                   // accepted the id.
                   Login login =  sobj.Logins.Where(x =>x.Id == ob.Id).First();
                
                    if (login.Status.Contains("freeze"))
                    {
                        return RedirectToAction("loginError","Main");
                    }
                    // The user is stored before the role branches, so every branch below runs with
                    // the session already set.
                    Session["user"] = ob.Id;
                    if (ob.Id == "Admin")
                    {

                        return RedirectToAction("", "Admin");
                    }
                   else if (ob.Id.Contains("."))
                    {
                        tcr temp = sobj.tcrs.Where(x => x.LoginId == ob.Id).First();
                        return RedirectToAction("", "Teacher", new { id = temp.Name });
                    }
                    // When no student record exists for the id, the user gets the login error page
                    // instead.
                    Student t = db.findStudent(ob.Id);
                    if (t==null)
                    {
                        return RedirectToAction("loginError", "Main");
                    }
                    return RedirectToAction("", "Student", new {id = t.LoginId });

                }
                else
                {
                    return RedirectToAction("loginError","Main");
                }
            }
        }
        public ActionResult loginError()
        {
            return View();
        }
        /// <summary>
        /// Bad credentials show this view with an error message. Good ones redirect to Index, and
        /// Index clears the session again.
        /// </summary>
        public ActionResult check(string id,string pass)
        {
            if (!db.isValidLogin(id, pass))
            {
                ViewBag.data = "Id is incorrect";
                return View();
            }
            else
            {
                return RedirectToAction("Index", "Main", new { id = id });
            }
        }
    }
}
