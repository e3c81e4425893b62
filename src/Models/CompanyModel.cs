/*
 * This is a plain data holder in which every member is an auto-property with a public getter and
 * setter and no validation. Each value is whatever the loading code assigned. The members mix
 * company identity and address, mail and portal credentials, backup and receipt folders, serial
 * ports and printer names, till switches and payment-terminal options.
 */
using System.IO;

namespace Ixbenix.Models
{
    /// <summary>
    /// The company the till sells for, with this computer's settings copied in at start-up.
    /// </summary>
    public class CompanyModel
    {
        /// <summary>
        /// Id is 0 until assigned, like every int here; bools start as false and strings, arrays
        /// and streams as null.
        /// </summary>
        public int Id { get; set; }
        public string Navn { get; set; }
        public string Adresse { get; set; }
        public string City { get; set; }
        public string Postnr { get; set; }
        public string PhoneNumber { get; set; }
        public string Email { get; set; }
        public string Hjemmeside { get; set; }
        public string CVR { get; set; }
        public string Pnr { get; set; }
        public string Ean { get; set; }
        public string Banknavn { get; set; }
        public string Kontonr { get; set; }
        /// <summary>
        /// ByteImage holds raw bytes and Image a MemoryStream; nothing in this class links the two,
        /// so assigning one leaves the other as it was.
        /// </summary>
        public byte[] ByteImage { get; set; }
        public string WeightUnit { get; set; }
        public string VarenrStegkodeModelnr { get; set; }
        public bool KasseAfstemningMedKredit { get; set; }
        public bool KasseAfstemningMedBetalGlaeld { get; set; }
        public int CountryId { get; set; }
        /// <summary>
        /// No range is enforced on DecimalPlace; a negative or large value is kept as given.
        /// </summary>
        public int DecimalPlace { get; set; }
        public string EmailPassword { get; set; }
        public string BackUpFolder { get; set; }
        /// <summary>
        /// EmailPort stays 0 unless set, because the class supplies no default port.
        /// </summary>
        public int EmailPort { get; set; }
        public string SmtpClient { get; set; }
        public string EmailBody { get; set; }
        public string FlatPayPortalUserName { get; set; }
        public string FlatPayPortalPassword { get; set; }
        public string Number { get; set; }
        public string Building { get; set; }
        public string AdditionalAddressDetails { get; set; }
        public string Region { get; set; }
        public string CertificatePassword { get; set; }
        public string CertificateFileName { get; set; }
        public string AccountantEmail { get; set; }
        public string PurchaseFolder { get; set; }
        /// <summary>
        /// BackupTimerInMinutes is a plain int; zero or negative values are not rejected here.
        /// </summary>
        public int BackupTimerInMinutes { get; set; }
        public bool Tax { get; set; }
        /// <summary>
        /// CombinationAdresse is stored on its own and is not built from Adresse, Number, Building
        /// or Region by this class.
        /// </summary>
        public string CombinationAdresse { get; set; }
        public string Regnr { get; set; }
        public MemoryStream Image { get; set; }
        public bool IsRounding { get; set; }
        public string CountryCurrency { get; set; }
        public string EvmeBexPosId { get; set; }
        public string PrintKitchen { get; set; }
        public string PrinterNameA4 { get; set; }
        public string PrinterNameSmall { get; set; }
        public string ReceiptFoder { get; set; }
        public string SerialPortOfBlueTooth { get; set; }
        public int TerminalId { get; set; }
        public bool AutoOpenCashDrowerForCash { get; set; }
        public bool AutoOpenCashDrowerForDankort { get; set; }
        public bool AutoWeight { get; set; }
        public bool AutoPrintPos { get; set; }
        public bool AutoPrintKitchen { get; set; }
        public bool ShowCustomerDisplay { get; set; }
        public bool Type { get; set; }
        public bool Omsatning { get; set; }
        public bool IsDankortIntegrated { get; set; }
        public bool IsMobilePayIntegrated { get; set; }
        public bool IsGotTrialVersion { get; set; }
        public bool IsSAFT { get; set; }
        public string SerialPortOfWeifgt { get; set; }
        public string SerialPortOfLED { get; set; }
        public string WeightName { get; set; }
        public string ReceiptSize { get; set; }
        public string CashDrawerComPort { get; set; }
        public string YomaniReceiptPath { get; set; }
        /// <summary>
        /// TouchButtonSize is an int with no unit or bounds stated in this class.
        /// </summary>
        public int TouchButtonSize { get; set; }
        public string LabelPrinter100mm { get; set; }
        public string LabelPrinter29mm { get; set; }
        public string DanAdministration { get; set; }
        public string DanAuthCode { get; set; }
        public string DanCurrency { get; set; }
        /// <summary>
        /// DanFee and DanFeeAmount are independent; the amount keeps its value whatever DanFee is
        /// set to.
        /// </summary>
        public bool DanFee { get; set; }
        public decimal DanFeeAmount { get; set; }
        public string DanGratuity { get; set; }
        public bool DanKeyEntry { get; set; }
        public string DanParam1 { get; set; }
        public string DanPassword { get; set; }
        public string DanRefnr { get; set; }
        public string DanToken { get; set; }
        public string DanType { get; set; }
    }
}
