/*
 * Handles admin login and product management. AdminLogin checks credentials through the injected
 * IStore and stores the user name in Session["admin"]. DeleteProduct1 and FileUploading check that
 * value first and redirect to AdminLogin when it is absent. FileUploading saves image files under
 * ~/image and passes the product to the store. DeleteProduct1 removes a product directly through
 * the Entity Framework context instead of the store.
 */
using EAD_TERM_PROJECT_SECOND_EVALUATION.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace EAD_TERM_PROJECT_SECOND_EVALUATION.Controllers
{
    public class AdminController : Controller
    {
        // GET: Admin
        private IStore repo;
        public AdminController(IStore store)
        {
            repo = store;
        }
        public ActionResult Index()
        {
            return View();
        }
        public ActionResult AdminLogin()
        {
            
            return View();
        }
        public ActionResult DeleteProduct()
        {
            return View();
        }
        [HttpPost]
        public ActionResult DeleteProduct1(Product p)
        {
            if (Session["admin"] == null)
            {
                return Redirect("AdminLogin");
            }
            // The id comes from the ProductId form field, not from the bound Product. int.Parse
            // throws on a missing or non-numeric value, and First throws when no product has that
            // id.
            int id = int.Parse(Request["ProductId"]);
            using (Database1Entities2 d = new Database1Entities2())
            {
                Product p1 = d.Products.First(x => x.ProductId == id);
                d.Products.Remove(p1);
                d.SaveChanges();
                return View("FileUploading");
            }
        }
        [HttpPost]
        public ActionResult AdminLogin(Admin a)
        {
            if (repo.adminLogin(a))
            {
                Session["admin"] = a.UserName;
                return Redirect("/Admin/FileUploading");
            }
            return Redirect("AdminLogin");
        }
        public ActionResult AdminDashBoard()
        {
            return View();
        }
        public ActionResult FileUploading(Product p)
        {
            if (Session["admin"] == null)
            {
                return Redirect("AdminLogin");
            }
            for(int i = 0; i < Request.Files.Count; i++)
            {
                var file = Request.Files[i];
                string fileName = Path.GetFileName(file.FileName);
                // The extension is lowercased before the check, so photo.PNG passes as .png. On
                // any other extension the view returns at once, so nothing is stored, although
                // files earlier in the loop are already saved.
                if (!new[] { ".jpg", ".jpeg", ".png", ".gif" }.Contains(Path.GetExtension(fileName).ToLower()))
                {
                    return View();
                }

                file.SaveAs(Server.MapPath("~/image/" + fileName));
                // With several files, p.Image ends up naming the last one saved.
                p.Image = fileName;
            }
            // A GET only shows the form; the product is stored only on POST.
            if (Request.HttpMethod == "POST")
            {
                repo.upload(p);
            }

            return View();
        }
        public ActionResult se()
        {
            ViewBag.Admins = repo.admins();

            return View();
        }
    }
}
