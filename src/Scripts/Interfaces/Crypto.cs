using System;
using System.Security.Cryptography;
using System.Text;

namespace Assets.Scripts.Interfaces
{
    /// <summary>
    /// Encrypts and decrypts the payloads that Helper.SendAction and Helper.GetData send with
    /// encrypted = true. The game server uses the same scheme and the same key:
    /// key text: the environment variable CRYPTO_KEY, or DevelopmentKey when it is unset or empty;
    /// key: SHA-256 of the key text's UTF-8 bytes (32 bytes, AES-256);
    /// mode: AES-CBC with PKCS7 padding; a fresh random 16-byte IV for every message;
    /// text: the plain text's UTF-8 bytes are encrypted, and the result is
    /// base64(IV followed by the cipher bytes), standard alphabet with padding.
    /// Decrypt takes the first 16 bytes of the decoded base64 as the IV and the rest as cipher bytes.
    /// </summary>
    public class Crypto
    {
        public const string KeySetting = "CRYPTO_KEY";
        public const string DevelopmentKey = "local-development-key";

        private static Crypto _instance;
        public static Crypto Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new Crypto();
                return _instance;
            }
        }

        private readonly byte[] _key;

        private Crypto()
        {
            var keyText = Environment.GetEnvironmentVariable(KeySetting);
            if (string.IsNullOrEmpty(keyText))
                keyText = DevelopmentKey;
            _key = SHA256.HashData(Encoding.UTF8.GetBytes(keyText));
        }

        public string Encrypt(string text)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = _key;
                aes.GenerateIV();
                var cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(text), aes.IV, PaddingMode.PKCS7);
                var result = new byte[aes.IV.Length + cipher.Length];
                aes.IV.CopyTo(result, 0);
                cipher.CopyTo(result, aes.IV.Length);
                return Convert.ToBase64String(result);
            }
        }

        public string Decrypt(string text)
        {
            var data = Convert.FromBase64String(text);
            using (var aes = Aes.Create())
            {
                aes.Key = _key;
                var iv = new byte[16];
                Array.Copy(data, iv, iv.Length);
                var cipher = new byte[data.Length - iv.Length];
                Array.Copy(data, iv.Length, cipher, 0, cipher.Length);
                return Encoding.UTF8.GetString(aes.DecryptCbc(cipher, iv, PaddingMode.PKCS7));
            }
        }
    }
}
