using UnityEngine;
using FENVENIA.Framework;
using UnityEngine.UI;
using ServiceTool;
using FENVENIA.Framework.Tool;

/// <summary>
/// panel界面类型
/// </summary>
public enum UIPanelType
{
    /// <summary>
    /// 对话面板
    /// </summary>
    ConfirmPanel,
    /// <summary>
    /// 菜单面板
    /// </summary>
    MenuPanel,
    /// <summary>
    /// 登录面板
    /// </summary>
    LoginPanel,
    /// <summary>
    /// 加载界面
    /// </summary>
    LoadingPanel,
    /// <summary>
    /// 新版本提示界面
    /// </summary>
    NewVersionPanel,
    /// <summary>
    /// 下载确认界面
    /// </summary>
    DownloadConfirmPanel,
    ARScanPanel,
    ARModelPanel,
    /// <summary>
    /// 教程面板
    /// </summary>
    TutorialPanel,
    /// <summary>
    /// 警示面板
    /// </summary>
    WarningPanel,
    ProtocolPanel,
    DeleteAccountPanel,
}


/// <summary>
/// panel窗体类型 , 二中窗体类型
/// </summary>
public enum UIWindowsType
{
    /// <summary>
    /// 弹出这个界面的时候，让父窗体设置为暂停状态
    /// </summary>
    ParentPause,

    /// <summary>
    /// 不是暂停ParentPause
    /// </summary>
    NonParentPause,

}

/// <summary>
/// 事件类型
/// </summary>
namespace briribex
{
    /// <summary>
    /// 按钮事件类型（点击，down，up，进入，离开）
    /// </summary>
    public enum UIEventType
    {
        PointClick,
        PointDown,
        PointUp,
        Enter,
        Exit,

    }

}





public enum ManagerType
{
    NONE,
    UIManager,
    AudioManager,
    ARManager,
    CHARACTER,
    NET,
    SCENE
}
