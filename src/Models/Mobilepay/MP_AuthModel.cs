using System;

namespace Ixbenix.Models.Mobilepay
{
    /// <summary>
    /// The MobilePay sign-in answer: the access token and for how many seconds it lasts.
    /// </summary>
    public class MP_AuthModel
    {
        public string access_token { get; set; }
        public string expires_in { get; set; }
        /// <summary>
        /// When the token runs out, worked out when it is received.
        /// </summary>
        public DateTime ExpiresAt { get; set; }
    }
}
