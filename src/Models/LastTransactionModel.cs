/*
 * Data record with a string id and whether it is completed.
 */
namespace Ixbenix.Models
{
    public class LastTransactionModel
    {
        public string Id { get; set; }
        public bool IsCompleted { get; set; }
    }
}
