/*
 * Handles customer login and sign-up. Login checks credentials through IStore and records the user
 * name in Session["user"], which CustomerController reads. The GET Login abandons the session, so
 * visiting it logs the user out.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using EAD_TERM_PROJECT_SECOND_EVALUATION.Models;

namespace EAD_TERM_PROJECT_SECOND_EVALUATION.Controllers
{
    public class HomeController : Controller
    {
        private IStore repo;
        public HomeController(IStore store)
        {
            repo = store;
        }
        public ActionResult Index()
        {
            
            // Renders the Login view directly without running Login(), so the session is not
            // abandoned here.
            return View("Login");
        }
        public ActionResult Login()
        {
            Session.Abandon();
            
            
            return View();
        }
        [HttpPost]
        public ActionResult Login(Customer c)
        {
            if (repo.customerLogin(c))
            {
                Session["user"] = c.UserName;
                return Redirect("/Customer/Main");
            }
            return Redirect("Login");
        }
        public ActionResult SIGNUP()
        {
            return View();
        }
        public JsonResult CheckUserName()
        {
            using (Database1Entities2 d2 = new Database1Entities2())
            {
                var val = Request["Username"];

                // Returns true when the user name is already taken.
                bool result = d2.Customers.Any(x => x.UserName.Equals(val));

                if (result)
                {
                    return Json(true, JsonRequestBehavior.AllowGet);
                }

                return Json(false, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpPost]
        public ActionResult SIGNUP(Customer c)
        {
            // When validation fails, the redirect sends the user back to an empty sign-up form,
            // and the entered values are lost.
            if (ModelState.IsValid)
            {
                using (Database1Entities2 d = new Database1Entities2())
                {
                    d.Customers.Add(c);
                    d.SaveChanges();
                }

                return RedirectToAction("Login");
            }
            return RedirectToAction("SIGNUP");
            
        }
    }
}
