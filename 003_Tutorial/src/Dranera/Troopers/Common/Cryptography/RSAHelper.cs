using System;
using System.Security.Cryptography;
using System.Text;

namespace Dranera.Troopers.Common.Cryptography
{
    /// <summary>
    /// Signs, verifies and encrypts text with an RSA key given in its XML form (signatures are
    /// PKCS #1 over SHA-256, encryption is OAEP over SHA-1; results are Base64). A key that can't be
    /// read is reported in the log: signing then gives an empty signature (the request goes
    /// unsigned), verifying fails and encrypting throws.
    /// </summary>
    public sealed class RSAHelper
    {
        private const string SECURITY_TAG = "SECURITY";

        private readonly RSA rsa;

        public RSAHelper(string xmlKey)
        {
            try
            {
                var key = RSA.Create();
                key.FromXmlString(xmlKey);
                rsa = key;
            }
            catch (Exception e)
            {
                if (e is CryptographicException || e is FormatException || e is ArgumentException || e is PlatformNotSupportedException)
                {
                    Logger.LogError(string.Format("The RSA key can't be read ({0}): requests are sent unsigned.", e.Message), SECURITY_TAG);
                    return;
                }

                throw;
            }
        }

        /// <summary>
        /// The Base64 signature of the text; empty when there is no key.
        /// </summary>
        public string Sign(string data)
        {
            AssertUtils.NotNull(data, "data");

            if (rsa == null)
            {
                return string.Empty;
            }

            var signature = rsa.SignData(Encoding.UTF8.GetBytes(data), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            return Convert.ToBase64String(signature);
        }

        /// <summary>
        /// Whether the Base64 signature is the key's signature of the text; false when there is no
        /// key or the signature is no Base64.
        /// </summary>
        public bool Verify(string data, string signature)
        {
            AssertUtils.NotNull(data, "data");

            if (rsa == null || string.IsNullOrEmpty(signature))
            {
                return false;
            }

            byte[] signatureBytes;
            try
            {
                signatureBytes = Convert.FromBase64String(signature);
            }
            catch (FormatException)
            {
                return false;
            }

            return rsa.VerifyData(Encoding.UTF8.GetBytes(data), signatureBytes, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        }

        /// <summary>
        /// The text encrypted with the key, in Base64.
        /// </summary>
        public string Encrypt(string data)
        {
            AssertUtils.NotNull(data, "data");

            if (rsa == null)
            {
                throw new InvalidOperationException("There is no RSA key to encrypt with.");
            }

            var encrypted = rsa.Encrypt(Encoding.UTF8.GetBytes(data), RSAEncryptionPadding.OaepSHA1);
            return Convert.ToBase64String(encrypted);
        }
    }
}
