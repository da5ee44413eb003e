/*
 * Keeps two persistent agreement counters and decides when the agreement dialogs appear. Each
 * counter loads lazily from PlayerPrefs and is saved on every write; ProtocolPanel's agree buttons
 * increment them. A single static instance serves all callers.
 */
using FENVENIA.Framework;
using FENVENIA.Framework.Tool;
using UnityEngine;
using briribex;

public class ProtocolMgr
{

    public const string onceKey = "once";
    public const string threeTimeKey = "threeTime";
    /// <summary>
    /// -1 marks a value not yet loaded; stored counters start at 0 and only grow.
    /// </summary>
    private int _onceValue = -1;
    public int onceValue
    {
        get
        {
            if (_onceValue == -1)
            {
                _onceValue = PlayerPrefs.GetInt(onceKey, 0);
            }
            return _onceValue;
        }
        set
        {
            _onceValue = value;
            // Saved at once so the count survives a crash or forced quit.
            PlayerPrefs.SetInt(onceKey, _onceValue);
            PlayerPrefs.Save();
        }
    }

    private int _threeTimeValue = -1;
    /// <summary>
    /// Set after the first ShowThreeTimePanel call, so later calls in the same run pass straight to
    /// the action.
    /// </summary>
    private bool isCountOpen;
    public int threeTimeValue
    {
        get
        {
            if (_threeTimeValue == -1)
            {
                _threeTimeValue = PlayerPrefs.GetInt(threeTimeKey, 0);
            }
            return _threeTimeValue;
        }
        set
        {
            _threeTimeValue = value;
            PlayerPrefs.SetInt(threeTimeKey, _threeTimeValue);
            PlayerPrefs.Save();
        }
    }

    private static readonly ProtocolMgr _instance = new ProtocolMgr();
    public static ProtocolMgr instance
    {
        get
        {
            return _instance;
        }
    }


    public void ShowOncePanel()
    {
        // Shown only while the counter is 0; agreeing raises it, so it never shows again.
        if (onceValue == 0)
        {
            UIManager.instance.ShowPanel(UIPanelType.ProtocolPanel).ToClass<ProtocolPanel>().ShowOncePanel();
        }
    }

    public void ShowThreeTimePanel(System.Action onAgreeAction)
    {
        if(isCountOpen)
        {
            onAgreeAction();
            return;
        }
        // The dialog appears when the count is a multiple of 3, and other runs just count.
        // Starting at 0: dialog, and agreeing makes 1; next run 1 becomes 2; next run 2 becomes 3;
        // the run after sees 3 and shows the dialog again.
        if(threeTimeValue%3 == 0)
        {
            UIManager.instance.ShowPanel(UIPanelType.ProtocolPanel).ToClass<ProtocolPanel>().ShowThreeTimePanel(onAgreeAction);
        }
        else
        {
            threeTimeValue++;
            onAgreeAction();
        }
        isCountOpen = true;
    }

    public void OnPolicyBtnClick()
    {
        Gobal.AudioManager.PlaySound(Gobal.ResourcesManager.GetClickUISound());
        // Both buttons open the same web page.
        briribex.JalreRiaSdkTool.JalreRiaSdkMgr.instance.openWebView("https://appapi.learning.example/ysxy2020-3d.html", -1);
    }
    public void OnProtocolBtnClick()
    {
        Gobal.AudioManager.PlaySound(Gobal.ResourcesManager.GetClickUISound());
        briribex.JalreRiaSdkTool.JalreRiaSdkMgr.instance.openWebView("https://appapi.learning.example/ysxy2020-3d.html", -1);
    }
}
