/*
 * Checks transaction signing with a throwaway certificate made by openssl. Two transactions are
 * signed in a chain, each over the previous signature. Verification is then tried with the right
 * previous signature, with an empty one, and with altered receipt data.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using Ixbenix.Models.SAFT;
using Ixbenix.SAFT;
using Xunit;

namespace Ixbenix.Tests
{
    public class DigitalSignatureTests
    {
        /// <summary>
        /// A self-signed company certificate, made with openssl like one a shop would get.
        /// </summary>
        private static X509Certificate2 MakeCertificate()
        {
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            // Creates an unencrypted 2048-bit RSA key and a self-signed certificate, then a
            // PKCS#12 bundle that uses the older 3DES and SHA-1 protections instead of openssl's
            // defaults.
            Run(folder, "req -x509 -newkey rsa:2048 -nodes -keyout key.pem -out cert.pem -days 2 -subj /CN=Ixbenix");
            Run(folder, "pkcs12 -export -inkey key.pem -in cert.pem -out company.pfx -passout pass:secret -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1");
            return new X509Certificate2(File.ReadAllBytes(Path.Combine(folder, "company.pfx")), "secret");
        }

        private static void Run(string folder, string arguments)
        {
            // Needs openssl on the PATH. Standard error is read to the end before waiting so a
            // full pipe cannot stall the process, and a nonzero exit fails the test.
            using var process = Process.Start(new ProcessStartInfo("openssl", arguments) { WorkingDirectory = folder, UseShellExecute = false, RedirectStandardError = true });
            process.StandardError.ReadToEnd();
            process.WaitForExit();
            Assert.Equal(0, process.ExitCode);
        }

        [Fact]
        public void EachTransactionIsSignedOverThePreviousSignatureAndAChangeNoLongerVerifies()
        {
            using var certificate = MakeCertificate();
            var sale = new EventCashtransactionModel { Nr = 1041, TransDateTime = new DateTime(2026, 12, 14, 13, 5, 0), TransAmntIn = 125m, TransAmntEx = 100m };
            var next = new EventCashtransactionModel { Nr = 1042, TransDateTime = new DateTime(2026, 12, 14, 13, 7, 30), TransAmntIn = -50m, TransAmntEx = -40m };

            var first = DigitalSignature.SignTransaction(sale, "", certificate);
            // The second transaction is signed over the first one's signature; the first was
            // signed over an empty one.
            var second = DigitalSignature.SignTransaction(next, first.Signature, certificate);

            Assert.True(first.IsSignatureValid);
            Assert.True(second.IsSignatureValid);
            // The receipt data is the date, time, number and both amounts with two decimals and a
            // dot, joined by semicolons, without the signature.
            Assert.Equal("2026-12-14;13:07:30;1042;-50.00;-40.00", second.ReceiptDataWithOutSignature);
            Assert.Equal(certificate.SerialNumber, second.KeyVersion);
            Assert.Equal(Convert.ToBase64String(certificate.RawData), second.CertificateData);
            Assert.True(DigitalSignature.Verify(first.Signature, second.ReceiptDataWithOutSignature, second.Signature, certificate));
            // With an empty previous signature the same data no longer verifies, so each signature
            // is bound to the one before it.
            Assert.False(DigitalSignature.Verify("", second.ReceiptDataWithOutSignature, second.Signature, certificate));

            // Changing the amount after signing and rebuilding the receipt data breaks
            // verification.
            next.TransAmntIn = -5m;
            Assert.False(DigitalSignature.Verify(first.Signature, DigitalSignature.ReceiptData(next), second.Signature, certificate));
        }
    }
}
