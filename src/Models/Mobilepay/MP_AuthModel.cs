namespace Ixbenix.Models.Mobilepay
{
    /// <summary>
    /// The MobilePay sign-in answer.
    /// </summary>
    public class MP_AuthModel
    {
    }
}
