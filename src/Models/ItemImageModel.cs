namespace Ixbenix.Models
{
    /// <summary>
    /// A picture of an item, as stored with it.
    /// </summary>
    public class ItemImageModel
    {
        public string ImageName { get; set; }
        public byte[] Image { get; set; }
    }
}
