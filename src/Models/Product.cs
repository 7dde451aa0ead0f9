/*
 * A stored product, keyed by ProductId, with a name, a type and an Image string.
 */
namespace EAD_TERM_PROJECT_SECOND_EVALUATION.Models
{
    public partial class Product
    {
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public string ProductType { get; set; }
        public string Image { get; set; }
    }
}
