/*
 * A stored customer account: identifier and login credentials, plus Name, Cnic, Country and
 * CellNo, all as strings.
 */
namespace EAD_TERM_PROJECT_SECOND_EVALUATION.Models
{
    public partial class Customer
    {
        public int Id { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Name { get; set; }
        public string Cnic { get; set; }
        public string Country { get; set; }
        public string CellNo { get; set; }
    }
}
