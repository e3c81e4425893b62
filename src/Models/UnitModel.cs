namespace Ixbenix.Models
{
    /// <summary>
    /// Unit 2 is the gram unit of weighed items.
    /// </summary>
    public class UnitModel
    {
        public int Id { get; set; }
        public string DanishName { get; set; }
    }
}
