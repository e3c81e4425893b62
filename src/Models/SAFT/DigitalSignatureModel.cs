namespace Ixbenix.Models.SAFT
{
    /// <summary>
    /// The signature of a cash transaction: the signature itself, the certificate's serial number
    /// as key version, the certificate, the signed data without the previous signature, and
    /// whether the signature verifies.
    /// </summary>
    public class DigitalSignatureModel
    {
        public string Signature { get; set; }
        public string KeyVersion { get; set; }
        public string CertificateData { get; set; }
        public string ReceiptDataWithOutSignature { get; set; }
        public bool IsSignatureValid { get; set; }
    }
}
