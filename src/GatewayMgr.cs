/*
 * Builds the encrypted envelope for gateway requests and decrypts the replies. GetSendData wraps
 * the call name and parameters, together with the static token and ctype, into a JSON request and
 * AES-encrypts it with miyue. It pairs that with the same AES key RSA-encrypted under the stored
 * public key, plus a fixed type tag. DecryptData reverses the AES step with the same key. Set
 * token before any request that needs it; ClearData empties it.
 */
using System.Collections.Generic;
using UnityEngine;
using briribex;
using AESHelper;
using RSAHelper;

public class GatewayMgr  {

    /// <summary>
    /// Public key in Base64 form; GetEncryptKey converts it before use.
    /// </summary>
    private static string publicKey = "MIGfMA0GCSqGSIb3DQEBAQUAA4GNADCBiQKBgQCPI8VJX4+ayHYiHWRGNVmsTYzVt1t6wipiWM7XUXb9AWBv20UNlpzORq+KHXUDtTpk5+oTIjQS44Gj2x5nx2IHRytTiQJ7Loj4x0kvow3mzdeWxOYI6wMhmY2otqL51ztHCwAf34lPSLWsksMZqm7IyzunuHlIa7vPe88zU6fWNQIDAQAB";
    /// <summary>
    /// Cache for the RSA-encrypted AES key, empty until GetEncryptKey first runs.
    /// </summary>
    private static string EncryptKey = string.Empty;
    /// <summary>
    /// AES key used in both directions. Its UTF-8 form must be 16, 24 or 32 bytes, or encryption
    /// returns an empty string.
    /// </summary>
    private static string miyue = "YOUR_AES_KEY_16B";
    /// <summary>
    /// 终端类型
    /// </summary>
    public static string ctype = "SYVABEX.AR.XIAOFANG.ANDROID";
    /// <summary>
    /// 用户token
    /// </summary>
    public static string token = string.Empty;

    /// <summary>
    /// 用户flag S本地 A测试  P线上
    /// </summary>
    public static string userFlag = "S";

    public GatewayMgr()
    {
    }

    /// <summary>
    /// 获取请求数据
    /// </summary>
    /// <param name="fun"></param>
    /// <param name="mapParams"></param>
    /// <returns></returns>
    public static JsonData GetSendData(string fun, Dictionary<string, string> mapParams)
    {
        string encryptData = GatewayMgr.GetEncryptData(fun, mapParams);
        string encryptKey = GatewayMgr.GetEncryptKey();
        string encryptType = GatewayMgr.GetEncryptType();
        JsonData sendData = new JsonData();
        sendData.SetKeyValue("encryptKey", encryptKey);
        sendData.SetKeyValue("encryptType", encryptType);
        sendData.SetKeyValue("encryptData", encryptData);
        return sendData;
    }

    /// <summary>
    /// 解密返回数据
    /// </summary>
    /// <param name="info"></param>
    /// <returns></returns>
    public static string DecryptData(string info)
    {
        // Decrypt returns empty on any failure, so an undecryptable reply passes through
        // unchanged, as does one that decrypts to empty.
        string data = AesHelper.Decrypt(info, miyue);
        if (string.IsNullOrEmpty(data))
        {
            return info;
        }
        else
        {
            return data;
        }
    }

    /// <summary>
    /// 获取数据的Base64加密编码
    /// </summary>
    /// <param name="fun"></param>
    /// <param name="mapParam"></param>
    /// <returns></returns>
    public static string GetEncryptData(string fun, Dictionary<string, string> mapParam)
    {
        string data = GatewayMgr.GenerateRequestData(fun, mapParam);
        string encryptData = AesHelper.Encrypt(data, miyue);
        return encryptData;
    }

    /// <summary>
    /// 获取加密的加密key
    /// </summary>
    /// <returns></returns>
    public static string GetEncryptKey()
    {
        // Computed once and then reused, since this class never reassigns miyue or publicKey.
        if (string.IsNullOrEmpty(EncryptKey))
        {
            string publicKeyXml = RsaHelper.RSAPublicKeyJava2DotNet(publicKey);
            EncryptKey = RsaHelper.Encrypt(miyue, publicKeyXml);
        }
        return EncryptKey;
    }

    /// <summary>
    /// 清空数据
    /// </summary>
    public static void ClearData()
    {
        GatewayMgr.token = string.Empty;
    }

    /// <summary>
    /// 获取加密类型
    /// </summary>
    /// <returns></returns>
    static string GetEncryptType()
    {
        return "RA";
    }

    /// <summary>
    /// 生成请求数据
    /// </summary>
    /// <param name="apiUrl"></param>
    /// <param name="mapParams"></param>
    /// <returns></returns>
    static string GenerateRequestData(string apiUrl, Dictionary<string, string> mapParams)
    {
        JsonData param = new JsonData();
        param.SetKeyValue("TOKEN", GatewayMgr.token);
        param.SetKeyValue("ctype", GatewayMgr.ctype);
        JsonData apis = new JsonData();
        JsonData api = new JsonData();
        api.SetKeyValue("api", apiUrl);
        JsonData parameters = new JsonData();
        foreach (KeyValuePair<string, string> kvp in mapParams)
        {
            // A value such as {"id":1} is parsed and nested as an object, while {abc} or plain
            // text stays a string.
            if (kvp.Value.StartsWith("{") && kvp.Value.Contains(":"))
            {
                parameters.SetKeyValue(kvp.Key, JsonMapper.Deserialize(kvp.Value));
            }
            else {
                parameters.SetKeyValue(kvp.Key, kvp.Value);
            }
        }
        api.SetKeyValue("params", parameters);
        apis.AddToIList(api);
        param.SetKeyValue("apis", apis);
        // Result shape: {"TOKEN":…,"ctype":…,"apis":[{"api":…,"params":{…}}]}, with exactly one
        // entry in apis.
        return param.ToJson();
    }
}
