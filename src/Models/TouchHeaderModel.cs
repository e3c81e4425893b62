namespace Ixbenix.Models
{
    /// <summary>
    /// A page of the sale screen's touch menu; Show is whether it is shown.
    /// </summary>
    public class TouchHeaderModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public byte[] Image { get; set; }
        public bool Show { get; set; }
        public int Queue { get; set; }
    }
}
