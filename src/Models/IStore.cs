/*
 * Declares the operations the store exposes: checking customer and admin logins, listing or
 * searching products, adding a product, and listing admin accounts.
 */
using EAD_TERM_PROJECT_SECOND_EVALUATION.Models;
using System;
using System.Collections.Generic;
using System.Web;




namespace EAD_TERM_PROJECT_SECOND_EVALUATION.Models
{
    public interface IStore
    {
        bool customerLogin(Customer c);
        bool adminLogin(Admin a);
        List<Product> allProducts();
        List<Product> Light();
        void upload(Product p);
        List<Product> Fan();
        List<Product> Lamp();
        List<Product> Iron();
        List<Admin> admins();
        List<Product> search(string name);
    }
}
