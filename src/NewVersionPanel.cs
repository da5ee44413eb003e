/*
 * Shows the new-version dialog and runs the in-app update from it. VersionManager opens it through
 * StaticShowNewVersionPanel with version text, description, force flag and size. The upgrade
 * button then either opens the store page on iPhone or calls Upgrade, directly or after a
 * mobile-data confirmation. Upgrade switches the panel to its progress layout and hands two
 * callbacks to VersionManager.StartDownload: progress reports are cached in
 * currentDownloadFileResult and drawn on the bar, and completion checks that cached result before
 * moving the finished file into place and installing it. One hint line and one clearing coroutine
 * serve every step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using FENVENIA.Framework;
using FENVENIA.Framework.Tool;
using UnityEngine;
using UnityEngine.UI;
using briribex;
using briribex.JalreRiaSdkTool;

/// <summary>
/// 新版本面板
/// </summary>
public class NewVersionPanel : BasePanel
{
    public Transform main;
    public Text titleText;
    public Text contentText;
    public Button upgradeBtn;
    public GameObject upgradeSlider;
    public Text hintText;
    public Image upgradeSliderFg;
    public Text upgradeProgressText;
    public GameObject returnBtn;

    private bool isForceUpdate;
    private int size;
    private SDownloadFileResult currentDownloadFileResult;
    private System.Action tempOnWaitCompleted;
    private System.Action OnHidePanelAction;


    /// <summary>
    /// 提示信息的显示时间
    /// </summary>
    private float tempSecond = 2;

    /// <summary>
    /// 进入界面
    /// </summary>
    public static NewVersionPanel StaticShowNewVersionPanel(string versionNum, string describe, bool isForceUpdate, int size)
    {
        // ShowPanel's result is cast with as, so the panel registered for NewVersionPanel must be
        // this class for the next call to work.
        var _panel = UIManager.instance.ShowPanel(UIPanelType.NewVersionPanel) as NewVersionPanel;
        _panel.ShowNewVersionPanel(versionNum,describe,isForceUpdate,size);
        return _panel;
    }
    public void ShowNewVersionPanel(string versionNum, string describe, bool isForceUpdate, int size)
    {
        // isForceUpdate decides whether the return button is offered in the download layout; size
        // is used only in the mobile-data confirmation.
        this.isForceUpdate = isForceUpdate;
        this.size = size;
        titleText.text = versionNum;
        contentText.text = describe;
        // Every show starts in the download layout, whatever state an earlier show left behind.
        SetRole(0);

    }

    /// <summary>
    /// 设置显示的界面
    /// 0、下载状态
    /// 1、更新状态
    /// </summary>
    /// <param name="index">Index.</param>
    void SetRole(int index)
    {
        // Layout 0 offers the upgrade button, and the return button only when the update is
        // optional. Layout 1 shows the progress bar reset to 0% with a lasting hint and no way
        // back. Any other index changes nothing.
        if (index == 0)
        {
            upgradeBtn.gameObject.SetActive(true);
            upgradeSlider.gameObject.SetActive(false);
            returnBtn.SetActive(!isForceUpdate);
        }
        else if (index == 1)
        {
            upgradeBtn.gameObject.SetActive(false);
            upgradeSlider.gameObject.SetActive(true);
            upgradeSliderFg.fillAmount = 0;
            upgradeProgressText.text = "0%";
            ChangeHintText("更新中...", 0);
            returnBtn.SetActive(false);
        }
    }

    /// <summary>
    /// 升级按钮
    /// </summary>
    public void OnUpgradeButtonClick()
    {
        if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // On iPhone the update goes through the store, so no download is started here.
            JalreRiaSdkMgr.instance.openUrl("https://itunes.apple.com/cn/app/idYOUR_APP_ID");
            return;
        }
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("没有联网！！！");
            // The 2 makes this hint disappear after two seconds.
            ChangeHintText("没有网络的异次元...",2);
            return;
        }
      
        
        if(Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            // Wi-Fi needs no confirmation and falls through to Upgrade.
            Debug.Log("使用Wi-Fi！！！");
            
        }
        if(Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            Debug.Log("使用移动网络！！！");
            // On mobile data Upgrade becomes the confirm callback, so the download starts only if
            // the user accepts the prompt showing the size in readable form.
            DownloadConfirmPanel.StaticShowDownloadConfirmPanel(Upgrade,FENVENIA.Framework.Util.HumanReadableFilesize(Convert.ToDouble(size)));
            return;
        }
        // Reached for Wi-Fi and for any other reachability value that is not mobile data.
        Upgrade();
    }


    void Upgrade()
    {
        // The progress layout is set before the download starts so the first progress report draws
        // on a reset bar.
        SetRole(1);
        VersionManager.instance.StartDownload(progress => {
            OnDownloadProgress(progress);
        }, (code) => {
            OnDownloadComplete(code);
        });
    }

    void OnDownloadComplete(int code)
    {
        Debug.Log(" 更新完成！code： " + code + " VersionManager.instance.apkStoragePath:" + VersionManager.instance.apkStoragePath);
        // 200 and 206 are the HTTP success and partial-content statuses; any other code is handled
        // as a failure.
        if (code == 200 || code == 206)
        {
            //下载完成检查文件大小能否匹配，
            if (currentDownloadFileResult.downloadedLength == currentDownloadFileResult.contentLength)
            {
                // The size check above uses the last progress report; if none arrived, both
                // lengths are zero and still match. When a file with the .tmp suffix exists next
                // to the target, it replaces any older file at apkStoragePath, which must be
                // deleted first because File.Move does not overwrite.
                var tempFileName = VersionManager.instance.apkStoragePath + ".tmp";
                if (File.Exists(tempFileName))
                {
                    if (File.Exists(VersionManager.instance.apkStoragePath))
                    {
                        File.Delete(VersionManager.instance.apkStoragePath);
                    }
                    File.Move(tempFileName, VersionManager.instance.apkStoragePath);
                }
               
                Debug.Log(" 1更新完成！code： " + code + " VersionManager.instance.apkStoragePath:" + VersionManager.instance.apkStoragePath);
                // Installation is handed to the SDK with the final path, so the rename must finish
                // before this call.
                JalreRiaSdkMgr.instance.MyInstallApkLibrary(VersionManager.instance.apkStoragePath);
                Debug.Log(" 3更新完成！code： " + code + " VersionManager.instance.apkStoragePath:" + VersionManager.instance.apkStoragePath);
                // A zero time keeps this message on screen.
                ChangeHintText("更新完成,正在重新安装！<color=Red>如果升级失败</color>，请卸载后重装！", 0, null);
            }
            else
            {
                OnDownloadError();
            }
        }
        else
        {
            OnDownloadError();
        }
    }

    void OnDownloadProgress(SDownloadFileResult downloadFileResult)
    {
        // Cached so OnDownloadComplete can compare the last reported lengths.
        currentDownloadFileResult = downloadFileResult;
        // Float division gives the fraction done: for 5000000 of 20000000 the bar fills to 0.25
        // and the label reads 25%.
        float progress = (float)downloadFileResult.downloadedLength / downloadFileResult.contentLength;
        upgradeSliderFg.fillAmount = progress;
        upgradeProgressText.text = Mathf.FloorToInt(progress*100) + "%";
        string tempHintStr = string.Format("更新中...{0}/{1}", downloadFileResult.downloadedLengthStr, downloadFileResult.contentLengthStr);
        // Zero time keeps the hint until the next report replaces it.
        ChangeHintText(tempHintStr, 0);
    }

    void OnDownloadError()
    {
        // This hint clears after two seconds.
        ChangeHintText("下载失败，请重试", 2);
        SetRole(0);
        // Overrides SetRole(0), so after a failed download the return button stays hidden even for
        // an optional update.
        returnBtn.SetActive(false);
    }

    /// <summary>
    /// 修改信息的显示
    /// </summary>
    /// <param name="text">提示信息</param>
    /// <param name="tempSecond">显示时间</param>
    void ChangeHintText(string text, float tempSecond, System.Action OnWaitCompleted = null)
    {
        // Each call replaces the text, the duration and the callback left by the previous call.
        hintText.text = text;
        this.tempSecond = tempSecond;
        tempOnWaitCompleted = OnWaitCompleted;
        // Stopping by name cancels the earlier clear-timer, which was also started by name, so it
        // cannot blank this new text. With zero seconds the text stays until replaced and the
        // callback is never run.
        StopCoroutine("IEShowHintText");
        if (tempSecond == 0)
        {
            return;
        }
        StartCoroutine("IEShowHintText");
    }

    /// <summary>
    /// 清除显示的文本
    /// </summary>
    /// <returns>The show hint text.</returns>
    IEnumerator IEShowHintText()
    {
        // Reads the tempSecond field, not a parameter, so the wait is whatever the starting call
        // stored.
        WaitForSeconds wait = new WaitForSeconds(tempSecond);
        yield return wait;
        hintText.text = string.Empty;
        if (tempOnWaitCompleted != null)
        {
            tempOnWaitCompleted();
        }
    }
    public NewVersionPanel SetOnHidePanel(System.Action OnHidePanelAction)
    {
        // Returns this so a caller can chain it onto StaticShowNewVersionPanel, as VersionManager
        // does.
        this.OnHidePanelAction = OnHidePanelAction;
        return this;
    }

    public override void OnStart()
    {
        thisUIPanelType = UIPanelType.NewVersionPanel;
        thisWindowsType = UIWindowsType.ParentPause;
    }


    public override void OnEnter()
    {
        base.OnEnter();
        main.localScale = Vector3.zero;
        // Pops the dialog in from zero scale over half a second to one times the factor from the
        // child UIPingMuShiPei component.
        LeanTween.scale(main.gameObject, Vector3.one * transform.GetComponentInChildren<UIPingMuShiPei>().GetBiLi(), 0.5f).setEaseOutBack();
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
        // Shrinks the dialog, then deactivates it and runs the hide callback, both only after the
        // tween ends.
        LeanTween.scale(main.gameObject, Vector3.zero, 0.5f).setEaseInBack().setOnComplete(() => {
            gameObject.SetActive(false);
            if (OnHidePanelAction != null)
            {
                OnHidePanelAction();
            }
        });
    }
}
