/*
 * Validates the two login fields, waits for the version check, and posts the credentials. On
 * success it stores the username and token, saves the password, runs OnLoginSucceedAction, and
 * leads through the protocol panel into the loading state. isLogining and the canvas group's
 * raycast blocking keep a second login from starting while one is in flight. ChangeHintText and
 * its coroutine show status messages that clear after a set time, or stay when given zero.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using briribex.JalreRiaSdkTool;

namespace briribex
{
public class LoginPanel : BasePanel
{
    /// <summary>
    /// Static, so it fires for every subscriber, across all LoginPanel instances, once per
    /// successful login.
    /// </summary>
    public static System.Action OnLoginSucceedAction;
    //版本号文本
    public Text versionText;
    //账号输入框
    public MobileInputField inputFieldU;
    //密码输入框
    public MobileInputField inputFieldP;
    //提示文本
    public Text hintText;
    //记住账户的键
    const string RemberAccountKey = "RemberAccount";
    //记住密码的键
    const string RemberPasswordKey = "RemberPassword";
    //加载中的gameobj
    public GameObject loadingGo;
    /// <summary>
    /// Set when a request starts and cleared on every reply, error or failure path, so taps in
    /// between are ignored.
    /// </summary>
    bool isLogining;
    private void Start()
    {
        hintText.text = string.Empty;
        VersionManager.instance.StartCheckVersion();
        loadingGo.gameObject.SetActive(false);
    }


    //登录按钮点击事件
    public void OnLoginButtonClick()
    {
        if (isLogining) { return; }
        if (string.IsNullOrEmpty(inputFieldU.text))
        {
            ChangeHintText("输入账号为空！", 2);
            return;
        }
        else if (string.IsNullOrEmpty(inputFieldP.text))
        {
            ChangeHintText("输入密码为空！", 2);
            return;
        }
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("没有联网！！！");
            // Without a network, the warning panel is given this method as its retry, and hiding
            // it clears isLogining.
            WarningPanel.StaticShowWarningPanel(OnLoginButtonClick);
            WarningPanel.StaticShowWarningPanel(OnLoginButtonClick).SetOnHidePanel(() => { isLogining = false; });
            return;
        }
        ChangeHintText("正在登录...", 0);
        isLogining = true;

        // The account is saved before the request; the password is saved only after a successful
        // reply.
        PlayerPrefs.SetString(RemberAccountKey, inputFieldU.text);

        StartCoroutine(StartLogin(inputFieldU.text, inputFieldP.text));
    }
    /// <summary>
    /// 开始进行登录操作
    /// </summary>
    /// <param name="loginName">登录账户名称</param>
    /// <param name="loginPassword">登录账户密码</param>
    IEnumerator StartLogin(string loginName, string loginPassword)
    {
        // Blocks clicks on the panel for the whole request; each failure path and the jump
        // coroutine turn them back on.
        myCanvasGroup.blocksRaycasts = false;
        // If the check has not started, it starts here. If it is running, login waits until its
        // state reaches Checked before posting.
        if (VersionManager.instance.GetCurrentCheckVersionState() == VersionManager.CheckVersionState.NotYetChecked)
        {
            ChangeHintText("正在检查更新，请稍等...", 0);
            VersionManager.instance.StartCheckVersion();
        }
        if (VersionManager.instance.GetCurrentCheckVersionState() == VersionManager.CheckVersionState.Checking)
        {
            ChangeHintText("正在检查更新，请稍等...", 0);
            yield return new WaitUntil(() => VersionManager.instance.GetCurrentCheckVersionState() == VersionManager.CheckVersionState.Checked);
        }
        Dictionary<string, string> mapParam = new Dictionary<string, string>{
            { "userMobile", loginName },
            { "userLoginpwd", loginPassword },
            { "userFlag",GatewayMgr.userFlag},
        };
        NetMgr.instance.SyvaBexHttpPost_Gateway(ApiType.getLogin, mapParam,
        (string info) =>
        {
            if (!string.IsNullOrEmpty(info))
            {
                JsonData jsonData = JsonMapper.ToObject(info);
                if (jsonData != null)
                {
                    if (jsonData[0]["result"].ToString() == "000000")
                    {
                        Debug.Log("登录成功" + loginName);
                        Gobal.username = loginName;
                        if (OnLoginSucceedAction != null)
                        {
                            OnLoginSucceedAction();
                        }

                        PlayerPrefs.SetString(RemberPasswordKey, inputFieldP.text);
                        // The coroutine first waits half a second, so the token set just below is
                        // stored before any of its later steps run.
                        StartCoroutine(IEJumpToARScene());
                        GatewayMgr.token = jsonData[0]["data"]["token"].ToString();
                        ChangeHintText("登录成功", 2);

                    }
                    else
                    {
                        myCanvasGroup.blocksRaycasts = true;
                        ChangeHintText(jsonData[0]["msg"].ToString(), 2);
                    }
                }
                else
                {
                    OnLoginFailed();
                }
            }
            else
            {
                OnLoginFailed();
            }
            isLogining = false;
        },
        (UnityWebRequest www) =>
        {
            string error = www.error;
            if (!string.IsNullOrEmpty(error))
            {
                if (error == "Failed to receive data")
                {
                    error = "获取失败，请重试";
                }
                if (error == "Cannot resolve destination host")
                {
                    error = "网络开小差啦！";
                }
                // Besides the two exact messages, any error containing unknown, in any letter
                // case, is shown as the network message.
                if (error.ToUpper().Contains("UNKNOWN"))
                {
                    error = "网络开小差啦！";
                }
                ChangeHintText(error, 2);
            }
            else
            {
                ChangeHintText("错误信息为空！", 2);
            }
            myCanvasGroup.blocksRaycasts = true;
            isLogining = false;
        },
        5);
    }

    void OnLoginFailed()
    {
        isLogining = false;
        myCanvasGroup.blocksRaycasts = true;
        ChangeHintText("网络连接超时,请重试！", 2);
    }

    public void OnRegisterButtonClick()
    {
        Invoke("JumpRegister", 0.3f);
    }
    void JumpRegister()
    {
        JalreRiaSdkMgr.instance.openWebView("http://wap.example/User/Register.aspx?redirectURL=", -1);
    }

    /// <summary>
    ///改变提示文本，value为 0 时不自动清除
    /// </summary>
    /// <param name="text"></param>
    /// <param name="tempSecond"></param>
    void ChangeHintText(string text, float tempSecond, System.Action OnWaitCompleted = null)
    {
        hintText.text = text;
        this.tempSecond = tempSecond;
        tempOnWaitCompleted = OnWaitCompleted;
        // Stopping by name only stops coroutines started by name, which is why IEShowHintText is
        // also started with a string. A new message cancels the pending clear of the old one.
        StopCoroutine("IEShowHintText");
        // Zero leaves the text until the next call, as with the in-progress messages.
        if (tempSecond == 0)
        {
            return;
        }
        StartCoroutine("IEShowHintText");
    }
    System.Action tempOnWaitCompleted;
    float tempSecond = 2;
    /// <summary>
    /// 显示错误提示
    /// </summary>
    IEnumerator IEShowHintText()
    {
        // Reads tempSecond when the coroutine starts, so ChangeHintText(text, 2) clears the text
        // two seconds later and then runs any stored callback.
        WaitForSeconds wait = new WaitForSeconds(tempSecond);
        yield return wait;
        hintText.text = string.Empty;
        if (tempOnWaitCompleted != null)
        {
            tempOnWaitCompleted();
        }
    }
    /// <summary>
    /// 跳转到AR场景
    /// </summary>
    private IEnumerator IEJumpToARScene()
    {
        yield return new WaitForSeconds(0.5f);
        myCanvasGroup.blocksRaycasts = true;
        inputFieldU.gameObject.SetActive(false);
        inputFieldP.gameObject.SetActive(false);
        // The callback runs when ProtocolMgr is done with its panel; it shows loadingGo and turns
        // the screen to landscape.
        ProtocolMgr.instance.ShowThreeTimePanel(() =>
         {
             inputFieldU.gameObject.SetActive(false);
             inputFieldP.gameObject.SetActive(false);
             loadingGo.SetActive(true);
             Screen.orientation = ScreenOrientation.LandscapeLeft;
         });
    }
    public void JumpToARScene2()
    {
        // Loads the scene at build index 1.
        SceneManager.LoadScene(1);
    }

    #region 生命周期函数
    public override void OnStart()
    {
        thisUIPanelType = UIPanelType.LoginPanel;
        thisWindowsType = UIWindowsType.ParentPause;
    }

    public override void OnEnter()
    {
        base.OnEnter();
        versionText.text = "v" + Application.version;
        inputFieldU.text = PlayerPrefs.GetString(RemberAccountKey, string.Empty);
        inputFieldP.text = PlayerPrefs.GetString(RemberPasswordKey, string.Empty);
    }

    public override void OnPause(BasePanel otherPanel)
    {
        base.OnPause(otherPanel);
        // Hides the inputs whenever another panel covers this one; OnResume brings them back.
        inputFieldU.gameObject.SetActive(false);
        inputFieldP.gameObject.SetActive(false);
    }

    public override void OnResume(BasePanel otherPanel)
    {
        base.OnResume(otherPanel);
        // Once loadingGo is active after a login, the inputs stay hidden when the panel resumes.
        if (loadingGo.activeInHierarchy == false)
        {
            inputFieldU.gameObject.SetActive(true);
            inputFieldP.gameObject.SetActive(true);
        }
    }

    public override void OnExit(System.Action onCompleted = null)
    {
        base.OnExit(onCompleted);
    }
    #endregion
}
}
