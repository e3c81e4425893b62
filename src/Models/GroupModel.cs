namespace Ixbenix.Models
{
    /// <summary>
    /// An item group; WordPressId is its category id in the web shop.
    /// </summary>
    public class GroupModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public byte[] Image { get; set; }
        public int WordPressId { get; set; }
    }
}
