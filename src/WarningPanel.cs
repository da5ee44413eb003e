/*
 * Shows a no-network warning whose button retries an action. VersionManager opens it with its own
 * method as the retry action and often chains a hide callback. OnExit runs either callback only
 * after the shrink tween ends.
 */
using FENVENIA.Framework;
using FENVENIA.Framework.Tool;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 警示
/// </summary>
public class WarningPanel : BasePanel
{
    public Transform main;
    private System.Action OnJiaZaiAction;
    private bool isClickJiaZai;
    private System.Action OnHidePanelAction;
    /// <summary>
    /// 进入界面
    /// </summary>
    public static WarningPanel StaticShowWarningPanel(System.Action OnJiaZaiAction)
    {
        var _panel = UIManager.instance.ShowPanel(UIPanelType.WarningPanel) as WarningPanel;
        _panel.ShowWarningPanel(OnJiaZaiAction);
        return _panel;
    }
    public void ShowWarningPanel(System.Action OnJiaZaiAction)
    {
        this.OnJiaZaiAction = OnJiaZaiAction;
        // Clears state from an earlier show, including any hide callback, so callers must chain
        // SetOnHidePanel after opening.
        isClickJiaZai = false;
        OnHidePanelAction = null;
    }
    public void OnJiaZaiButtonClick()
    {
        // OnExit reads these fields only when its shrink tween finishes, so setting them after
        // HidePanel still takes effect. The retry replaces any chained hide callback.
        HidePanel();
        isClickJiaZai = true;
        SetOnHidePanel(OnJiaZaiAction);
    }    
    public WarningPanel SetOnHidePanel(System.Action OnHidePanelAction)
    {
        this.OnHidePanelAction = OnHidePanelAction;
        return this;
    }

    public override void OnStart()
    {
        thisUIPanelType = UIPanelType.WarningPanel;
        thisWindowsType = UIWindowsType.ParentPause;
        base.OnStart();
    }


    public override void OnEnter()
    {
        base.OnEnter();
        main.localScale = Vector3.zero;
        // Same pop-in as the other dialogs: zero scale to the UIPingMuShiPei factor over half a
        // second.
        LeanTween.scale(main.gameObject, Vector3.one* transform.GetComponentInChildren<UIPingMuShiPei>().GetBiLi(), 0.5f).setEaseOutBack();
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
        LeanTween.scale(main.gameObject, Vector3.zero, 0.5f).setEaseInBack().setOnComplete(() => {
            gameObject.SetActive(false);
            // A hide callback takes precedence; without one, the retry runs only if the button was
            // clicked.
            if (OnHidePanelAction != null)
            {
                OnHidePanelAction();
            }
            else if (OnJiaZaiAction!=null&& isClickJiaZai)
            {
                OnJiaZaiAction();
            }
        });
    }
}
