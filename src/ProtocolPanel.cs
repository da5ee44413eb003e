/*
 * Hosts the two agreement dialogs that ProtocolMgr requests. Awake finds the OncePanel,
 * OncePanelNext and ThreeTimePanel children by name and wires every button, so those children and
 * their named buttons must exist. ShowOncePanel and ShowThreeTimePanel each activate one dialog
 * and hide the others. Agree buttons update ProtocolMgr's counters, and the decline paths end the
 * application.
 */
using FENVENIA.Framework;
using FENVENIA.Framework.Tool;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ProtocolPanel : BasePanel
{
    private GameObject oncePanel;
    private GameObject oncePanelNext;
    private GameObject threeTimePanel;
    private System.Action onAgreeAction;

    private void Awake()
    {
        oncePanel = transform.Find("OncePanel").gameObject;
        oncePanelNext = transform.Find("OncePanelNext").gameObject;
        threeTimePanel = transform.Find("ThreeTimePanel").gameObject;
        // Explicit UnityAction delegates bind the singleton's methods as listeners.
        UnityAction policyAction = ProtocolMgr.instance.OnPolicyBtnClick;
        oncePanel.transform.Find("policyBtn").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(policyAction);
        UnityAction protocolAction = ProtocolMgr.instance.OnProtocolBtnClick;
        oncePanel.transform.Find("protocolBtn").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(protocolAction);
        oncePanel.transform.Find("AgreeBtn").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
        {
            Gobal.AudioManager.PlaySound(Gobal.ResourcesManager.GetClickUISound());
            // The counter rises after hiding; once it is nonzero ProtocolMgr never shows this
            // dialog again.
            HidePanel();
            ProtocolMgr.instance.onceValue++;
        });
        oncePanel.transform.Find("NotAgreeBtn").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
        {
            Gobal.AudioManager.PlaySound(Gobal.ResourcesManager.GetClickUISound());
            // Declining first opens a second confirmation layer instead of quitting.
            oncePanelNext.SetActive(true);
        });
        oncePanelNext.transform.Find("AgreeBtn").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
        {
            Gobal.AudioManager.PlaySound(Gobal.ResourcesManager.GetClickUISound());
            // Agreeing here only closes the second layer and returns to the first dialog; nothing
            // is counted.
            oncePanelNext.SetActive(false);
        });
        oncePanelNext.transform.Find("NotAgreeBtn").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
        {
            Gobal.AudioManager.PlaySound(Gobal.ResourcesManager.GetClickUISound());
            Application.Quit();
        });

        threeTimePanel.transform.Find("policyBtn").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(ProtocolMgr.instance.OnPolicyBtnClick);
        // Both policy buttons open the policy page.
        threeTimePanel.transform.Find("policyBtn (1)").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(ProtocolMgr.instance.OnPolicyBtnClick);
        threeTimePanel.transform.Find("AgreeBtn").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
        {
            Gobal.AudioManager.PlaySound(Gobal.ResourcesManager.GetClickUISound());
            // The counter rises before the callback runs, so the next multiple-of-3 check already
            // sees this agreement.
            ProtocolMgr.instance.threeTimeValue++;
            // Null when ShowThreeTimePanel was never called.
            if(onAgreeAction!= null)
            {
                onAgreeAction();
            }
            HidePanel();
        });
        threeTimePanel.transform.Find("NotAgreeBtn").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
        {
            Gobal.AudioManager.PlaySound(Gobal.ResourcesManager.GetClickUISound());
            // Declining ends the application; in the editor Application.Quit does nothing.
            Application.Quit();
        });
    }

    public void ShowOncePanel()
    {
        oncePanel.gameObject.SetActive(true);
        oncePanelNext.gameObject.SetActive(false);
        threeTimePanel.gameObject.SetActive(false);
    }

    public void ShowThreeTimePanel(System.Action onAgreeAction)
    {
        // Stored for the agree button and replaced on each call.
        this.onAgreeAction = onAgreeAction;
        oncePanel.gameObject.SetActive(false);
        oncePanelNext.gameObject.SetActive(false);
        threeTimePanel.gameObject.SetActive(true);
    }


    public override void OnStart()
    {
        thisUIPanelType = UIPanelType.ProtocolPanel;
        thisWindowsType = UIWindowsType.ParentPause;
        base.OnStart();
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


}
