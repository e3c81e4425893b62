namespace Ixbenix.Models
{
    /// <summary>
    /// The signed-in user's rights on the cash-reconciliation tabs.
    /// </summary>
    public class UserListClass
    {
        public bool DailyReportTab1 { get; set; }
        public bool DailyReportTab2 { get; set; }
    }
}
