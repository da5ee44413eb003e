/*
 * Static app-wide settings; appVersion takes Unity's Application.version when the class is first
 * initialized.
 */
using UnityEngine;

public class  AppInfo
{
    public static string appTypeCode = "SYVABEX_AR_XIAOFANG";
    public static string appTerminalType = "ANDROID";       // 终端类型（安卓android，苹果IOS）

    public static string appVersion = Application.version;
    public static string pruductID = "sw004";
    public static bool bIsShiXi = false;
    public static string sShiXiUrl = "https://files.example/WebSite/login.txt";

}
