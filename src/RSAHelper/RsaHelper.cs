/*
 * Wraps RSACryptoServiceProvider for RSA with PKCS#1 v1.5 padding: string, byte-array and
 * block-by-block file encryption and decryption. It also converts keys between the .NET XML form
 * and Base64 DER forms through BouncyCastle, using PKCS#8 for private keys and X.509
 * SubjectPublicKeyInfo for public keys. Each Encrypt and Decrypt imports the given XML key into
 * its own disposable provider, so the key passed in decides the result. The static Rsa field is
 * set by the constructor or by any Encrypt or Decrypt call that finds it null, and its keys are
 * exported only by GetPublicKey and GetPrivateKey. Keys from the Java-format converters can be
 * passed through ConvertRsaXmlBitValue to pad their components to fixed lengths.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
//引用加密解密的命名空间
using System.Security.Cryptography;
using System.Xml;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;

namespace RSAHelper
{
    /// <summary>
    /// RSA非对称加密算法辅助类
    /// </summary>
    public class RsaHelper
    {
        //确保静态字段的值，仅且只需生成一次密钥就可以了

        public static RSACryptoServiceProvider Rsa;

        /// <summary>
        /// 构造函数，生成一个公钥和密钥对
        /// </summary>
        public RsaHelper()
        {
            // Each construction replaces the shared Rsa with a new provider holding a newly
            // generated key pair, so GetPublicKey and GetPrivateKey afterwards export that new
            // pair.
            Rsa = new RSACryptoServiceProvider();
        }

        /// <summary>
        /// 获取公钥
        /// </summary>
        /// <returns></returns>
        public static string GetPublicKey()
        {
            // Exports only modulus and exponent as .NET XML. It reads the static Rsa, so it throws
            // NullReferenceException if no constructor, Encrypt or Decrypt call has set it yet.
            return Rsa.ToXmlString(false);
        }

        /// <summary>
        /// 获取私钥
        /// </summary>
        /// <returns></returns>
        public static string GetPrivateKey()
        {
            // Exports the full private key including P, Q, DP, DQ, InverseQ and D, with the same
            // need for Rsa to be set.
            return Rsa.ToXmlString(true);
        }

        /// <summary>
        /// 使用公钥加密字符串（返回加密后的字符串）
        /// </summary>
        /// <param name="source">加密消息</param>
        /// <param name="publicKey">公钥</param>
        /// <returns></returns>
        public static string Encrypt(string source, string publicKey)
        {
            // 因为rsa是静态变量，有可能会被释放掉，这里判断变量是否null，如果为null则重新赋值
            if (Rsa == null)
                Rsa = new RSACryptoServiceProvider();

            using RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();

            //导入公钥
            rsa.FromXmlString(publicKey);

            //将字符串转化为字节数组
            byte[] bytesToEncrypt = new UTF8Encoding().GetBytes(source);

            //开始加密
            byte[] encryptResult = rsa.Encrypt(bytesToEncrypt, false);
            // The UTF-8 bytes of source must fit in one block of KeySize/8 - 11 bytes (117 for a
            // 1024-bit key), or rsa.Encrypt throws. The padding is random, so the same text gives
            // different Base64 on each call.
            string str = Convert.ToBase64String(encryptResult);
            return str;
        }

        /// <summary>
        /// 使用RSA算法的公钥，对二进制数据进行加密
        /// </summary>
        /// <param name="source">加密二进制数据</param>
        /// <param name="publicKey">公钥</param>
        /// <returns></returns>
        public byte[] Encrypt(byte[] source, string publicKey)
        {
            // 因为rsa是静态变量，有可能会被释放掉，这里判断变量是否null，如果为null则重新赋值
            if (Rsa == null)
                Rsa = new RSACryptoServiceProvider();

            using RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();

            //导入公钥
            rsa.FromXmlString(publicKey);

            //开始加密  
            byte[] encryptResult = rsa.Encrypt(source, false);

            // Same single-block size limit as the string overload; the result is as long as the
            // key in bytes, for example 128 for a 1024-bit key.
            return encryptResult;
        }

        /// <summary>
        /// RSA算法公钥加密指定的文件
        /// </summary>
        /// <param name="inFileName">明文文件的绝对路径</param>
        /// <param name="outFileName">加密后文本 要写入到的目标文件的绝对路径</param>
        /// <param name="publicKey">公钥</param>
        public void Encrypt(string inFileName, string outFileName, string publicKey)
        {
            // 因为rsa是静态变量，有可能会被释放掉，这里判断变量是否null，如果为null则重新赋值
            if (Rsa == null)
                Rsa = new RSACryptoServiceProvider();

            using RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();

            //导入公钥
            rsa.FromXmlString(publicKey);

            using FileStream file = new FileStream(inFileName, FileMode.Open, FileAccess.Read);  // 打开指定的明文文件
            using FileStream outstr = new FileStream(outFileName, FileMode.Create, FileAccess.Write); // 加密结果写入到的目标文件
            outstr.SetLength(0);  // 设置该目标文件的长度为 0
            // The 11 bytes are the PKCS#1 v1.5 padding overhead, so a 2048-bit key gives 256 - 11
            // = 245 plaintext bytes per block.
            int blockSize = rsa.KeySize / 8 - 11; // 每组可加密的最大字节数
            byte[] block = new byte[blockSize]; // 分块加密的缓冲区
            long offset = 0; // 明文文件的读取指针偏移量    
            long TailLength = file.Length;  // 明文文件总长度

            //循环遍历明文文件的所有字节
            while (offset < TailLength)
            {
                // The last Read may return fewer than blockSize bytes, so only blockLen bytes are
                // copied into data. Example with a 1024-bit key and a 300-byte file: blocks of
                // 117, 117 and 66 bytes each encrypt to 128 bytes, 384 bytes in total.
                int blockLen = file.Read(block, 0, blockSize);
                byte[] data = new byte[blockLen];
                Array.Copy(block, data, blockLen);
                byte[] outBuffer = rsa.Encrypt(data, false);
                outstr.Write(outBuffer, 0, outBuffer.Length);
                // offset advances by the bytes actually read; an empty file skips the loop and
                // leaves an empty output file.
                offset += blockLen;
            }

            outstr.Close();  // 关闭加密结果写入到的目标文件的文件流
            file.Close();  //    关闭明文文件的文件流

        }

        /// <summary>
        /// 用RSA的密钥解密
        /// </summary>
        /// <param name="source">加密后的字符串</param>
        /// <param name="privateKey">密钥</param>
        /// <returns></returns>
        public static string Decrypt(string source, string privateKey)
        {
            // 因为rsa是静态变量，有可能会被释放掉，这里判断变量是否null，如果为null则重新赋值
            if (Rsa == null)
                Rsa = new RSACryptoServiceProvider();

            using RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();

            //导入密钥
            rsa.FromXmlString(privateKey);

            // source must be the Base64 of exactly one ciphertext block made with the matching
            // public key; a wrong key or altered data makes Decrypt throw CryptographicException.
            byte[] bytesToDecrypt = Convert.FromBase64String(source);

            //开始解密
            byte[] subTexts = rsa.Decrypt(bytesToDecrypt, false);

            // Decoded as UTF-8, matching the string Encrypt overload.
            string str = new UTF8Encoding().GetString(subTexts);
            return str;
        }

        /// <summary>
        /// RSA的密钥解密 二进制
        /// </summary>
        /// <param name="source">加密后的二进制</param>
        /// <param name="privateKey">私钥</param>
        /// <returns></returns>
        public byte[] Decrypt(byte[] source, string privateKey)
        {
            // 因为rsa是静态变量，有可能会被释放掉，这里判断变量是否null，如果为null则重新赋值
            if (Rsa == null)
                Rsa = new RSACryptoServiceProvider();

            using RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();

            //导入密钥
            rsa.FromXmlString(privateKey);

            //开始解密
            byte[] subTexts = rsa.Decrypt(source, false);

            // source must be one whole ciphertext block, KeySize/8 bytes long, made with the
            // matching public key.
            return subTexts;
        }

        /// <summary>
        /// 用RSA算法私钥解密指定的文件
        /// </summary>
        /// <param name="inFileName">加密结果的文本 绝对路径</param>
        /// <param name="outFileName">解密后写入到目标文件的绝对路径</param>
        /// <param name="PrivateKey">密钥</param>
        public void Decrypt(string inFileName, string outFileName, string PrivateKey)
        {
            // 因为rsa是静态变量，有可能会被释放掉，这里判断变量是否null，如果为null则重新赋值
            if (Rsa == null)
                Rsa = new RSACryptoServiceProvider();

            using RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();

            //导入密钥
            rsa.FromXmlString(PrivateKey);

            using FileStream file = new FileStream(inFileName, FileMode.Open, FileAccess.Read);  // 打开指定的加密文件
            using FileStream outstr = new FileStream(outFileName, FileMode.Create, FileAccess.Write); // 解密结果写入到的目标文件
            outstr.SetLength(0);  // 设置该目标文件的长度为 0
            // Ciphertext blocks are always the full key length, so reading KeySize/8 bytes at a
            // time splits the file exactly along the blocks written by the file Encrypt overload,
            // provided the same key pair is used.
            int blockSize = rsa.KeySize / 8; // 每组密文的字节数
            byte[] block = new byte[blockSize]; // 分块解密的缓冲区
            long offset = 0; // 解密文件（加密结果的文本）的读取指针偏移量    
            long TailLength = file.Length;  // 解密文件（加密结果的文本）的总长度

            //循环遍历加密文件的所有字节
            while (offset < TailLength)
            {
                // Continuing the 300-byte example, three 128-byte reads decrypt to 117, 117 and 66
                // bytes, restoring the original 300. A file whose length is not a multiple of the
                // block size ends with a short block that rsa.Decrypt rejects.
                int blockLen = file.Read(block, 0, blockSize);
                byte[] data = new byte[blockLen];
                Array.Copy(block, data, blockLen);
                byte[] outBuffer = rsa.Decrypt(data, false);
                outstr.Write(outBuffer, 0, outBuffer.Length);
                offset += blockLen;
            }

            outstr.Close();  // 关闭解密结果写入到的目标文件的文件流
            file.Close();  //    关闭加密文件（加密结果的文本）的文件流

        }

        //转换RSAKEY到.net兼容的位数
        public static string ConvertRsaXmlBitValue(string key)
        {
            //加载xml数据到xml文档对象
            System.Xml.XmlDocument xms = new System.Xml.XmlDocument();
            // Pads every key component to the byte length of its key size (the modulus length rounded
            // up to 64 bytes) so .NET accepts keys whose leading zero bytes were dropped.
            xms.LoadXml(key);
            // Example: a 1024-bit modulus stored as 127 bytes gives (127 + 63) / 64 * 64 = 128.
            // Modulus and D are then padded to 128 bytes, and P, Q, DP, DQ and InverseQ to 64.
            int keyLength = (Convert.FromBase64String(GetKeyXmlValue(xms, "RSAKeyValue/Modulus")).Length + 63) / 64 * 64;

            //获取modulus参数的bit值
            string modulus = SetXmlBitValue(xms, "RSAKeyValue/Modulus", keyLength);
            //获取exponent参数的bit值
            string exponent = SetXmlBitValue(xms, "RSAKeyValue/Exponent", 3);
            //获取p参数参数的bit值
            string p = SetXmlBitValue(xms, "RSAKeyValue/P", keyLength / 2);
            //获取q参数参数的bit值
            string q = SetXmlBitValue(xms, "RSAKeyValue/Q", keyLength / 2);
            //获取dp参数参数的bit值
            string dp = SetXmlBitValue(xms, "RSAKeyValue/DP", keyLength / 2);
            //获取dq参数参数的bit值
            string dq = SetXmlBitValue(xms, "RSAKeyValue/DQ", keyLength / 2);
            //获取inverseq参数参数的bit值
            string inverseq = SetXmlBitValue(xms, "RSAKeyValue/InverseQ", keyLength / 2);
            //获取d参数参数的bit值
            string D = SetXmlBitValue(xms, "RSAKeyValue/D", keyLength);
            //重构key
            key = string.Format("<RSAKeyValue><Modulus>{0}</Modulus><Exponent>{1}</Exponent><P>{2}</P><Q>{3}</Q><DP>{4}</DP><DQ>{5}</DQ><InverseQ>{6}</InverseQ><D>{7}</D></RSAKeyValue>", modulus, exponent, p, q, dp, dq, inverseq, D);
            // The components are written in the fixed order Modulus, Exponent, P, Q, DP, DQ,
            // InverseQ, D, with Exponent padded to 3 bytes. The common exponent 65537 is already 3
            // bytes and stays as it was; any other elements of the input are left out.
            return key;
        }

        /// <summary>
        /// bitLength is used as a byte count. The Base64 value is left-padded with zero bytes to
        /// that many bytes, which keeps its big-endian number unchanged. A value already that long
        /// comes back as the original text, and a longer one makes plusPos negative, so the array
        /// allocation throws.
        /// </summary>
        private static string SetXmlBitValue(System.Xml.XmlDocument xms, string xmlnodename, int bitLength)
        {
            //获取参数信息
            string p = GetKeyXmlValue(xms, xmlnodename);
            string re;

            //获取key参数值的转换为4的倍数bit
            int bitlengthValue = bitLength;
            byte[] _btArray = Convert.FromBase64String(p);

            //判断是否是64或128，或者256位的倍数，不足的话，前面位数补0
            if (_btArray.Length != bitlengthValue)
            {
                byte[] resLength = new byte[bitlengthValue];
                // Example: a 127-byte value with bitLength 128 gives plusPos 1, so one zero byte
                // goes first and the 127 bytes follow from index 1.
                int plusPos = bitlengthValue - _btArray.Length;//不足位数
                byte[] plusPosArray = new byte[plusPos];
                for (int i = 0; i < plusPos; i++)//默认全部设置0
                {
                    plusPosArray[i] = 0;
                }
                plusPosArray.CopyTo(resLength, 0);
                _btArray.CopyTo(resLength, plusPosArray.Length);
                re = Convert.ToBase64String(resLength);
            }
            else
            {
                re = p;
            }
            return re;
        }

        /// <summary>
        /// Returns the inner text of the last node matching the XPath, or an empty string when none
        /// match.
        /// </summary>
        private static string GetKeyXmlValue(System.Xml.XmlNode xms, string xmlnode)
        {
            string re = string.Empty;
            XmlNodeList xmlNode1 = xms.SelectNodes(xmlnode);
            if (xmlNode1 == null)
            {
                return re;
            }
            foreach (XmlNode x in xmlNode1)
            {
                re = x.InnerText;
            }
            return re;
        }

        /**
 * Java RSAPRIVATEKEY  Cconvert to .net
 */
        public static string RSAPrivateKeyJava2DotNet(string privateKey)
        {
            // Parses a Base64 PKCS#8 DER private key; the cast throws InvalidCastException unless
            // it is an RSA key with CRT parameters. ToByteArrayUnsigned drops the sign byte and
            // leading zeros, so components can come out shorter than .NET expects, and
            // ConvertRsaXmlBitValue pads them back.
            RsaPrivateCrtKeyParameters privateKeyParam = (RsaPrivateCrtKeyParameters)PrivateKeyFactory.CreateKey(Convert.FromBase64String(privateKey));
            // BouncyCastle calls the private exponent Exponent and the public one PublicExponent,
            // so Exponent maps to D, PublicExponent to Exponent, and QInv to InverseQ.
            return $@"<RSAKeyValue><Modulus>{ Convert.ToBase64String(privateKeyParam.Modulus.ToByteArrayUnsigned())}</Modulus><Exponent>{ Convert.ToBase64String(privateKeyParam.PublicExponent.ToByteArrayUnsigned())}</Exponent><P>{ Convert.ToBase64String(privateKeyParam.P.ToByteArrayUnsigned())}</P><Q>{ Convert.ToBase64String(privateKeyParam.Q.ToByteArrayUnsigned())}</Q><DP>{ Convert.ToBase64String(privateKeyParam.DP.ToByteArrayUnsigned())}</DP><DQ>{ Convert.ToBase64String(privateKeyParam.DQ.ToByteArrayUnsigned())}</DQ><InverseQ>{ Convert.ToBase64String(privateKeyParam.QInv.ToByteArrayUnsigned())}</InverseQ><D>{ Convert.ToBase64String(privateKeyParam.Exponent.ToByteArrayUnsigned())}</D></RSAKeyValue>";
        }

        /**
        * RSAPRIVATEKEY  .net  convert to java
        */
        public static string RSAPrivateKeyDotNet2Java(string privateKey)
        {

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(privateKey);

            // BigInteger(1, bytes) reads each value as a positive big-endian number, so a high
            // first byte is not taken as a sign. A missing element makes [0] null, and reading
            // InnerText then throws.
            BigInteger m = new BigInteger(1, Convert.FromBase64String(doc.DocumentElement.GetElementsByTagName("Modulus")[0].InnerText));
            BigInteger exp = new BigInteger(1, Convert.FromBase64String(doc.DocumentElement.GetElementsByTagName("Exponent")[0].InnerText));
            BigInteger d = new BigInteger(1, Convert.FromBase64String(doc.DocumentElement.GetElementsByTagName("D")[0].InnerText));
            BigInteger p = new BigInteger(1, Convert.FromBase64String(doc.DocumentElement.GetElementsByTagName("P")[0].InnerText));
            BigInteger q = new BigInteger(1, Convert.FromBase64String(doc.DocumentElement.GetElementsByTagName("Q")[0].InnerText));
            BigInteger dp = new BigInteger(1, Convert.FromBase64String(doc.DocumentElement.GetElementsByTagName("DP")[0].InnerText));
            BigInteger dq = new BigInteger(1, Convert.FromBase64String(doc.DocumentElement.GetElementsByTagName("DQ")[0].InnerText));
            BigInteger qinv = new BigInteger(1, Convert.FromBase64String(doc.DocumentElement.GetElementsByTagName("InverseQ")[0].InnerText));

            // The constructor takes modulus, public exponent, private exponent, P, Q, DP, DQ and
            // QInv in that order.
            RsaPrivateCrtKeyParameters privateKeyParam = new RsaPrivateCrtKeyParameters(m, exp, d, p, q, dp, dq, qinv);
            PrivateKeyInfo privateKeyInfo = PrivateKeyInfoFactory.CreatePrivateKeyInfo(privateKeyParam);

            // The result is the Base64 PKCS#8 PrivateKeyInfo encoding, the reverse of
            // RSAPrivateKeyJava2DotNet.
            byte[] serializedPrivateBytes = privateKeyInfo.ToAsn1Object().GetEncoded();
            return Convert.ToBase64String(serializedPrivateBytes);
        }

        /**
 * 
 * Java RSAPUBLICKEY key Convert to .net
 */
        public static string RSAPublicKeyJava2DotNet(string publicKey)
        {
            // Parses a Base64 DER SubjectPublicKeyInfo; the cast fails for non-RSA keys, and only
            // modulus and exponent are emitted.
            RsaKeyParameters publicKeyParam = (RsaKeyParameters)PublicKeyFactory.CreateKey(Convert.FromBase64String(publicKey));
            return $@"<RSAKeyValue><Modulus>{ Convert.ToBase64String(publicKeyParam.Modulus.ToByteArrayUnsigned())}</Modulus><Exponent>{ Convert.ToBase64String(publicKeyParam.Exponent.ToByteArrayUnsigned())}</Exponent></RSAKeyValue>";

        }



        /**
 * 
 *  .net RSAPUBLICKEY key Convert to Java
 */
        public static string RSAPublicKeyDotNet2Java(string publicKey)
        {
            //打开公钥文件
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(publicKey);

            // Both values are read as positive big-endian numbers, as in the private-key
            // conversion.
            BigInteger m = new BigInteger(1, Convert.FromBase64String(doc.DocumentElement.GetElementsByTagName("Modulus")[0].InnerText)); //modulus
            BigInteger p = new BigInteger(1, Convert.FromBase64String(doc.DocumentElement.GetElementsByTagName("Exponent")[0].InnerText));// exponent

            // false marks these parameters as a public key.
            RsaKeyParameters pub = new RsaKeyParameters(false, m, p);

            SubjectPublicKeyInfo publicKeyInfo = SubjectPublicKeyInfoFactory.CreateSubjectPublicKeyInfo(pub);
            // DER-encodes the X.509 SubjectPublicKeyInfo and returns it as Base64, the form
            // RSAPublicKeyJava2DotNet reads.
            byte[] serializedPublicBytes = publicKeyInfo.ToAsn1Object().GetDerEncoded();
            return Convert.ToBase64String(serializedPublicBytes);

        }

    }

}
