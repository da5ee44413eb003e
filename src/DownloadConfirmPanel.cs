/*
 * Shows a confirmation panel with a size string and runs a caller's action once OK is clicked. The
 * static helper opens the panel through UIManager and fills it in one call.
 */
using UnityEngine.UI;

public class DownloadConfirmPanel : BasePanel
{
    public Button okBtn;
    public Text sizeText;

    public static void StaticShowDownloadConfirmPanel(System.Action OnOKBtnClickCallback, string sizeStr)
    {
        // The cast assumes UIManager returns this panel type for DownloadConfirmPanel.
        DownloadConfirmPanel tempPanel = (DownloadConfirmPanel)UIManager.instance.ShowPanel(UIPanelType.DownloadConfirmPanel);
        tempPanel.ShowDownloadConfirmPanel(OnOKBtnClickCallback, sizeStr);
    }

    public void ShowDownloadConfirmPanel(System.Action OnOKBtnClickCallback, string sizeStr)
    {
        // Clears the previous callback so a reused panel runs only the latest one. The panel hides
        // before the callback runs.
        okBtn.onClick.RemoveAllListeners();
        okBtn.onClick.AddListener(delegate {
            HidePanel();
            if (OnOKBtnClickCallback != null)
            {
                OnOKBtnClickCallback();
            }
        });
        sizeText.text = sizeStr;
    }

    #region 生命周期函数
    public override void OnStart()
    {
        thisUIPanelType = UIPanelType.DownloadConfirmPanel;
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
    }
    #endregion
}
