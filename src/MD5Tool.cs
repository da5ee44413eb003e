/*
 * Hashes a string's UTF-8 bytes with MD5 and returns the digest as a lowercase hex string.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;


public class MD5Tool : MonoBehaviour
{
    public static string GetMd5(string inputStr)
    {
        //第1步，定义MD5类的变量

        StringBuilder md5Str = new StringBuilder();
        MD5 md5 = MD5.Create();

        //第2步，利用ComputeHash()方法计算出哈希值；
        byte[] bs = md5.ComputeHash(Encoding.UTF8.GetBytes(inputStr));

        //第3步，通过循环生成MD5码
        for (int i = 0; i < bs.Length; i++)
        {
            // Each byte becomes two lowercase hex digits, so the result is always 32 characters.
            md5Str.Append(bs[i].ToString("x2"));
        }
        return md5Str.ToString();
    }
}
