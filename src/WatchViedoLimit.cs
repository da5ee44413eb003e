/*
 * Decides whether a video may be watched by fetching the current time from a remote server and
 * checking it against a saved JSON record of the last watch time and that day's count. JudgeShow
 * starts a coroutine chain that requests the time, parses it, then tests the minimum interval and
 * the daily limit. If both pass, the caller receives the updated JSON record to store; otherwise
 * the failure callback runs. A failed request starts a new request with the same arguments.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
/// <summary>
/// 用于控制观看视频次数的类
/// </summary>
public class WatchViedoLimit : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it is null before any instance has awoken, and the last object to run
    /// Awake replaces it.
    /// </summary>
    public static WatchViedoLimit instance;
    private void Awake()
    {
        instance = this;
    }
    /// <param name="callbackFailed">失败时的回调函数</param>
    /// <param name="callbackSucceed">成功时的回调函数</param>
    public void JudgeShow(string content,int limit, float min, Action<string> callbackSucceed, Action callbackFailed = null)
    {
        StartCoroutine(IEJudgeShow(content, limit, min, callbackSucceed, callbackFailed));
    }
    private IEnumerator IEJudgeShow(string content, int limit, float min, Action<string> callbackSucceed, Action callbackFailed = null)
    {

        Debug.Log("请求的content:" + content);
        yield return StartCoroutine(GetCurrentDateStr(content, limit, min, callbackSucceed, callbackFailed));
    }
    private IEnumerator GetCurrentDateStr(string content, int limit, float min, Action<string> callbackSucceed, Action callbackFailed = null)
    {
        string url = "http://cgi.im.qq.com/cgi-bin/cgi_svrtime";
        yield return StartCoroutine(GameTools.HttpGet(url, (www) =>
        {

            // The response text must parse as a DateTime for the checks to run.
            DateTime currentDateTime = DateTime.Parse(www.text);
            OnGetDateSucceed(currentDateTime, content, limit, min, callbackSucceed, callbackFailed);

        }, () =>
        {
            Debug.Log("重新获取时间！");
            StartCoroutine(GetCurrentDateStr(content, limit, min, callbackSucceed, callbackFailed));
        }));
    } 
    /// <summary>
    /// 获取时间成功后执行：距上次观看已满间隔且当天次数未达上限时调用成功回调，否则调用失败回调
    /// </summary>
    private void OnGetDateSucceed(DateTime tempDateTime, string content, int limit, float min, Action<string> callbackSucceed, Action callbackFailed = null)
    {
        FrequencyContent frequencyContent =  JsonUtility.FromJson<FrequencyContent>(content);
        Debug.Log("获取网络时间成功！开始判断:" + frequencyContent.mToString());
        // && short-circuits, so the daily limit is tested only after the interval check passes.
        if (JudgeMin(frequencyContent,min,tempDateTime) && JudgeLimit(frequencyContent,limit,tempDateTime))
        {
            string updateContent = AddFrequency(frequencyContent, tempDateTime ,1);
            if (callbackSucceed != null)
                callbackSucceed(updateContent);
        }

        else
        {
            if (callbackFailed != null)
                callbackFailed();
        }

    }
    private bool JudgeMin(FrequencyContent frequencyContent,float min,DateTime currentDateTime)
    {
        // The boundary is inclusive: a last watch at 10:00 with min 30 passes from exactly 10:30
        // onward.
        bool check = frequencyContent.time.AddMinutes(min) <= currentDateTime;
        return check;
    }
    private bool JudgeLimit(FrequencyContent frequencyContent, int limit, DateTime currentDateTime)
    {
        if (frequencyContent.time.Date == currentDateTime.Date)
        {
            // With frequency 3 and limit 3 this returns false, so limit is the number of watches
            // allowed per day.
            return frequencyContent.frequency < limit;
        }else if (frequencyContent.time.Date < currentDateTime.Date)
        {
            return true;
        }else //(frequencyContent.time.Date > currentDateTime.Date)
            return false;
    }
     
    /// <summary>
    /// The stored time becomes currentDateTime, so the next interval check counts from this watch.
    /// </summary>
    private string AddFrequency(FrequencyContent frequencyContent,DateTime currentDateTime,int num = 1)
    {
        // A watch on the same day increments the count. A watch on a new day stores 1.
        if (frequencyContent.time.Date == currentDateTime.Date)
        {
            int addFrequency = frequencyContent.frequency + 1;
            return JsonUtility.ToJson(new FrequencyContent(currentDateTime, addFrequency));
        }else 
            return JsonUtility.ToJson(new FrequencyContent(currentDateTime,1));
        

    }
}
