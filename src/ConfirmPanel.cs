/*
 * A confirmation dialog panel: ShowConfirm fills the title, content, button labels and hint, then
 * rebinds OK and Cancel so each runs its optional callback and then closes the panel through
 * UIManager. OnStart must run first, because it resolves the button and hint references that
 * ShowConfirm uses. UIManager calls OnStart once, when it first creates the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

public class ConfirmPanel : BasePanel {

    private Button okButton;
    private Button cancelButton;
    private Text hint;


    public void ShowConfirm(string title, string content, UnityAction okAction, string okText = "确定", string cancleText="取消", UnityAction cancelAction = null, string hintText = "")
    {
        transform.Find("Title").GetComponent<Text>().text = title;
        transform.Find("Content").GetComponent<Text>().text = content;
        okButton.transform.Find("Text").GetComponent<Text>().text = okText;
        cancelButton.transform.Find("Text").GetComponent<Text>().text = cancleText;
        hint.text = hintText;
        // Clearing first drops the callbacks from earlier calls and the plain close listener added
        // in OnStart, so one click runs only the latest callback and hides the panel once.
        okButton.onClick.RemoveAllListeners();
        okButton.onClick.AddListener(() => {
            if (okAction != null) okAction();
            HidePanel();
        });
        cancelButton.onClick.RemoveAllListeners();
        cancelButton.onClick.AddListener(() => {
            if (cancelAction != null) cancelAction();
            HidePanel();
        });
    }

    public override void OnStart() {
        //初始化面板
        thisUIPanelType = UIPanelType.ConfirmPanel;
        // NonParentPause makes UIManager.ShowPanel pause the panel beneath when this one opens,
        // and makes UIManager.HidePanel resume it on close.
        thisWindowsType = UIWindowsType.NonParentPause;
        okButton = transform.Find("OKButton").GetComponent<Button>();
        cancelButton = transform.Find("CancelButton").GetComponent<Button>();
        hint = transform.Find("Hint").GetComponent<Text>();

        //加入事件并做出响应
        cancelButton.onClick.AddListener(()=> { HidePanel(); });
    }

    public override void OnEnter()
    {
        base.OnEnter ();
    }

    public override void OnPause(BasePanel otherPanel)
    {
        base.OnPause(otherPanel);
    }

    public override void OnResume(BasePanel otherPanel)
    {
        base.OnResume(otherPanel);
    }
    public override void OnExit(Action onCompleted = null)
    {
        base.OnExit(onCompleted);
    }

    public override void HidePanel()
    {
        UIManager.instance.HidePanel(thisUIPanelType);
    }

}
