namespace Ixbenix.Models
{
    /// <summary>
    /// An item button of the touch screen.
    /// </summary>
    public class ItemTouchModel
    {
    }
}
