using UnityEngine;

namespace briribex.JalreRiaSdkTool
{
    /// <summary>
    /// Hands requests to the app's Android side (the activity's methods of the same names).
    /// </summary>
    public class JalreRiaSdkMgr
    {
        private static readonly JalreRiaSdkMgr _instance = new JalreRiaSdkMgr();

        public static JalreRiaSdkMgr instance
        {
            get
            {
                return _instance;
            }
        }

        private AndroidJavaObject currentActivity
        {
            get
            {
                AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                return unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            }
        }

        public void openWebView(string url, int reqId)
        {
            currentActivity.Call("openWebView", url, reqId);
        }

        public void openUrl(string url)
        {
            currentActivity.Call("openUrl", url);
        }

        public void openTuXiaoCao(string appId, string userName, string nickName, string avatarUrl, string userId)
        {
            currentActivity.Call("openTuXiaoCao", appId, userName, nickName, avatarUrl, userId);
        }

        public void MyInstallApkLibrary(string path)
        {
            currentActivity.Call("MyInstallApkLibrary", path);
        }
    }
}
