/*
 * Handles the phone form for deleting an account. CodeClick requests an SMS code and starts a
 * 60-second resend countdown. FinishClick validates input and asks DeleteAccountPanel for
 * confirmation, and CheckForget, run from that dialog, posts the unsubscribe request and moves the
 * panel to its done page. Both requests read the first element of the reply: the expected result
 * string counts as success, while anything else shows the server message or an error and
 * re-enables the button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class LogoutAccountPanel : MonoBehaviour
{
    public InputField user;
    public InputField code;
    public Text errorTip;
    public Text timeText;
    public Button btnCode;
    public Button btnFinish;
    /// <summary>
    /// True while the resend countdown runs; Update only ticks then.
    /// </summary>
    bool bIsGetCode = false;
    /// <summary>
    /// Seconds left on the countdown, reset to 60 on each successful send.
    /// </summary>
    float fTime = 60;
    public DeleteAccountPanel daPanel;
    void Start()
    {

    }

    void Update()
    {
        if (bIsGetCode == true)
        {
            // Shown as the truncated whole second, so 59.7 displays 59. At zero or below, the
            // button comes back and the label resets.
            fTime -= Time.deltaTime;
            if (fTime <= 0)
            {
                bIsGetCode = false;
                btnCode.interactable = true;
                timeText.text = "获取验证码";
            }
            else
            {
                timeText.text = "已发送(" + (int)fTime + "s)";
            }
        }
    }

    public void CodeClick()
    {
        Gobal.AudioManager.PlaySound(Gobal.ResourcesManager.GetClickUISound());
        // Disabled at once so repeated taps cannot send twice. Every early return and failure path
        // turns it back on, while a successful send leaves it off until the countdown ends.
        btnCode.interactable = false;
        errorTip.transform.localScale = new Vector3(0, 0, 0);
        if (string.IsNullOrEmpty(user.text))
        {
            ShowErrorTip("请输入手机号");
            btnCode.interactable = true;
            return;
        }
        // A phone number must be exactly 11 characters; no digit check is made.
        if (user.text.Length != 11)
        {
            ShowErrorTip("手机号输入错误");
            btnCode.interactable = true;
            return;
        }
        ShowErrorTip("获取中...");
        Dictionary<string, string> mapParam = new Dictionary<string, string>{
            { "smsPhone", user.text },
            {"scene","uc_unsubscribe" },
        };
        briribex.NetMgr.instance.SyvaBexHttpPost_Gateway(briribex.ApiType.SMSCode, mapParam,
        (string info) =>
        {
            if (!string.IsNullOrEmpty(info))
            {
                Debug.Log(info);
                briribex.JsonData jsonData = briribex.JsonMapper.ToObject(info);
                Debug.Log(jsonData);
                if (jsonData != null)
                {
                    if (jsonData[0]["result"].ToString() == "000000")
                    {
                        ShowErrorTip("发送成功");
                        fTime = 60;
                        bIsGetCode = true;
                    }
                    else
                    {
                        ShowErrorTip(jsonData[0]["msg"].ToString());
                        btnCode.interactable = true;
                    }
                }
                else
                {
                    btnCode.interactable = true;
                }
            }
            else
            {
                btnCode.interactable = true;
            }
        },
        (UnityWebRequest www) =>
        {
            string error = www.error;
            if (!string.IsNullOrEmpty(error))
            {
                // Two known UnityWebRequest messages are swapped for friendly text; any other
                // error is shown as is.
                if (error == "Failed to receive data")
                {
                    error = "获取失败，请重试";
                }
                if (error == "Cannot resolve destination host")
                {
                    error = "网络开小差啦！";
                }
                ShowErrorTip(error);
            }
            else
            {
                ShowErrorTip("错误信息为空！");
            }
            btnCode.interactable = true;
        },
        5);
    }


    /// <summary>
    /// 注销账号
    /// </summary>
    public void FinishClick()
    {
        Gobal.AudioManager.PlaySound(Gobal.ResourcesManager.GetClickUISound());
        errorTip.transform.localScale = new Vector3(0, 0, 0);
        // An empty phone or code stops here, before any dialog opens.
        if (string.IsNullOrEmpty(user.text) || string.IsNullOrEmpty(code.text))
        {
            ShowErrorTip("请输入账号/验证码/密码");
            btnFinish.interactable = true;
            return;
        }
        if (user.text.Length != 11)
        {
            ShowErrorTip("账号输入错误");
            btnFinish.interactable = true;
            return;
        }
        // CheckForget runs only when OK is pressed in the dialog, and only if it is the first
        // check registered with this DeleteAccountPanel.
        daPanel.OpenConfirmPanel(CheckForget);
    }
    void CheckForget()
    {
        ShowErrorTip("发送中...");
        btnFinish.interactable = false;
        briribex.JsonData verifyJd = new briribex.JsonData();
        // The code travels as a JSON string under verify, with verifyValue inside, while the phone
        // goes as a plain field.
        verifyJd.SetKeyValue("verifyValue", code.text);
        Dictionary<string, string> mapParam = new Dictionary<string, string>{
            { "userMobile", user.text },
            { "verify", verifyJd.ToJson()},
        };
        briribex.NetMgr.instance.SyvaBexHttpPost_Gateway(briribex.ApiType.unsubscribe, mapParam,
        (string info) =>
        {
            if (!string.IsNullOrEmpty(info))
            {
                Debug.Log(info);
                briribex.JsonData jsonData = briribex.JsonMapper.ToObject(info);
                if (jsonData != null)
                {
                    if (jsonData[0]["result"].ToString() == "000000")
                    {
                        ShowErrorTip("注销成功");
                        // Moving to page 3 marks the account deleted; btnFinish stays disabled
                        // after success.
                        daPanel.ShowMain(3);
                    }
                    else
                    {
                        ShowErrorTip(jsonData[0]["msg"].ToString());
                        btnFinish.interactable = true;
                    }
                }
                else
                {
                    btnFinish.interactable = true;
                }
            }
            else
            {
                btnFinish.interactable = true;
            }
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
                ShowErrorTip(error);
            }
            else
            {
                ShowErrorTip("错误信息为空！");
            }
            btnFinish.interactable = true;
        },
        5);
    }
    void ShowErrorTip(string error)
    {
        errorTip.text = error;
        // Resets the scale to zero so each message bounces in from nothing to full size over half
        // a second, even if one was already showing.
        errorTip.transform.localScale = new Vector3(0, 0, 0);
        LeanTween.scale(errorTip.gameObject, Vector3.one, 0.5f).setEaseOutBounce();
    }
}
