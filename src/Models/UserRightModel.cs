namespace Ixbenix.Models
{
    /// <summary>
    /// One user's rights on one menu: Tab1 to Tab4 are the tabs the user may open.
    /// </summary>
    public class UserRightModel
    {
        public int UserId { get; set; }
        public string MenuName { get; set; }
        public string DisplayName { get; set; }
        public string Icon { get; set; }
        public bool IsEnableTab1 { get; set; }
        public bool IsEnableTab2 { get; set; }
        public bool IsEnableTab3 { get; set; }
        public bool IsEnableTab4 { get; set; }
        public bool Tab1 { get; set; }
        public bool Tab2 { get; set; }
        public bool Tab3 { get; set; }
        public bool Tab4 { get; set; }
    }
}
