/*
 * Describes UI panels by plain strings, and looks up a panel's description by its type string in a
 * list.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class UIPanelInfo_Lua{
    public string uiPanelType;
    public string moudleName;
    public string assetBundleName;
    public string uiWindowsType;
}
public class AllUIPanelInfo_Lua
{
    public List<UIPanelInfo_Lua> lisUIPanelInfo = new List<UIPanelInfo_Lua>();
    public UIPanelInfo_Lua GetUIPanelInfoByStr(string str)
    {
        for (int i = 0; i < lisUIPanelInfo.Count; i++)
        {
            // The match is ordinal and case-sensitive, and the first entry wins, so duplicates
            // later in the list are never returned. If nothing matches, the lookup logs the miss
            // and returns null.
            if(lisUIPanelInfo[i].uiPanelType == str)
            {
                return lisUIPanelInfo[i];
            }
        }
        Debug.Log("没找到对应的面板信息，str：" + str + " lisUIPanelInfo.Length:" + lisUIPanelInfo.Count);
        return null;
    }
}
