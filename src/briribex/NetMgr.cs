/*
 * Maps each ApiType to a relative endpoint path, builds full URLs from a fixed base address and
 * sends POST requests through HttpGetPostMgr. A request goes either as a UTF-8 JSON body to the
 * endpoint's own URL, or through the gateway overload as a form posted to the base address. That
 * form carries an encrypted key and encrypted data built by GatewayMgr from the endpoint path and
 * parameters. Every successful response text passes through GatewayMgr.DecryptData before the
 * caller's onSucceed receives it.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using LitJson;

namespace briribex
{
    /// <summary>
    /// Api管理类
    /// </summary>
    public class NetMgr
    {
        public static NetMgr instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// Created once when the class is first used, and returned by instance.
        /// </summary>
        private static readonly NetMgr _instance = new NetMgr();
        private static Action<UnityWebRequest> cx = null;

        public NetMgr()
        {
            // Each ApiType may be added only once; Dictionary.Add throws on a repeated key.
            dicApi.Add( ApiType.getLogin, "uc/login" );
            dicApi.Add( ApiType.SMSCode, "mc/msg/sms/verifycode/send" );
            dicApi.Add( ApiType.ModifyPassword, "uc/user/pwd/reset" );
            dicApi.Add( ApiType.Region, "uc/regist" );
            dicApi.Add( ApiType.getAppVersion, "uc/cltver/check" );
            dicApi.Add( ApiType.getStudentClass, "ss/studentclass/exist/list" );
            dicApi.Add( ApiType.getProjectId, "bd/project/swproductproject" );
            dicApi.Add( ApiType.getUserInfo, "uc/user/profile/view" );
            dicApi.Add( ApiType.unsubscribe, "uc/user/unsubscribe" );
        }

        string _ip = string.Empty;
        string ip
        {
            get
            {
                // The base ends with a slash and the paths in dicApi do not start with one, so
                // getApi joins them with a single separator.
                if (string.IsNullOrEmpty(_ip))
                {
                    _ip = "http://gateway.example/api/";
                }
                return _ip;
            }
        }

        Dictionary<ApiType, string> dicApi = new Dictionary<ApiType, string>();

        public string getApi(ApiType apiType)
        {
            return ip + dicApi.TryGet(apiType);
        }
        public string getFun(ApiType apiType)
        {
            return dicApi.TryGet(apiType);
        }
        public string getIp()
        {
            return ip;
        }

        public HttpGetPost SyvaBexHttpPost(ApiType apiType, JsonData jsonData, Action<string> onSucceed, Action<UnityWebRequest> onFailed = null, int maxRetryTime = 5, Dictionary<string, string> header = null, WWWForm form = null)
        {
            string request = getApi(apiType);
            // The JSON is serialized with LitJson and posted as the request body to the endpoint's
            // full URL.
            string data = jsonData.ToJson();
            return SyvaBexHttpPost(request, data, onSucceed, onFailed, maxRetryTime, header, form);
        }


        public HttpGetPost SyvaBexHttpPost_Gateway(ApiType apiType, Dictionary<string, string> mapParam, Action<string> onSucceed, Action<UnityWebRequest> onFailed = null, int maxRetryTime = 5)
        {
            // Only the relative path is used here, inside the encrypted data. The request itself
            // goes to the base address with an empty body string and an empty header dictionary.
            string url = getFun(apiType);
            WWWForm form = new WWWForm();
            form.AddField("encryptKey", GatewayMgr.GetEncryptKey());
            form.AddField("encryptType", "RA");
            form.AddField("encryptData", GatewayMgr.GetEncryptData(url, mapParam));

            Dictionary<string, string> header = new Dictionary<string, string>();
            return SyvaBexHttpPost(getIp(), string.Empty, onSucceed, onFailed, maxRetryTime, header, form);
        }

        public HttpGetPost SyvaBexHttpPost(string url, string request, Action<string> onSucceed, Action<UnityWebRequest> onFailed = null, int maxRetryTime = 5, Dictionary<string, string> header = null, WWWForm form = null)
        {
            // onSucceed receives the decrypted text, not the raw response.
            var cxSucceed = new Action<UnityWebRequest>((www) =>
            {
                string str = GatewayMgr.DecryptData(www.downloadHandler.text);
                onSucceed(str);
            });

            var cxFailed = new Action<UnityWebRequest>((www) =>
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
                }
            });

            // When the caller passes a failure handler, cxFailed is combined after it with +=, so
            // on failure the caller's handler runs first.
            if (onFailed == null)
            {
                onFailed = cxFailed;
            }
            else
            {
                onFailed += cxFailed;
            }

            // Requests whose URL contains this path are sent without the log line.
            if (!url.Contains("Video/CheckGrade"))
            {
                Debug.Log("<color=#00C700FF>发送服务端Api请求！url:" + url + "</color>");
            }

            // The request is configured and started at once. SetPostBytes gets the UTF-8 bytes of
            // request, which is empty in the gateway case, and the returned handle is the caller's
            // only reference to the request.
            HttpGetPost httpGetPost = HttpGetPostMgr.instance.CreatHttpGetPost(url)
                                                             .SetWWWForm(form)
                                                             .SetPostBytes(System.Text.Encoding.UTF8.GetBytes(request))
                                                             .SetCallbackSucceed(cxSucceed)
                                                             .SetCallbackFailed(onFailed)
                                                             .SetMaxRetryTime(maxRetryTime)
                                                             .SetHeader(header);
            httpGetPost.StartHttpGetPost();

            return httpGetPost;
        }


    }
}
