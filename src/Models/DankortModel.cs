/*
 * Data record of settings for one Pc_Id: type, currency, password, auth code and token, gratuity,
 * a Fee flag beside a decimal FeeAmount, Refnr, Param1, a KeyEntry flag and Administration.
 */
namespace Ixbenix.Models
{
    public class DankortModel
    {
        public int Id { get; set; }
        public int Pc_Id { get; set; }
        public string Type { get; set; }
        public string Currency { get; set; }
        public string Password { get; set; }
        public string AuthCode { get; set; }
        public string Token { get; set; }
        public string Gratuity { get; set; }
        public bool Fee { get; set; }
        public string Refnr { get; set; }
        public string Param1 { get; set; }
        public bool KeyEntry { get; set; }
        public string Administration { get; set; }
        public decimal FeeAmount { get; set; }
    }
}
