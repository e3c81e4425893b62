namespace Ixbenix.Models
{
    /// <summary>
    /// The licence key of this installation.
    /// </summary>
    public class ApplicationKeyModel
    {
    }
}
