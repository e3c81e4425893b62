/*
 * Carries the settings stored for one computer. These include printer names, serial and COM port
 * names, receipt and label printer choices, touch and grid sizes, a terminal id and many on/off
 * flags. Nothing in the class checks or links these values, and there is no constructor. A new
 * instance therefore starts with null strings, false flags and zero numbers until a caller fills
 * each property.
 */
using System;

namespace Ixbenix.Models
{
    public class ComputerModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string PrinterNameA4 { get; set; }
        public string PrinterNameSmall { get; set; }
        public bool AutoOpenCashDrowerForCash { get; set; }
        public bool AutoOpenCashDrowerForDankort { get; set; }
        public string SerialPortOfBlueTooth { get; set; }
        public string SerialPortOfWeifgt { get; set; }
        public string SerialPortOfLED { get; set; }
        public string WeightName { get; set; }
        public bool AutoWeight { get; set; }
        public string ReceiptSize { get; set; }
        public bool DefaultPrinter { get; set; }
        /// <summary>
        /// Type is a bool, so it can take only two values.
        /// </summary>
        public bool Type { get; set; }
        public bool Tax { get; set; }
        public string ReceiptFoder { get; set; }
        public bool ShowCustomerDisplay { get; set; }
        public bool Dankort { get; set; }
        public bool Omsatning { get; set; }
        public string PrinterKitchen { get; set; }
        public bool AutoPrintPos { get; set; }
        public bool AutoPrintKitchen { get; set; }
        /// <summary>
        /// TerminalId is a plain int and defaults to 0 when not set; nothing here checks it against
        /// a TerminalModel Id.
        /// </summary>
        public int TerminalId { get; set; }    
        /// <summary>
        /// These two sizes are unbounded ints, so 0 or negative values are accepted as they are.
        /// </summary>
        public int DataGridSize { get; set; }
        public bool IsTss { get; set; }
        public bool IsSAFT { get; set; }
        public bool IsGotTrialVersion { get; set; } 
        public string CashDrawerComPort { get; set; }
        public string YomaniReceiptPath { get; set; }
        public int TouchButtonSize { get; set; }
        public bool IsMobilePayIntegrated { get; set; }
        public string EvmeBexPosId { get; set; }
        public string LabelPrinter100mm { get; set; }
        public string LabelPrinter29mm { get; set; }
    }
}
