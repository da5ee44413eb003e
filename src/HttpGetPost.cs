/*
 * Runs one HTTP GET or POST with a timeout and retries, and reports the outcome through success
 * and failure callbacks. Callers chain setters, each of which returns this, and then call
 * StartHttpGetPost to run the coroutine. An attempt that gets no answer within requestWaitTime
 * seconds is dropped and resent, up to maxRetryTime attempts. The coroutine ends by calling
 * Restore, and OnUse clears the settings for the next user.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class HttpGetPost : PoolObject
{
    string url = null;
    WWWForm wwwForm = null;
    Action<WWW> callbackSucceed = null;
    Action callbackFailed = null;
    byte[] postBytes = null;
    Dictionary<string, string> header;
    int maxRetryTime = 5;//帮助尝试5次链接
    float requestWaitTime = 5f;

    /// <summary>
    /// Puts every field back to its default so an earlier request's settings never leak into a
    /// reused instance; the header defaults to a JSON content type.
    /// </summary>
    public override void OnUse()
    {
        url = string.Empty;
        wwwForm = null;
        callbackSucceed = null;
        callbackFailed = null;
        postBytes = null;
        header = new Dictionary<string, string>() {
        {"Content-Type","application/json; charset=utf-8" }
    };
        maxRetryTime = 5;//帮助尝试5次链接
        requestWaitTime = 5f;
    }


    public HttpGetPost SetUrl(string url)
    {
        this.url = url;
        return this;
    }

    public HttpGetPost SetWWWForm(WWWForm wwwForm)
    {
        this.wwwForm = wwwForm;
        return this;
    }

    public HttpGetPost SetPostBytes(byte[] postBytes)
    {
        this.postBytes = postBytes;
        return this;
    }

    public HttpGetPost SetHeader(Dictionary<string,string> header)
    {
        this.header = header;
        return this;
    }

    public HttpGetPost SetCallbackSucceed(Action<WWW> callbackSucceed)
    {
        this.callbackSucceed = callbackSucceed;
        return this;
    }

    public HttpGetPost SetCallbackFailed(Action callbackFailed)
    {
        this.callbackFailed = callbackFailed;
        return this;
    }

    public HttpGetPost SetMaxRetryTime(int maxRetryTime)
    {
        this.maxRetryTime = maxRetryTime;
        return this;
    }

    public HttpGetPost SetRequestWaitTime(float requestWaitTime)
    {
        this.requestWaitTime = requestWaitTime;
        return this;
    }

    /// <summary>
    /// The coroutine is started by name, so this string must match IEStartHttpGetPost exactly.
    /// </summary>
    public void StartHttpGetPost()
    {
        StartCoroutine("IEStartHttpGetPost");
    }

    IEnumerator IEStartHttpGetPost()
    {
        // With no URL nothing is sent: failure is reported at once and the object is restored.
        if (string.IsNullOrEmpty(url))
        {
            if (callbackFailed != null)
            {
                callbackFailed();
            }
            Restore();
            yield break;
        }

        bool isGetData = false;

        int count = 0;
        // The do-while sends at least one attempt, even when maxRetryTime is zero or less.
        do
        {
            WWW www = null;
            // A form takes priority over raw bytes, and raw bytes over a plain GET; the header is
            // only sent with raw bytes.
            if (wwwForm!=null)
            {
                www = new WWW(url, wwwForm);
            }
            else if (postBytes != null)
            {
                www = new WWW(url, postBytes , header);
            }
            else
            {
                www = new WWW(url);
            }
            //给每个请求一个requestWaitTime秒的时间限制，过时没收到回应就销毁当前www，重新请求。
            DateTime sendTime = DateTime.Now;
            // Polls every 0.1 seconds, so a 5 second limit gives about 50 checks per attempt.
            while ((DateTime.Now - sendTime).TotalSeconds <= requestWaitTime)
            {
                yield return new WaitForSeconds(0.1f);
                if (www.isDone)
                {
                    Debug.Log("Get或Post请求得到回应!" + url);
                    if (www.error == null || www.error == string.Empty)
                    {
                        if (callbackSucceed != null)
                        {
                            // The WWW is disposed right after this callback returns, so it should
                            // not be kept for later use.
                            callbackSucceed(www);
                        }
                    }
                    else
                    {
                        Debug.LogError("Post请求接收到错误:" + www.error);
                        if (callbackFailed != null)
                        {
                            callbackFailed();
                        }
                    }
                    // Any answer, even an error, counts as received and stops further retries.
                    isGetData = true;
                    break;
                }
            }
            www.Dispose();
            if (!isGetData)
            {
                //www销毁maxRetryTime次后还是请求不到，则直接停止请求。防止一直联网
                Debug.LogError("超过两秒钟:要销毁该www了,并重新请求www!");
                count += 1;
            }
        } while (isGetData == false && (count) < maxRetryTime);

        // With the defaults, failure is reported after five silent attempts, roughly 25 seconds in
        // all.
        if (!isGetData)
        {
            //销毁后还是得不到回应就算联网失败!
            if (callbackFailed != null)
            {
                callbackFailed();
            }
        }
        Restore();
    }

}
