/*
 * Data record of string identifiers for a PC: motherboard id, serial number, combination id and
 * folder date.
 */
namespace Ixbenix.Models
{
    public class HardwareModel
    {
        public string PcMotherboardId { get; set; }
        public string PcSerialNumber { get; set; }
        public string CombinationId { get; set; }
        public string PcFolderDate { get; set; }
    }
}
