namespace Ixbenix.Models
{
    /// <summary>
    /// The signed-in user's rights on the cash-reconciliation tabs.
    /// </summary>
    public class UserListClass
    {
        public bool menu3_1 { get; set; }
        public bool menu3_2 { get; set; }
    }
}
