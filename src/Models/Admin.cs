/*
 * A stored admin account with an identifier, user name and password.
 */
namespace EAD_TERM_PROJECT_SECOND_EVALUATION.Models
{
    public partial class Admin
    {
        public int Id { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}
