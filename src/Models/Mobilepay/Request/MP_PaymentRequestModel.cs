/*
 * Builds the JSON body of a MobilePay payment request for Newtonsoft.Json. The one-argument
 * constructor leaves every member but the amount null, and the NullValueHandling.Ignore attributes
 * then leave those members out of the JSON, so only the amount is sent. Amount, PaymentMethod and
 * QrConfig become nested objects. Property names are lower case, so they are written as the JSON
 * field names with no renaming.
 */
using Newtonsoft.Json;

namespace Ixbenix.Models.Mobilepay.Request
{
    /// <summary>
    /// A MobilePay payment to create, or, with the amount alone, the amount to capture.
    /// </summary>
    public class MP_PaymentRequestModel
    {
        /// <summary>
        /// Serialized, this form gives only the amount object, because the other properties stay
        /// null and are ignored.
        /// </summary>
        public MP_PaymentRequestModel(Amount amount)
        {
            this.amount = amount;
        }

        public MP_PaymentRequestModel(Amount amount, PaymentMethod paymentMethod, string reference, string returnUrl, string userFlow, QrConfig qrFormat)
        {
            this.amount = amount;
            this.paymentMethod = paymentMethod;
            this.reference = reference;
            this.returnUrl = returnUrl;
            this.userFlow = userFlow;
            this.qrFormat = qrFormat;
        }

        /// <summary>
        /// This is the only property with no ignore attribute, so it is always written, even as
        /// null.
        /// </summary>
        public Amount amount { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public PaymentMethod paymentMethod { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public string reference { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public string returnUrl { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public string userFlow { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public QrConfig qrFormat { get; set; }
    }

    /// <summary>
    /// An amount in minor units, such as 12550 for 125,50 kr.
    /// </summary>
    public class Amount
    {
        /// <summary>
        /// Nothing is converted here: the caller passes the value already in minor units.
        /// </summary>
        public Amount(string currency, int value)
        {
            this.currency = currency;
            this.value = value;
        }

        public string currency { get; set; }
        public int value { get; set; }
    }

    public class PaymentMethod
    {
        public PaymentMethod(string type)
        {
            this.type = type;
        }

        public string type { get; set; }
    }

    /// <summary>
    /// How the QR code of a QR payment is returned.
    /// </summary>
    public class QrConfig
    {
        /// <summary>
        /// Format and size are sent as given; nothing here checks them.
        /// </summary>
        public QrConfig(string format, int size)
        {
            this.format = format;
            this.size = size;
        }

        public string format { get; set; }
        public int size { get; set; }
    }
}
