/*
 * Carries a single integer, Id, and no other category data.
 */
namespace Ixbenix.Models
{
    public class CategoryModel
    {
        public int Id { get; set; }
    }
}
