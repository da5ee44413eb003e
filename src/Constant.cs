/*
 * Holds the server base address and two action paths, and builds the POST form that carries a JSON
 * string as jsonData, with ciphertext set to 0 and apptype empty.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Constant
{
    public static readonly string IPPORT = "https://arapi.example";
    public static readonly string ACTIOIN_LOGIN = "/api/AR/Login";
    public static readonly string ACTIOIN_GETLASTVERSION = "/api/AR/GetLastVersion";    

    public static WWWForm CreatWWWForm(string jsonData)
    {
        WWWForm form = new WWWForm();
        form.AddField("jsonData", jsonData);
        form.AddField("ciphertext", 0);
        form.AddField("apptype", string.Empty);
        return form;
    }

}
