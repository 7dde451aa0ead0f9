/*
 * An Entity Framework context that uses the configured connection string named Database1Entities2
 * and exposes sets of admins, customers and products.
 */
namespace EAD_TERM_PROJECT_SECOND_EVALUATION.Models
{
    using System.Data.Entity;

    public partial class Database1Entities2 : DbContext
    {
        public Database1Entities2()
            : base("name=Database1Entities2")
        {
        }

        public virtual DbSet<Admin> Admins { get; set; }
        public virtual DbSet<Customer> Customers { get; set; }
        public virtual DbSet<Product> Products { get; set; }
    }
}
