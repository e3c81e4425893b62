namespace Ixbenix.Models.Mobilepay.Response
{
    /// <summary>
    /// A created payment: the page where the customer approves it.
    /// </summary>
    public class MP_PaymentResponseModel
    {
        public string redirectUrl { get; set; }
        public string reference { get; set; }
    }

    /// <summary>
    /// A payment's state, one of SupportedMobilePayPaymentStates.
    /// </summary>
    public class MP_PaymentStatusModel
    {
        public string state { get; set; }
    }
}
