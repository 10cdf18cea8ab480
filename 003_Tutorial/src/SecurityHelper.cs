/*
 * Routes signing, signature verification and encryption of strings through one shared RSAHelper.
 * That helper is built once from the embedded key string when the class is first used, and each
 * method simply delegates to it.
 */
using System.Security.Cryptography;
using UnityEngine;

using Dranera.Troopers.Common.Cryptography;

public static class SecurityHelper {
    private const string RSA_KEY = "<RSAKeyValue>YOUR_RSA_KEY_HERE</RSAKeyValue>";

    private static readonly RSAHelper RsaHelper = new RSAHelper(RSA_KEY);

    public static string SignData(string data) {
        return RsaHelper.Sign(data);
    }

    public static bool VerifyData(string data, string signature) {
        return RsaHelper.Verify(data, signature);
    }

    public static string EncryptData(string data) {
        return RsaHelper.Encrypt(data);
    }
}
