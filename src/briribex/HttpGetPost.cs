/*
 * Runs pooled HTTP GET and POST requests as Unity coroutines, with a timeout and retries on each
 * attempt. HttpGetPostMgr is an eagerly built singleton that hands out HttpGetPost components from
 * a pool with the URL already set. The caller chains the Set methods and then calls
 * StartHttpGetPost. Each attempt builds a fresh UnityWebRequest, polls it until it finishes or
 * times out, calls one callback and disposes it. The component goes back to the pool when the
 * coroutine ends, so it must not be used after that.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.Networking;

namespace briribex
{

    /// <summary>
    /// 自定义http请求，提供get、post操作。
    /// </summary>
    public class HttpGetPost : PoolObject
    {
        /// <summary>
        /// Chooses the download handler for a plain GET; it has no effect when a form or raw POST
        /// bytes are set.
        /// </summary>
        public enum RequestGetType
        {
            Default = 0,//默认请求方式
            Texture,//加载图片的
            AssetBundle,//通过web ab包
        }

        private string url;
        private UnityEngine.WWWForm wwwForm;
        private Action<UnityWebRequest> callbackSucceed;
        private Action<UnityWebRequest> callbackFailed;
        private byte[] postBytes;
        private Dictionary<string, string> header;
        private RequestGetType requestGetType;

        /// <summary>
        /// Counts only attempts that time out; a response that carries an error ends the loop at
        /// once.
        /// </summary>
        private int maxRetryTime = 5;               //最大重试次数
        /// <summary>
        /// Measured in wall-clock seconds through DateTime.Now, so Time.timeScale does not stretch
        /// it.
        /// </summary>
        private float requestWaitTime = 10;         //每次请求等待时间(单位:秒)
        private bool isLoggable = true;             //是否输出log

        /// <summary> 设置到Pool对象使用 </summary>
        public override void OnUse()
        {
            url = string.Empty;
            wwwForm = null;
            callbackSucceed = null;
            callbackFailed = null;
            postBytes = null;
            // Every reuse starts with a JSON content type; SetHeader replaces this whole
            // dictionary instead of merging into it.
            header = new Dictionary<string, string>() { { "Content-Type", "application/json; charset=utf-8" } };
            maxRetryTime = 5;
            requestWaitTime = 10;
            requestGetType = RequestGetType.Default;
        }

        /// <summary> url </summary>
        public HttpGetPost SetUrl(string url)
        {
            this.url = url;
            return this;
        }

        /// <summary> 表单数据 </summary>
        public HttpGetPost SetWWWForm(WWWForm wwwForm)
        {
            this.wwwForm = wwwForm;
            return this;
        }

        /// <summary> POST上传data </summary>
        public HttpGetPost SetPostBytes(byte[] postBytes)
        {
            this.postBytes = postBytes;
            return this;
        }

        /// <summary> 表头数据 </summary>
        public HttpGetPost SetHeader(Dictionary<string, string> header)
        {
            // A null argument keeps the current headers; any other dictionary drops the default
            // Content-Type unless it includes that key itself.
            if (header == null)
                return this;
            this.header = header;
            return this;
        }

        /// <summary> 成功回调 </summary>
        public HttpGetPost SetCallbackSucceed(Action<UnityWebRequest> callbackSucceed)
        {
            this.callbackSucceed = callbackSucceed;
            return this;
        }

        /// <summary> 失败回调 </summary>
        public HttpGetPost SetCallbackFailed(Action<UnityWebRequest> callbackFailed)
        {
            this.callbackFailed = callbackFailed;
            return this;
        }

        /// <summary> 设置最大重试次数 </summary>
        public HttpGetPost SetMaxRetryTime(int maxRetryTime)
        {
            // Because the request loop is a do-while, a value of zero or less still makes one
            // attempt.
            this.maxRetryTime = maxRetryTime;
            return this;
        }

        /// <summary> 设置每次请求等待时间(单位:秒) </summary>
        public HttpGetPost SetRequestWaitTime(float requestWaitTime)
        {
            this.requestWaitTime = requestWaitTime;
            return this;
        }

        /// <summary> 设置Get请求的类型 </summary>
        public HttpGetPost SetRequestGetType(RequestGetType requestType)
        {
            requestGetType = requestType;
            return this;
        }

        /// <summary> 设置是否输出log </summary>
        public HttpGetPost SetIsLoggable(bool isLoggable)
        {
            this.isLoggable = isLoggable;
            return this;
        }

        /// <summary> 开始请求 </summary>
        public void StartHttpGetPost()
        {
            // The coroutine is started by its name as a string, so renaming IEStartHttpGetPost
            // would stop it from running.
            StartCoroutine("IEStartHttpGetPost");
        }

        IEnumerator IEStartHttpGetPost()
        {
            // With no URL, the failure callback gets a request that was never sent, and the object
            // goes straight back to the pool.
            if (string.IsNullOrEmpty(url))
            {
                if (callbackFailed != null)
                {
                    callbackFailed(new UnityWebRequest(url));
                }
                Restore();
                yield break;
            }

            bool isGetData = false;         //获取数据标识
            int count = 0;                  //重试请求次数
            do
            {
                UnityWebRequest www;

                // Precedence is: a form gives a form POST, otherwise bytes give a raw POST with a
                // buffer to hold the reply, otherwise a GET of the chosen type.
                if (wwwForm != null)
                {
                    www = UnityWebRequest.Post(url, wwwForm);
                }
                else if (postBytes != null)
                {
                    www = new UnityWebRequest(url, "POST");
                    www.uploadHandler = new UploadHandlerRaw(postBytes);
                    www.downloadHandler = new DownloadHandlerBuffer();
                }
                else
                {
                    switch (requestGetType)
                    {
                        case RequestGetType.Texture:
                            www = UnityWebRequestTexture.GetTexture(url);
                            break;
                        case RequestGetType.AssetBundle:
                            www = UnityWebRequestAssetBundle.GetAssetBundle(url);
                            break;
                        default: www = UnityWebRequest.Get(url); break;

                    }
                }
                if (header != null)
                {
                    foreach (KeyValuePair<string, string> pair in header)
                    {
                        www.SetRequestHeader(pair.Key, pair.Value);
                    }
                }
                www.SendWebRequest();
                // The timeout restarts for each attempt.
                DateTime time_then = DateTime.Now;              //记录时间

                // Polls every 0.1 s, so a 10 s wait makes about 100 checks, and a finished request
                // is seen up to 0.1 s late.
                while ((DateTime.Now - time_then).TotalSeconds <= requestWaitTime)
                {
                    yield return new WaitForSeconds(0.1f);
                    if (www.isDone)
                    {
                        if (isLoggable)
                            Debug.Log("Get或Post请求得到回应!" + url);
                        // Network and HTTP errors count as an answer, so they call the failure
                        // callback once and are not retried.
                        if (www.isNetworkError || www.isHttpError)
                        {
                            Debug.LogError("Post请求接收到错误:" + www.error);
                            if (callbackFailed != null)
                            {
                                callbackFailed(www);
                            }
                        }
                        else
                        {
                            if (callbackSucceed != null)
                            {
                                callbackSucceed(www);
                            }
                        }
                        // Setting this flag also ends the outer retry loop.
                        isGetData = true;
                        break;
                    }
                }
                //销毁www
                www.Abort();
                // Callbacks run before this line, so they must read the response, such as a
                // texture or text, before they return.
                www.Dispose();

                //数据获取失败
                if (!isGetData)
                {
                    // Example with the defaults: five timeouts of 10 s each mean about 50 s before
                    // the final failure.
                    Debug.LogError(string.Format("超过{0}秒钟:要销毁该www了,并重新请求www!当前是第{1}次", requestWaitTime, count + 1));
                    count++;
                }

            } while (!isGetData && count < maxRetryTime);        //若没有得到数据,则一直循环得到所有数据


            // After all retries time out, the failure callback gets a new, unsent request, so its
            // error and response fields say nothing about the timeouts.
            if (!isGetData && callbackFailed != null)
            {
                callbackFailed(new UnityWebRequest(url));
            }
            //用完回池
          Restore();
        }
    }

    /// <summary>
    /// Holds the single pool of HttpGetPost objects.
    /// </summary>
    public sealed class HttpGetPostMgr
    {
        private static readonly HttpGetPostMgr _instance = new HttpGetPostMgr();

        public static HttpGetPostMgr instance
        {
            get
            {
                return _instance;
            }
        }

        private Pool pool;

        /// <summary>
        /// Builds a template GameObject that carries the component and hands it to the pool.
        /// </summary>
        private HttpGetPostMgr()
        {
            GameObject obj = new GameObject("HttpGetPost");
            obj.AddComponent<HttpGetPost>();
            pool = PoolManager.instance.CreatPool(obj, true, null, -1);
            pool.RestoreOneGo(obj);
        }

        //用对象池其实很好控制的
        public HttpGetPost CreatHttpGetPost(string url)
        {
            // The returned component is reset only by the pool's OnUse call, so each caller should
            // set all the fields it needs.
            GameObject netGo = pool.GetOneGo();
            HttpGetPost netClient = netGo.GetComponent<HttpGetPost>();
            netClient.SetUrl(url);
            return netClient;
        }
    }
}
