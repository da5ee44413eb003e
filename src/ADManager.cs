/*
 * Routes rewarded-video requests and reports a successful view to TalkingData, keyed by the ad
 * type stored when the request was made. ShowViedo records the type, and OnViedoPlaySuccess reads
 * it back to choose which event to send, so the type must be set before the callback runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ADManager : MonoBehaviour
{
    /// <summary>
    /// Each new instance sets this in Awake, so the last one created wins.
    /// </summary>
    public static ADManager instance = null;

    private AdType currentAdType;
    /// <summary>
    /// Stays at 1 and is only used in log output.
    /// </summary>
    private int currentAdIndex = 1;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        StartCoroutine(ADInit());
    }

    IEnumerator ADInit()
    {
        yield return null;
    }

    //播放视频广告
    public void ShowViedo(AdType adType)
    {
        currentAdType = adType;
        Debug.Log("开始播放广告" + "currentAdType:" + currentAdType + " " + "currentAdIndex:" + currentAdIndex);
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            // In the Unity editor the success path runs at once; on other platforms this method
            // does nothing further.
            OnViedoPlaySuccess();
        }
    }

    void OnViedoPlaySuccess()
    {
        Debug.Log("播放广告成功回调" + "currentAdType:" + currentAdType + " " + "currentAdIndex:" + currentAdIndex);
        //根据AdType进行界面修改
        switch (currentAdType)
        {
            //看广告复活
            case AdType.Revive:
                TalkingDataGA.OnEvent("成功看广告进行复活", new Dictionary<string, object>());
                Debug.Log("成功看广告进行复活TalkingData");
                break;

            //双倍奖励
            case AdType.DoubleReward:
                TalkingDataGA.OnEvent("成功看广告进行双倍奖励", new Dictionary<string, object>());
                Debug.Log("成功看广告进行双倍奖励TalkingData");
                break;

            // Ad types other than Revive and DoubleReward send no event.
            default:
                break;
        }
    }
}
