/*
 * Checks the server for a newer app version and drives the download of the update package.
 * StartCheckVersion posts client info through NetMgr and, when an update is reported, stores its
 * URL, version text and notes in fields that StartGetFileSize and StartDownload read later, so a
 * check that found an update must come first. The file size is fetched before NewVersionPanel is
 * shown, and that panel's upgrade button later calls StartDownload. currentCheckVersionState
 * records progress for other code to poll, and connection problems go through WarningPanel, whose
 * retry button re-runs the failed step.
 */
using System;
using System.Collections.Generic;

using FENVENIA.Framework;
using FENVENIA.Framework.Tool;
using UnityEngine;
using UnityEngine.Networking;
using briribex;

namespace briribex
{
    /// <summary>
    /// 版本管理
    /// </summary>
    public class VersionManager
    {
        /// <summary>
        /// Passed unchanged to every UnityWeb request.
        /// </summary>
        const int TIMEOUT = 10000;

        private static readonly VersionManager _instance = new VersionManager();
        /// <summary>
        /// 当前检查版本的状态
        /// </summary>
        public enum CheckVersionState
        {
            NotYetChecked,//还没有检查
            Checking,//正在检查
            Checked,//已经检查过了
        }
        private string downloadUrl;
        private string versionNum;
        private string description;
        private bool forceUpgrade;
        /// <summary>
        /// Starts as NotYetChecked, the first enum member.
        /// </summary>
        private CheckVersionState currentCheckVersionState;

        public CheckVersionState GetCurrentCheckVersionState()
        {
            return currentCheckVersionState;
        }

        private VersionManager()
        {
          
        }
        public static VersionManager instance
        {
            get
            {
                return _instance;
            }
        }
        private FENVENIA.Framework.UnityWeb _webDownload;
        private FENVENIA.Framework.UnityWeb webDownload
        {
            get
            {
                if (_webDownload == null)
                {
                    // Created on first use because the UnityWeb component needs a GameObject to
                    // live on.
                    GameObject _go = new GameObject("_WebDownload");
                    
                    _webDownload = _go.AddComponent<UnityWeb>();
                }
                return _webDownload;
            }
        }

        private string _apkStoragePath;
        public string apkStoragePath
        {
            get
            {
                if (_apkStoragePath == null)
                {
                    // Fixed file name under persistentDataPath; NewVersionPanel also looks for
                    // this path with .tmp appended.
                    _apkStoragePath = Application.persistentDataPath + "/ExampleFireAR.apk";
                }
                return _apkStoragePath;
            }
        }




        //判断版本是否更新
        public void StartCheckVersion()
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                Debug.Log("没有联网！！！");
                // The retry re-runs this method. The chained hide callback resets the state, but
                // clicking retry replaces that callback with the retry itself.
                WarningPanel.StaticShowWarningPanel(StartCheckVersion)
                    .SetOnHidePanel(()=> {
                    currentCheckVersionState = CheckVersionState.NotYetChecked;
                });
                return;
            }
            // Set before the request so anyone polling sees the check as running.
            currentCheckVersionState = CheckVersionState.Checking;
            Dictionary<string, string> tempDic = new Dictionary<string, string>() {
                { "clttypeCode",AppInfo.appTypeCode},
                {"clttypeTerminal",AppInfo.appTerminalType },
                {"cltverCode",AppInfo.appVersion },
            };

        

            System.Action<string> OnSucceedAction = (info) =>
            {
                Debug.Log(info);
                JsonData data = JsonMapper.ToObject(info);
                if (data != null)
                {
                    // Only result 000000 in the first element counts as success; every failure
                    // path marks the check as Checked, so it is treated as finished.
                    if (data[0]["result"].ToString() == "000000")
                    {
                        JsonData mData = data[0]["data"];
                        // N means no update; any other value is handled as an update.
                        if (mData["updateType"].ToString() == "N")
                        {
                            Debug.Log("版本检测完成,不需要强制更新!");
                            currentCheckVersionState = CheckVersionState.Checked;
                        }
                        else
                        {
                            downloadUrl = mData["cltverAddress"].ToString();
                            versionNum = mData["cltverCode"].ToString();
                            description = mData["cltverMemo"].ToString();
                            // Every reported update is treated as forced, so the hide callbacks
                            // below never mark the check as Checked and the state stays Checking.
                            forceUpgrade = true;
                            // Editor runs take the same size-fetch path as Android.
                            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
                            {
                                StartGetFileSize();
                            }
                            if (Application.platform == RuntimePlatform.Android)
                            {
                                Debug.Log("安卓端，版本检测完成,有新版本!开始获取文件大小");
                                StartGetFileSize();
                            }
                            //苹果端自行通知
                            else if (Application.platform == RuntimePlatform.IPhonePlayer)
                            {
                                Debug.Log("苹果端，版本检测完成,有新版本!开始弹升级窗口！");
                                // On iPhone the size is not fetched and 1 is passed;
                                // NewVersionPanel sends iPhone users to the store and never shows
                                // the size.
                                NewVersionPanel.StaticShowNewVersionPanel(versionNum,
                                    description,
                                    forceUpgrade,
                                    1).SetOnHidePanel(()=> {

                                        if (!forceUpgrade)
                                        {
                                            currentCheckVersionState = CheckVersionState.Checked;
                                            
                                        }
                                    });
                            }
                        }

                    }
                    else
                    {
                        Debug.Log("版本检测失败");
                        currentCheckVersionState = CheckVersionState.Checked;                      
                    }
                }
                else
                {
                    Debug.Log("版本检测失败");
                    currentCheckVersionState = CheckVersionState.Checked;
                }
            };
            // A transport failure also ends the check as Checked.
            System.Action<UnityWebRequest> OnFailedAction = (res) =>
            {
                Debug.Log("版本检测失败");
                currentCheckVersionState = CheckVersionState.Checked;

            };

            NetMgr.instance.SyvaBexHttpPost_Gateway(ApiType.getAppVersion, tempDic, OnSucceedAction, OnFailedAction, 1);

        }

        //获取文件的大小 
        void StartGetFileSize()
        {
            // Same offline handling as the check, with this method as the retry.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                Debug.Log("没有联网！！！");
                WarningPanel.StaticShowWarningPanel(StartGetFileSize)
                    .SetOnHidePanel(() => {
                        currentCheckVersionState = CheckVersionState.NotYetChecked;
                    });
                return;
            }
            // The callback receives an ok flag, a code and the size; only ok decides the branch.
            webDownload.DownloadFileSize(downloadUrl, TIMEOUT, (ok, code, size) =>
            {
                Debug.Log(downloadUrl + "  ok:" + ok + " code:" + code + " size:" + size);
                if (ok)
                {
                    NewVersionPanel.StaticShowNewVersionPanel(versionNum,
                        description,
                        forceUpgrade,
                        size).SetOnHidePanel(() => {
                            if (!forceUpgrade)
                            {
                                currentCheckVersionState = CheckVersionState.Checked;
                            }
                        });
                }
                else
                {
                    // On failure the state returns to Checking and the warning's retry asks for
                    // the size again; no hide callback is chained here.
                    currentCheckVersionState = CheckVersionState.Checking;
                    WarningPanel.StaticShowWarningPanel(StartGetFileSize);
                }
            });
        }






        # region 下载管理
        //开始下载
        public void StartDownload(
            System.Action<SDownloadFileResult> OnProgress,
            System.Action<int> OnComplete)
        {
            // Reuses the URL from the last check and writes to apkStoragePath; progress and
            // completion go straight to the caller's callbacks.
            webDownload.DownloadFile(
              downloadUrl,
              apkStoragePath,
              TIMEOUT,
              OnProgress,
              OnComplete);
        }

        #endregion

    }



}
