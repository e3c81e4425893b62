using Ixbenix.Helper;
using Ixbenix.Models.SAFT;
using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace Ixbenix.SAFT
{
    /// <summary>
    /// Signs the cash transactions for the Danish SAF-T cash-register rules. Each transaction's
    /// data is signed together with the signature of the transaction before it, so a changed or
    /// removed transaction breaks the chain. The key is the company certificate (a .pfx file with
    /// its password) in GlobalInfo.EvmeBexCertificatePath; RSA with SHA-256.
    /// </summary>
    public static class DigitalSignature
    {
        /// <summary>
        /// Signs with the company certificate. Without a readable certificate the transaction is
        /// returned unsigned and not valid.
        /// </summary>
        public static DigitalSignatureModel SignTransaction(EventCashtransactionModel model, string previousSignature)
        {
            X509Certificate2 certificate;
            try
            {
                certificate = new X509Certificate2(Path.Combine(GlobalInfo.EvmeBexCertificatePath, GlobalInfo.CompanyInfo.CertificateFileName ?? ""), GlobalInfo.CompanyInfo.CertificatePassword);
            }
            catch (Exception)
            {
                return new DigitalSignatureModel { ReceiptDataWithOutSignature = ReceiptData(model) };
            }
            using (certificate)
            {
                return SignTransaction(model, previousSignature, certificate);
            }
        }

        public static DigitalSignatureModel SignTransaction(EventCashtransactionModel model, string previousSignature, X509Certificate2 certificate)
        {
            var receiptData = ReceiptData(model);
            using var key = certificate.GetRSAPrivateKey();
            var signature = Convert.ToBase64String(key.SignData(SignedData(previousSignature, receiptData), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));
            return new DigitalSignatureModel
            {
                Signature = signature,
                KeyVersion = certificate.SerialNumber,
                CertificateData = Convert.ToBase64String(certificate.RawData),
                ReceiptDataWithOutSignature = receiptData,
                IsSignatureValid = Verify(previousSignature, receiptData, signature, certificate)
            };
        }

        /// <summary>
        /// Whether signature is the certificate's signature of receiptData chained to
        /// previousSignature.
        /// </summary>
        public static bool Verify(string previousSignature, string receiptData, string signature, X509Certificate2 certificate)
        {
            using var key = certificate.GetRSAPublicKey();
            return key.VerifyData(SignedData(previousSignature, receiptData), Convert.FromBase64String(signature), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        }

        /// <summary>
        /// The transaction's date, time, number, amount with and amount without VAT, as
        /// "2026-12-14;13:05:00;1042;125.00;100.00".
        /// </summary>
        public static string ReceiptData(EventCashtransactionModel model)
        {
            return string.Join(";",
                model.TransDateTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                model.TransDateTime.ToString("HH:mm:ss", CultureInfo.InvariantCulture),
                model.Nr,
                model.TransAmntIn.ToString("0.00", CultureInfo.InvariantCulture),
                model.TransAmntEx.ToString("0.00", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The first transaction is chained to "0".
        /// </summary>
        private static byte[] SignedData(string previousSignature, string receiptData)
        {
            return Encoding.UTF8.GetBytes((string.IsNullOrEmpty(previousSignature) ? "0" : previousSignature) + ";" + receiptData);
        }
    }
}
