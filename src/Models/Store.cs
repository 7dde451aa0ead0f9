/*
 * Implements IStore on top of an Entity Framework context. Each method opens its own
 * Database1Entities2, then runs one or two queries or an insert, and disposes the context before
 * it returns. The two login checks return true only when a single row matches both the user name
 * and the password given. The product lookups filter on a substring of ProductType or ProductName
 * and copy the matching rows into a new List. The class holds no fields, so no state carries
 * between calls and they may come in any order.
 */
using EAD_TERM_PROJECT_SECOND_EVALUATION.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace EAD_TERM_PROJECT_SECOND_EVALUATION.Models
{

    public class Store:IStore
    {
        //CUSTOMER STORE INTEGRATION//
        public bool customerLogin(Customer c)
        {

            // A new context per call means nothing is cached between calls, and the using block
            // disposes it on every return path.
            using (Database1Entities2 db = new Database1Entities2())

            {
                // The first query only checks whether any customer has this user name. When none
                // does, the method returns false without running the password query.
                bool customerName = db.Customers.Any(x => x.UserName.Equals(c.UserName));//will give true false//
               
                if (customerName == true)
                {
                    // Both the name and the password must match on the same row, so a known name
                    // paired with another user's password still gives false.
                    bool customerPass = db.Customers.Any(x => x.UserName.Equals(c.UserName) && x.Password.Equals(c.Password));
                    
                    if(customerPass==true)
                    {
                        return true;
                    }
                    return false;
                    
                }
                else
                {
                    return false;
                }



            }


        }
        //ADMIN STORE INTEGRATION

        public bool adminLogin(Admin a)
        {
            // This follows the same two-step check as customerLogin, but against the Admins table.
            using(Database1Entities2 db = new Database1Entities2())
            {
                bool adminName = db.Admins.Any(x => x.UserName.Equals(a.UserName));//will give true false//
                if(adminName==true)
                {
                    bool adminPass = db.Admins.Any(x => x.UserName.Equals(a.UserName) && x.Password.Equals(a.Password));

                    if (adminPass == true)
                    {
                        return true;
                    }
                    return false;
                }
                else
                {
                    return false;
                }

            }
        }
        public List<Product> allProducts()
        {
           using( Database1Entities2 db = new Database1Entities2())
            {
                // The always-true predicate keeps every product row. The foreach below runs the
                // query and copies each row while the context is still open, because enumerating
                // after disposal would fail.
                var record = db.Products.Where(c => true);
                List<Product> l = new List<Product>();

                foreach (var item in record)
                {
                    l.Add(item);

                }
                return l;
            }
        }

        public List<Product> Fan()
        {
            using (Database1Entities2 db = new Database1Entities2())
            {
                // ProductType is matched as a substring, so a type such as "ceiling fan" is
                // included.
                var record = db.Products.Where(c => c.ProductType.Contains("fan"));
                List<Product> l = new List<Product>();

                foreach (var item in record)
                {
                    l.Add(item);

                }
                return l;
            }
        }
        public void upload(Product p)
        {
            using (Database1Entities2 db = new Database1Entities2())
            {
               
                // Add only marks the product for insertion and SaveChanges writes it, so if
                // SaveChanges throws, the product is not stored.
                db.Products.Add(p);
                db.SaveChanges();
            }
        }

        public List<Product> Light()
        {
            using (Database1Entities2 db = new Database1Entities2())
            {
                // This uses the same pattern as Fan, with the substring "light".
                var record = db.Products.Where(c => c.ProductType.Contains("light"));
                List<Product> l = new List<Product>();

                foreach (var item in record)
                {
                    l.Add(item);

                }
                return l;
            }
        }
        public List<Product> Lamp()
        {
            using (Database1Entities2 db = new Database1Entities2())
            {
                // This uses the same pattern as Fan, with the substring "lamp".
                var record = db.Products.Where(c => c.ProductType.Contains("lamp"));
                List<Product> l = new List<Product>();

                foreach (var item in record)
                {
                    l.Add(item);

                }
                return l;
            }
        }
        public List<Product> Iron()
        {
            using (Database1Entities2 db = new Database1Entities2())
            {
                // This uses the same pattern as Fan, with the substring "iron".
                var record = db.Products.Where(c => c.ProductType.Contains("iron"));
                List<Product> l = new List<Product>();

                foreach (var item in record)
                {
                    l.Add(item);

                }
                return l;
            }
        }

        public List<Admin> admins()
        {
            using (Database1Entities2 db = new Database1Entities2())
            {
                // Only admins whose UserName contains the letter "a" are put in the returned list.
                var record = db.Admins.Where(c => c.UserName.Contains("a"));
                List<Admin> l = new List<Admin>();

                foreach (var item in record)
                {
                    l.Add(item);

                }
                return l;
            }
        }

        public List<Product> search(string name)
        {
            using (Database1Entities2 db = new Database1Entities2())
            {
                // The search text is matched as a substring of ProductName, so "lamp" finds "desk
                // lamp".
                var record = db.Products.Where(i => i.ProductName.Contains(name));
                List<Product> l = new List<Product>();

                foreach (var item in record)
                {
                    l.Add(item);
                }
                return l;
            }

        }

    }

}
