/*
 * Serves the customer side. The category pages fill ViewBag.Products from the injected IStore.
 * Search is offered three ways: Search2 queries the Entity Framework context directly by product
 * name, while Search and Search3 pass the "search" request value to the store and return JSON or a
 * view. UpdateCustomerProfile1 edits the customer who is logged in under Session["user"] and then
 * refreshes that session value.
 */
using EAD_TERM_PROJECT_SECOND_EVALUATION.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace EAD_TERM_PROJECT_SECOND_EVALUATION.Controllers
{
    public class CustomerController : Controller
    {
        // GET: Customer
        private IStore repo;
        public CustomerController(IStore store)
        {
            repo = store;
        }
        public ActionResult Index()
        {
            return View();
        }
        public ActionResult Main()
        {
            return View();
        }
        public ActionResult Contact()
        {
            return View();
        }
        public ActionResult Search1()
        {
            return View();
        }
        [HttpPost]
        public ActionResult Search2(Product p)
        {
            using (Database1Entities2 dbModel = new Database1Entities2())
            {
                // Lazy loading is turned off so the products passed to the view don't try to load
                // related data after the context is disposed at the end of the using block.
                dbModel.Configuration.LazyLoadingEnabled = false;
                List<Product> products = new List<Product>();
                // Contains matches substrings. The query runs when the loop enumerates it, which
                // is still inside the using block.
                var v = dbModel.Products.Where(x => x.ProductName.Contains(p.ProductName));
               foreach (Product a in v)
                {
                    products.Add(a);
                }

                return View(products);
            }
            
        }

        [HttpGet]
        public JsonResult Search()
        {
            string _search = Request["search"];

            List<Product> p = repo.search(_search);
            // AllowGet is required for a JsonResult to answer a GET request.
            return Json(p, JsonRequestBehavior.AllowGet);
        }
        public ActionResult Search3()
        {
            string _search = Request["search"];

            List<Product> p = repo.search(_search);
            return View(p);
        }
        public ActionResult Contact1()
        {
            return View();
        }
        public ActionResult UpdateCustomerProfile()
        {
            return View();
        }
        public ActionResult UpdateCustomerProfile1(int id)
        {
            string user = (string)Session["user"];
            using (Database1Entities2 d = new Database1Entities2())
            {
                // The row must match both the id argument and the session user name, so First
                // throws when the id belongs to another customer.
                Customer c = d.Customers.First(x => x.Id == id && x.UserName.Equals(user));
                c.UserName = Request["UserName"];
                c.Password = Request["Password"];
                c.Name = Request["Name"];
                c.Cnic = Request["Cnic"];
                c.Country = Request["Country"];
                c.CellNo = Request["CellNo"];
                d.SaveChanges();
                // The session is updated because the user name may have just changed; otherwise
                // later lookups by Session["user"] would not find this row.
                Session["user"] = c.UserName;
                return View("Main");
            }
        }
        public ActionResult ProductsPage()
        {
            
            // The other actions below do the same, each with one category's list from the store.
            ViewBag.Products = repo.allProducts();
            return View();
        }
        public ActionResult Lights()
        {
            ViewBag.Products = repo.Light();
            return View();
        }
        public ActionResult Fans()
        {
            ViewBag.Products = repo.Fan();
            return View();
        }
        public ActionResult Lamps()
        {
            ViewBag.Products = repo.Lamp();
            return View();
        }
        public ActionResult Irons()
        {
            ViewBag.Products = repo.Iron();
            return View();
        }
    }
}
