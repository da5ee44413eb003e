/*
 * A loading panel opened through UIManager. Closing it always opens ARScanPanel, so hiding the
 * loading screen leads into the scan view.
 */
using UnityEngine.UI;

public class LoadingPanel : BasePanel
{
    public const string showLoadingKey = "showLoading";
    public static void StaticShowLoadingPanel()
    {
        UIManager.instance.ShowPanel(UIPanelType.LoadingPanel);
    }

    #region 生命周期函数
    public override void OnStart()
    {
        thisUIPanelType = UIPanelType.LoadingPanel;
        thisWindowsType = UIWindowsType.ParentPause;
    }

    public override void OnEnter()
    {
        base.OnEnter();
    }

    public override void OnPause(BasePanel otherPanel)
    {
        base.OnPause(otherPanel);
    }

    public override void OnResume(BasePanel otherPanel)
    {
        base.OnResume(otherPanel);
    }

    public override void OnExit(System.Action onCompleted = null)
    {
        base.OnExit(onCompleted);
        // Runs after base.OnExit has been called, on every exit of this panel.
        UIManager.instance.ShowPanel(UIPanelType.ARScanPanel);
    }
    #endregion
}
