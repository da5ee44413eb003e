/*
 * Encrypts and decrypts strings with AES in ECB mode with PKCS7 padding, keyed by the UTF-8 bytes
 * of a caller's string, and carries the ciphertext as Base64. Both methods turn any exception into
 * an empty string, and GatewayMgr.DecryptData uses that to detect failure. Two helpers wrap a byte
 * array in a stream and write a stream out to a file.
 */
using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;
namespace AESHelper
{
    //ECB模式
    /// <summary>  
    /// AES加解密公用类
    /// </summary>  
    public static class AesHelper
    {

        /// <summary>  
        /// AES加密算法  
        /// </summary>  
        /// <param name="toEncrypt">明文字符串</param>  
        /// <param name="key">密钥</param>  
        /// <returns>密文字符串</returns>  
        public static string Encrypt(string toEncrypt, string key)
        {
            try
            {
                // The UTF-8 key must come to 16, 24 or 32 bytes. Any other length makes the Key
                // assignment below throw, which ends in the empty-string return.
                byte[] keyArray = Encoding.UTF8.GetBytes(key);
                byte[] toEncryptArray = Encoding.UTF8.GetBytes(toEncrypt);

                RijndaelManaged rDel = new RijndaelManaged();
                rDel.Key = keyArray;
                // ECB uses no IV, so the same plaintext and key give the same ciphertext, and
                // Decrypt needs only the key.
                rDel.Mode = CipherMode.ECB;
                // PKCS7 pads to whole 16-byte blocks. A 5-byte input becomes 16 bytes (24 Base64
                // characters), and a 16-byte input gets a full extra block, making 32 bytes (44
                // characters).
                rDel.Padding = PaddingMode.PKCS7;

                ICryptoTransform cTransform = rDel.CreateEncryptor();
                byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);

                return Convert.ToBase64String(resultArray, 0, resultArray.Length);
            }
            catch (Exception )
            {
                // Even empty input encrypts to one padded block, so an empty result from Encrypt
                // means failure.
                return string.Empty;
            }
        }

        /// <summary>  
        /// AES解密算法  
        /// </summary>  
        /// <param name="toDecrypt">密文字符串</param>  
        /// <param name="key">密钥</param>  
        /// <returns>明文字符串</returns>  
        public static string Decrypt(string toDecrypt, string key)
        {
            try
            {
                byte[] keyArray = Encoding.UTF8.GetBytes(key);
                byte[] toDecryptArray = Convert.FromBase64String(toDecrypt);

                RijndaelManaged rDel = new RijndaelManaged();
                rDel.Key = keyArray;
                rDel.Mode = CipherMode.ECB;
                rDel.Padding = PaddingMode.PKCS7;

                ICryptoTransform cTransform = rDel.CreateDecryptor();
                // A wrong key or damaged ciphertext normally fails the padding check and throws,
                // giving an empty string, as does text that is not valid Base64.
                byte[] resultArray = cTransform.TransformFinalBlock(toDecryptArray, 0, toDecryptArray.Length);

                keyArray = null;
                toDecryptArray = null;
                cTransform.Dispose();
                return Encoding.UTF8.GetString(resultArray);
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Byte[] To Stream
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static Stream BytesToStream(byte[] bytes)
        {
            Stream stream = new MemoryStream(bytes);
            return stream;
        }
        //文件流转换成二进制文件
        /// <summary>
        ///  Stream To File
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="fileName"></param>
        public static void StreamToFile(Stream stream, string fileName)
        {
            byte[] bytes = new byte[stream.Length];
            stream.Read(bytes, 0, bytes.Length);

            // set the stream position to the begining of the file.
            stream.Seek(0, SeekOrigin.Begin);

            // FileMode.Create replaces any existing file with that name.
            FileStream fs = new FileStream(fileName, FileMode.Create);
            BinaryWriter bw = new BinaryWriter(fs);
            bw.Write(bytes);
            bw.Close();
            fs.Close();

            Array.Clear(bytes, 0, bytes.Length);
        }
    }

}
