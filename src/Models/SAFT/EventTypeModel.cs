namespace Ixbenix.Models.SAFT
{
    /// <summary>
    /// A SAF-T event type; PredefinedBasicID is its code, such as 11001 for a sale and 11006 for a return.
    /// </summary>
    public class EventTypeModel
    {
        public int Id { get; set; }
        public string BasicType { get; set; }
        public int PredefinedBasicID { get; set; }
        public string DanishDescription { get; set; }
        public string EnglishDescription { get; set; }
    }
}
