/*
 * Data record tying a computer and application to an activation type, with motherboard id, serial
 * number, application key, and a date kept as a string.
 */
namespace Ixbenix.Models
{
    public class DalModel
    {
        public int Id { get; set; }
        public int ComputerId { get; set; }
        public int ApplicationId { get; set; }
        public int ActivationTypeId { get; set; }
        public string MotherboardId { get; set; }
        public string SerialNumber { get; set; }
        public string Date { get; set; }
        public string ApplicationIdName { get; set; }
        public string ApplicationKey { get; set; }
    }
}
