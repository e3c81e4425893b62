/*
 * Plain data record pairing an integer id with a name.
 */
namespace Ixbenix.Models
{
    public class AllergyProductModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
