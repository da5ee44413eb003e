/*
 * Two independent schemes are provided. Strings are AES-encrypted with a key derived by PBKDF2
 * from a password and salt and returned as uppercase hex, and the decryptor reverses that
 * hex-to-text path. Byte arrays are XORed in place with a repeating key pattern. The 3D wrappers
 * fix the password, salt and iteration count so that encryption and decryption stay matched.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Policy;
using System.Text;

namespace BelnoTia.Common.DEncrypt
{
    public class AesManagedHelper
    {
        /// <summary>
        /// 密钥
        /// </summary>
        public static string AesEncyKeyServer3D
        {
            get { return "AES_SERVER_KEY_PLACEHOLDER"; }
        }

        /// <summary>
        /// Only the XOR routines below use this value, as a repeating byte pattern; AES never uses
        /// it.
        /// </summary>
        public static string AesEncyKeyAssetBundle
        {
            get { return "ASSETBUNDLE_KEY_PLACEHOLDER"; }
        }

        /// <summary>
        /// 盐
        /// </summary>
        public static string AesSaltServer3D
        {
            // The salt's UTF-8 bytes serve both as the PBKDF2 salt and as the AES IV, so they must
            // number exactly 16 (one AES block) or setting the IV throws.
            get { return "SALT_PLACEHOLDER"; }
        }

        /// <summary>
        /// Encryption and decryption derive the same key only when the password, salt and iteration
        /// count all match.
        /// </summary>
        public static string EncryptAESSTD(string encryptString, string encryptKey, string salt,int itera)
        {
            AesManaged aes = null;
            MemoryStream mStream = null;
            CryptoStream cStream = null;
            try
            {
                byte[] saltBytes = Encoding.UTF8.GetBytes(salt);
                Rfc2898DeriveBytes deBytes = new Rfc2898DeriveBytes(encryptKey, Encoding.UTF8.GetBytes(salt), itera);
                aes = new AesManaged();
                // AesManaged defaults to a 256-bit key, so 32 bytes are drawn from the PBKDF2
                // stream.
                aes.Key = deBytes.GetBytes(aes.KeySize / 8);
                aes.IV = saltBytes;
                mStream = new MemoryStream();
                cStream = new CryptoStream(mStream, aes.CreateEncryptor(), CryptoStreamMode.Write);
                byte[] toEncryptArray = Encoding.UTF8.GetBytes(encryptString);
                cStream.Write(toEncryptArray, 0, toEncryptArray.Length);
                // This writes the PKCS7-padded last block; reading the buffer before this call
                // would drop it.
                cStream.FlushFinalBlock();
                StringBuilder ret = new StringBuilder();
                foreach (byte b in mStream.ToArray())
                {
                    // Each byte becomes two uppercase hex digits, e.g. 10 gives "0A", so the
                    // output length is twice the ciphertext length.
                    ret.AppendFormat("{0:X2}", b);
                }
                return ret.ToString();
            }
            catch
            {
                // On any failure, such as a bad IV length, the plaintext comes back unchanged
                // rather than as an exception.
                return encryptString;
            }
            finally
            {
                if (cStream != null)
                    cStream.Close();
                if (mStream != null)
                    mStream.Close();
                if (aes != null)
                    aes.Clear();
            }
        }

        public static string DecryptAESSTD(string decryptString, string decryptKey, string salt, int itera)
        {
            AesManaged aes = null;
            MemoryStream mStream = null;
            CryptoStream cStream = null;
            try
            {
                byte[] saltBytes = Encoding.UTF8.GetBytes(salt);
                Rfc2898DeriveBytes deBytes = new Rfc2898DeriveBytes(decryptKey, Encoding.UTF8.GetBytes(salt), itera);
                aes = new AesManaged();
                aes.Key = deBytes.GetBytes(aes.KeySize / 8);
                aes.IV = saltBytes;

                mStream = new MemoryStream();
                cStream = new CryptoStream(mStream, aes.CreateDecryptor(), CryptoStreamMode.Write);

                // An odd-length input drops its last character, e.g. "ABC" yields one byte, 0xAB.
                int byteCount = decryptString.Length / 2;
                byte[] toDecryptArray = new byte[byteCount];
                for (int i = 0; i < byteCount; i++)
                {
                    int v = Convert.ToInt32(decryptString.Substring(i * 2, 2), 16);
                    toDecryptArray[i] = (byte)v;
                }
                cStream.Write(toDecryptArray, 0, toDecryptArray.Length);
                cStream.FlushFinalBlock();
                return Encoding.UTF8.GetString(mStream.ToArray(), 0, mStream.ToArray().Length);
            }
            catch
            {
                // Bad hex, a wrong key or bad padding all make the input come back unchanged, so
                // callers cannot tell failure from success by the return type.
                return decryptString;
            }
            finally
            {
                if (cStream != null)
                    cStream.Close();
                if (mStream != null)
                    mStream.Close();
                if (aes != null)
                    aes.Clear();
            }
        }

        /// <summary>
        /// The iteration count of 5 here must match the one in DecryptAES3D.
        /// </summary>
        public static string EncryptAES3D(String encryptString) {
            return EncryptAESSTD(encryptString, AesEncyKeyServer3D, AesSaltServer3D, 5);
        }

        public static string DecryptAES3D(String decryptString) {
            return DecryptAESSTD(decryptString, AesEncyKeyServer3D, AesSaltServer3D, 5);
        }



        /// <summary>
        /// This alters the caller's array in place and returns that same array. Byte i is XORed
        /// with key byte i mod key length, e.g. with a 4-byte key, index 5 uses key byte 1.
        /// </summary>
        public static byte[] EncryptionContent(byte[] EncryptArray)
        {
            byte[] EncryptWord = Encoding.UTF8.GetBytes(AesEncyKeyAssetBundle);
            for (int i = 0; i < EncryptArray.Length; i++)
                EncryptArray[i] ^= EncryptWord[i % EncryptWord.Length];
            return EncryptArray;
        }


        /// <summary>
        /// XOR undoes itself, so this is identical to EncryptionContent, and applying either twice
        /// restores the original bytes.
        /// </summary>
        public static byte[] DecipheringContent(byte[] EncryptArray)
        {
            byte[] DecryptWord = Encoding.UTF8.GetBytes(AesEncyKeyAssetBundle);
            for (int i = 0; i < EncryptArray.Length; i++)
                EncryptArray[i] ^= DecryptWord[i % DecryptWord.Length];
            return EncryptArray;
        }
    }
}
