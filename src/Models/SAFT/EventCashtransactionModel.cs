/*
 * One signed cash transaction: its number, transaction and employee ids, amounts with and without
 * VAT, time, type, signature, key version, certificate, digital payment type, the signed receipt
 * data and whether the signature verifies.
 */
using System;

namespace Ixbenix.Models.SAFT
{
    /// <summary>
    /// A signed SAF-T cash transaction: a sale or a return.
    /// </summary>
    public class EventCashtransactionModel
    {
        public int Nr { get; set; }
        public int TransID { get; set; }
        public int EmpID { get; set; }
        public decimal TransAmntIn { get; set; }
        public decimal TransAmntEx { get; set; }
        public DateTime TransDateTime { get; set; }
        public int TransTypeId { get; set; }
        public char AmntTp { get; set; }
        public string Signature { get; set; }
        public string KeyVersion { get; set; }
        public string CertificateData { get; set; }
        public int DegitalPaymentTypeId { get; set; }
        public string ReceiptData { get; set; }
        public bool IsSignatureValid { get; set; }
    }
}
