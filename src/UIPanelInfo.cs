using System.Collections.Generic;

/// <summary>
/// The content of Resources/UIPanelType: the prefab path of each panel type.
/// </summary>
[System.Serializable]
public class UIPanelInfoList
{
    public List<UIPanelInfo> panelInfoList = new List<UIPanelInfo>();
}

[System.Serializable]
public class UIPanelInfo
{
    public string panelType;
    public string path;
}
