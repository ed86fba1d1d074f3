/*
 * Encrypts and decrypts strings with AES, passing ciphertext around as Base64, and also produces a
 * salted SHA-1 hash. Each string-key overload converts its key and the class vector to ASCII
 * bytes, then hands off to the byte-array overload that does the cipher work. Decryption reverses
 * the encryption path, so both sides must use the same key and vector. Errors are logged and
 * returned as an empty string instead of being thrown.
 */
using System;
using System.Security.Cryptography;
using System.IO;
using System.Text;

using Zenvedex.ReleaseManager.Logging;

namespace Zenvedex.ReleaseManager.Cryptography
{
    public class EncryptDecryptManager
    {
        /// <summary>
        /// Serves both as the default AES key and as the suffix appended to input before hashing.
        /// </summary>
        private const string KeyGlobal = "PLACEHOLDER_CRYPTO_KEY_32_CHARS!";
        private const string VectorGlobal = "PLACEHOLDER_IV16";

        public static string GenerateHashString(string inputText)
        {
            // The constant is appended before hashing, so a hash only matches hashes made with the
            // same constant.
            Byte[] bytesOfValue = Encoding.UTF8.GetBytes(inputText + KeyGlobal);
            System.Security.Cryptography.SHA1Managed hashObject = new System.Security.Cryptography.SHA1Managed();
            byte[] hashedValue = hashObject.ComputeHash(bytesOfValue);
            return Convert.ToBase64String(hashedValue);
        }

        public static string EncryptData(string inputText, string key)
        {
            return EncryptData(inputText, Encoding.ASCII.GetBytes(key), Encoding.ASCII.GetBytes(VectorGlobal));
        }

        public static string EncryptData(string inputText)
        {
            return EncryptData(inputText, Encoding.ASCII.GetBytes(KeyGlobal), Encoding.ASCII.GetBytes(VectorGlobal));
        }

        public static string EncryptData(string inputText, Byte[] Key, Byte[] IV)
        {
            try
            {
                byte[] encrypted;
                // AesManaged defaults to CBC mode with PKCS7 padding, so output is padded up to
                // whole 16-byte blocks. For example, 5 ASCII characters become 16 bytes, which is
                // 24 Base64 characters.
                using (AesManaged aes = new AesManaged())
                {
                    aes.Key = Key;
                    aes.IV = IV;
                    ICryptoTransform encryptor = aes.CreateEncryptor(aes.Key, aes.IV);
                    using (MemoryStream msEncrypt = new MemoryStream())
                    {
                        using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                        {
                            using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                            {
                                swEncrypt.Write(inputText);
                            }
                            // Disposing the writer closes the CryptoStream, which flushes the
                            // final padded block. Reading the buffer before that would lose the
                            // last block.
                            encrypted = msEncrypt.ToArray();
                        }
                    }
                }
                return Convert.ToBase64String(encrypted);
            }
            catch (Exception ex)
            {
                Logger.LogError("EncryptDecryptManager", string.Format("Encryption Failed : {0}", ex.Message));
            }
            // An empty result here means encryption failed. Even empty plaintext encrypts to one
            // padding block.
            return string.Empty;
            }

        public static string DecryptData(string cipherText, string key)
        {
            return DecryptData(cipherText, Encoding.ASCII.GetBytes(key), Encoding.ASCII.GetBytes(VectorGlobal));
        }
        
        public static string DecryptData(string cipherText)
        {
            return DecryptData(cipherText, Encoding.ASCII.GetBytes(KeyGlobal), Encoding.ASCII.GetBytes(VectorGlobal));
        }

        public static string DecryptData(string cipherText, Byte[] Key, Byte[] IV)
        {
            try
            {
                string value = null;
                // Input that is not valid Base64 throws FormatException, which the catch below
                // logs.
                byte[] bytesOfValue = System.Convert.FromBase64String(cipherText);
                using (AesManaged aes = new AesManaged())
                {
                    aes.Key = Key;
                    aes.IV = IV;
                    ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, aes.IV);
                    using (MemoryStream msDecrypt = new MemoryStream(bytesOfValue))
                    {
                        using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                        {
                            using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                            {
                                // A wrong key or vector usually shows up here as a padding error.
                                value = srDecrypt.ReadToEnd();
                            }
                        }
                    }
                }
                return value;
            }
            catch (Exception ex)
            {
                Logger.LogError("EncryptDecryptManager", string.Format("Decryption Failed : {0}", ex.Message));
            }
            // Callers get an empty string both on failure and for an empty plaintext.
            return string.Empty;
        }
    }
}
