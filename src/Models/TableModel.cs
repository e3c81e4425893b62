namespace Ixbenix.Models
{
    /// <summary>
    /// A restaurant table of the sale screen.
    /// </summary>
    public class TableModel
    {
        public int Id { get; set; }
        public string TableName { get; set; }
    }
}
