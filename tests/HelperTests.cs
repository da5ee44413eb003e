/*
 * Checks the encryption, hashing, form and formatting helpers by calling them directly with fixed
 * inputs, mostly as round trips.
 */
using System;
using System.IO;
using System.Text;
using AESHelper;
using BelnoTia.Common.DEncrypt;
using FENVENIA.Framework;
using RSAHelper;
using UnityEngine;
using Xunit;

public class HelperTests
{
    [Fact]
    public void AesHelperRoundTripsAndGivesNothingForABadKey()
    {
        string cipher = AesHelper.Encrypt("消防 fire", "YOUR_AES_KEY_16B");
        Assert.Equal("消防 fire", AesHelper.Decrypt(cipher, "YOUR_AES_KEY_16B"));
        // A wrong key decrypts to an empty string rather than throwing, and a key too short to
        // encrypt with also gives an empty string.
        Assert.Equal(string.Empty, AesHelper.Decrypt(cipher, "ANOTHER_KEY_16B!"));
        Assert.Equal(string.Empty, AesHelper.Encrypt("x", "short"));
    }

    [Fact]
    public void AesManagedHelperRoundTripsTextAndXorsContentBack()
    {
        string cipher = AesManagedHelper.EncryptAES3D("场景数据");
        Assert.NotEqual("场景数据", cipher);
        Assert.Equal("场景数据", AesManagedHelper.DecryptAES3D(cipher));
        byte[] content = Encoding.UTF8.GetBytes("asset bundle bytes");
        // The input is cloned so content keeps the original bytes even if EncryptionContent
        // changes its array in place; otherwise both sides of the NotEqual could be the same
        // array.
        byte[] xored = AesManagedHelper.EncryptionContent((byte[])content.Clone());
        Assert.NotEqual(content, xored);
        Assert.Equal(content, AesManagedHelper.DecipheringContent(xored));
    }

    [Fact]
    public void RsaHelperEncryptsWithAJavaKeyAndDecryptsWithItsPrivateKey()
    {
        new RsaHelper();
        string publicXml = RsaHelper.GetPublicKey(), privateXml = RsaHelper.GetPrivateKey();
        string javaPublic = RsaHelper.RSAPublicKeyDotNet2Java(publicXml);
        // The public key goes from .NET XML to Java form and back before encrypting, so a faulty
        // conversion would make the decrypt fail.
        string cipher = RsaHelper.Encrypt("YOUR_AES_KEY_16B", RsaHelper.RSAPublicKeyJava2DotNet(javaPublic));
        Assert.Equal("YOUR_AES_KEY_16B", RsaHelper.Decrypt(cipher, privateXml));

        string javaPrivate = RsaHelper.RSAPrivateKeyDotNet2Java(privateXml);
        Assert.Equal("YOUR_AES_KEY_16B", RsaHelper.Decrypt(cipher, RsaHelper.RSAPrivateKeyJava2DotNet(javaPrivate)));
        Assert.Equal(javaPublic, RsaHelper.RSAPublicKeyDotNet2Java(RsaHelper.RSAPublicKeyJava2DotNet(javaPublic)));
    }

    [Fact]
    public void ConvertRsaXmlBitValuePadsEachPartToItsLength()
    {
        string Part(int n) => Convert.ToBase64String(Fill(n));
        // Some parts are one byte short of the 128 or 64 bytes a 1024-bit key has, so the
        // conversion has something to pad.
        string xml = "<RSAKeyValue><Modulus>" + Part(127) + "</Modulus><Exponent>" + Part(3) + "</Exponent><P>" + Part(63) + "</P><Q>" + Part(64)
            + "</Q><DP>" + Part(64) + "</DP><DQ>" + Part(64) + "</DQ><InverseQ>" + Part(64) + "</InverseQ><D>" + Part(128) + "</D></RSAKeyValue>";
        string converted = RsaHelper.ConvertRsaXmlBitValue(xml);
        byte[] modulus = Convert.FromBase64String(Between(converted, "Modulus"));
        Assert.Equal(128, modulus.Length);
        // Padding goes at the front: 127 bytes become a zero followed by the same bytes, while the
        // full-length D comes back unchanged.
        Assert.Equal(0, modulus[0]);
        Assert.Equal(Fill(127), modulus[1..]);
        Assert.Equal(64, Convert.FromBase64String(Between(converted, "P")).Length);
        Assert.Equal(Part(128), Between(converted, "D"));

        string key2048 = new System.Security.Cryptography.RSACryptoServiceProvider(2048).ToXmlString(true);
        // Cutting at <P> keeps Modulus and Exponent, which ToXmlString writes first, as a
        // public-only key.
        string public2048 = key2048.Split("<P>")[0] + "</RSAKeyValue>";
        Assert.Equal("火", RsaHelper.Decrypt(RsaHelper.Encrypt("火", public2048), RsaHelper.ConvertRsaXmlBitValue(key2048)));
    }

    /// <summary>
    /// Fills bytes 1 to n, none of them zero, so a leading zero in the output can only come from
    /// padding.
    /// </summary>
    static byte[] Fill(int n)
    {
        var bytes = new byte[n];
        for (int i = 0; i < n; i++) bytes[i] = (byte)(i + 1);
        return bytes;
    }

    static string Between(string xml, string tag) => xml.Split("<" + tag + ">")[1].Split("</" + tag + ">")[0];

    [Fact]
    public void RsaHelperEncryptsAndDecryptsAFile()
    {
        var helper = new RsaHelper();
        string folder = App.NewDataFolder();
        string plain = Path.Combine(folder, "plain.txt"), cipher = Path.Combine(folder, "cipher.bin"), back = Path.Combine(folder, "back.txt");
        File.WriteAllText(plain, new string('火', 300));
        string publicXml = RsaHelper.GetPublicKey(), privateXml = RsaHelper.GetPrivateKey();
        helper.Encrypt(plain, cipher, publicXml);
        byte[] sealedByte = helper.Encrypt(new byte[] { 7 }, publicXml);
        // Encrypting with a given public key leaves the helper's static key pair unchanged.
        Assert.Equal(privateXml, RsaHelper.GetPrivateKey());
        Assert.Equal(new byte[] { 7 }, helper.Decrypt(sealedByte, privateXml));
        helper.Decrypt(cipher, back, privateXml);
        Assert.NotEqual(File.ReadAllBytes(plain), File.ReadAllBytes(cipher));
        Assert.Equal(File.ReadAllText(plain), File.ReadAllText(back));
    }

    [Fact]
    public void Md5ToolGivesTheLowercaseHexDigest()
    {
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", MD5Tool.GetMd5("abc"));
    }

    [Fact]
    public void ConstantMakesTheFormWithItsFixedFields()
    {
        // The expected body is the JSON URL-encoded under jsonData, then ciphertext=0 and an empty
        // apptype.
        Assert.Equal("jsonData=%7B%22a%22%3A1%7D&ciphertext=0&apptype=", Encoding.UTF8.GetString(Constant.CreatWWWForm("{\"a\":1}").data));
    }

    [Theory]
    [InlineData(1536, "2KB")]
    [InlineData(1572864, "1.5MB")]
    public void HumanReadableFilesizeRoundsByUnit(double size, string text)
    {
        // 1536 bytes is 1.5 KB and reads as 2KB, while 1572864 bytes is exactly 1.5 MB and keeps
        // its decimal.
        Assert.Equal(text, Util.HumanReadableFilesize(size));
    }

    [Fact]
    public void FrequencyContentKeepsTheTimeAsTextThroughJsonUtility()
    {
        // The 500 milliseconds are dropped: time is stored as text to the second, so the value
        // read back has none.
        string json = JsonUtility.ToJson(new FrequencyContent(new DateTime(2026, 12, 14, 8, 30, 15, 500), 3));
        Assert.Equal("{\"timeStr\":\"2026-12-14 08:30:15\",\"frequency\":3}", json);
        FrequencyContent back = JsonUtility.FromJson<FrequencyContent>(json);
        Assert.Equal(new DateTime(2026, 12, 14, 8, 30, 15), back.time);
        Assert.Equal(3, back.frequency);
    }
}
