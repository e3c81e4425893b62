/*
 * Connection values for a VexelPay terminal, all kept as text.
 */
namespace Ixbenix.Models.VexelPay
{
    public class VexelPayModel
    {
        public string BaseUrl { get; set; }
        public string Tid { get; set; }
        public string AuthToken { get; set; }
        public string IpAddress { get; set; }
        public string Mac { get; set; }
    }
}
