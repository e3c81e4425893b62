namespace Ixbenix.Models
{
    /// <summary>
    /// A bundle item's link to one of its child items.
    /// </summary>
    public class ItemParentChildModel
    {
    }
}
