/*
 * Runs a three-page account deletion flow: Main1 is an intro, Main2 holds the form and a confirm
 * dialog, and Main3 is the done page. LogoutAccountPanel drives the form, calls OpenConfirmPanel
 * with its check, then calls ShowMain(3) on success. ShowMain(3) marks the account deleted, after
 * which the return button loads LoginScene instead of just hiding the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DeleteAccountPanel : BasePanel
{
    /// <summary>
    /// Counts OnEnter calls so that every entry after the first resets to page 1.
    /// </summary>
    private int enterCount = 0;
    /// <summary>
    /// Set only by ShowMain(3); decides whether the return button reloads LoginScene or hides the
    /// panel.
    /// </summary>
    private bool isDeleted = false;


    private GameObject main1;
    private GameObject main2;
    private GameObject main3;
    private void Start()
    {
        main1 = transform.Find("Main1").gameObject;
        main2 = transform.Find("Main2").gameObject;
        main3 = transform.Find("Main3").gameObject;
        main1.transform.Find("NextBtn").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            Gobal.AudioManager.PlaySound(Gobal.ResourcesManager.GetClickUISound());
            ShowMain(2);
        });

        main2.transform.Find("FinishBtn").GetComponent<Button>().onClick.AddListener(delegate ()
        {
        });
        main2.transform.Find("ConfirmPanel/Main/OkBtn").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            Gobal.AudioManager.PlaySound(Gobal.ResourcesManager.GetClickUISound());
            main2.transform.Find("ConfirmPanel").gameObject.SetActive(false);
            main2.transform.Find("Mask/ForgetPanel/UserInput").gameObject.SetActive(true);
            main2.transform.Find("Mask/ForgetPanel/CodeInput").gameObject.SetActive(true);
            // startCheck holds the callback from the first OpenConfirmPanel call; with none
            // stored, OK only closes the dialog.
            if (startCheck != null)
            {
                startCheck();
            }
        });
        main2.transform.Find("ConfirmPanel/Main/CancelBtn").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            Gobal.AudioManager.PlaySound(Gobal.ResourcesManager.GetClickUISound());
            // Cancel restores the inputs hidden by OpenConfirmPanel without running the check.
            main2.transform.Find("ConfirmPanel").gameObject.SetActive(false);
            main2.transform.Find("Mask/ForgetPanel/UserInput").gameObject.SetActive(true);
            main2.transform.Find("Mask/ForgetPanel/CodeInput").gameObject.SetActive(true);
        });

        transform.Find("Top/ReturnBtn").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            Gobal.AudioManager.PlaySound(Gobal.ResourcesManager.GetClickUISound());
            if (isDeleted)
            {
                SceneManager.LoadScene("LoginScene");
            }
            else
            {
                HidePanel();
            }
        });

        main3.transform.Find("Button").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            Gobal.AudioManager.PlaySound(Gobal.ResourcesManager.GetClickUISound());
            SceneManager.LoadScene("LoginScene");
        });
        ShowMain(1);
    }
    System.Action startCheck;
    /// <summary>
    /// Shows the confirm dialog and hides the two input fields under it; both dialog buttons turn
    /// them back on. Only the first callback is kept, so later calls with a different check still
    /// run the first one.
    /// </summary>
    public void OpenConfirmPanel(System.Action check)
    {
        main2.transform.Find("ConfirmPanel").gameObject.SetActive(true);
        main2.transform.Find("Mask/ForgetPanel/UserInput").gameObject.SetActive(false);
        main2.transform.Find("Mask/ForgetPanel/CodeInput").gameObject.SetActive(false);
        if (startCheck == null)
        {
            startCheck = check;
        }
    }
    public void ShowMain(int id)
    {
        main1.gameObject.SetActive(id == 1);
        main2.gameObject.SetActive(id == 2);
        main3.gameObject.SetActive(id == 3);
        // Leaving page 2 closes any dialog left open, so returning to that page starts without it.
        if (main2.gameObject.activeInHierarchy == false)
        {
            main2.transform.Find("ConfirmPanel").gameObject.SetActive(false);
        }
        if (id == 3)
        {
            isDeleted = true;
        }
    }
    #region 生命周期函数
    public override void OnStart()
    {
        thisUIPanelType = UIPanelType.DeleteAccountPanel;
        thisWindowsType = UIWindowsType.ParentPause;
        base.OnStart();
    }
    public override void OnEnter()
    {
        base.OnEnter();
        enterCount++;
        // The first entry is left to Start, which looks up the pages and calls ShowMain(1) itself.
        if (enterCount > 1)
        {
            ShowMain(1);
        }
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
