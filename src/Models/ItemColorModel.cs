/*
 * Data record linking an item id to a color id.
 */
namespace Ixbenix.Models
{
    public class ItemColorModel
    {
        public int Id { get; set; }
        public int ItemId { get; set; }
        public int ColorId { get; set; }
    }
}
