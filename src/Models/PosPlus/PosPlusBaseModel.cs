/*
 * PosPlus connection settings, all kept as text: register name, base URL, corporate id, user and
 * password, token, application package and control-unit serial.
 */
namespace Ixbenix.Models.PosPlus
{
    public class PosPlusBaseModel
    {
        public string CashRegisterName { get; set; }
        public string BaseUrl { get; set; }
        public string CorporateId { get; set; }
        public string User { get; set; }
        public string Password { get; set; }
        public string AuthToken { get; set; }
        public string ApplicationPackage { get; set; }
        public string ControlUnitSerial { get; set; }
    }
}
