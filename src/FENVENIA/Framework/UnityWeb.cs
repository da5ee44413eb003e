using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

namespace FENVENIA.Framework
{
    /// <summary>
    /// IWebDownload on UnityWebRequest: the size of a file by HEAD, and a download that resumes
    /// the .tmp file left by an earlier one.
    /// </summary>
    public class UnityWeb : MonoBehaviour, IWebDownload
    {
        private List<RequestHandler> lisRequestHandler = new List<RequestHandler>();
        private List<UnityWebRequest> lisHeadRequest = new List<UnityWebRequest>();

        /// <summary>
        /// complete gets whether it succeeded, the HTTP code and the size.
        /// </summary>
        public void DownloadFileSize(string url, int timeout, Action<bool, int, int> complete)
        {
            StartCoroutine(IEDownloadFileSize(url, timeout, complete));
        }

        IEnumerator IEDownloadFileSize(string url, int timeout, Action<bool, int, int> complete)
        {
            HeadHandler headHandler = new HeadHandler();
            UnityWebRequest request = new UnityWebRequest(url, "HEAD", headHandler, null);
            // The timeout is given in milliseconds.
            request.timeout = timeout / 1000;
            lisHeadRequest.Add(request);
            yield return request.SendWebRequest();
            lisHeadRequest.Remove(request);
            bool ok = !request.isNetworkError && !request.isHttpError;
            complete(ok, (int)request.responseCode, headHandler.ContentLength);
            request.Dispose();
        }

        /// <summary>
        /// Writes to localPath + ".tmp"; progress gets the lengths, complete the HTTP code (200, or
        /// 206 when a .tmp was resumed; 0 when the connection failed or was cut off).
        /// </summary>
        public void DownloadFile(string download_url, string localPath_url, int timeout, Action<SDownloadFileResult> progress, Action<int> complete)
        {
            StartCoroutine(IEDownloadFile(download_url, localPath_url, timeout, progress, complete));
        }

        IEnumerator IEDownloadFile(string url, string localPath, int timeout, Action<SDownloadFileResult> progress, Action<int> complete)
        {
            string tmpPath = localPath + ".tmp";
            int offset = File.Exists(tmpPath) ? (int)new FileInfo(tmpPath).Length : 0;
            UnityDownloadFileHandler handler = new UnityDownloadFileHandler(tmpPath, offset);
            UnityWebRequest request = new UnityWebRequest(url, "GET", handler, null);
            if (offset > 0)
            {
                request.SetRequestHeader("Range", "bytes=" + offset + "-");
            }
            request.timeout = timeout / 1000;
            RequestHandler requestHandler = new RequestHandler(request, handler);
            lisRequestHandler.Add(requestHandler);
            request.SendWebRequest();
            while (!request.isDone)
            {
                if (handler.contentLength > 0)
                    progress(handler.GetResult());
                yield return null;
            }
            handler.Close();
            lisRequestHandler.Remove(requestHandler);
            if (!request.isNetworkError && !request.isHttpError)
            {
                progress(handler.GetResult());
            }
            complete(request.isNetworkError ? 0 : (int)request.responseCode);
            request.Dispose();
        }

        public void Close()
        {
            StopAllCoroutines();
            foreach (UnityWebRequest request in lisHeadRequest)
            {
                request.Abort();
            }
            foreach (RequestHandler requestHandler in lisRequestHandler)
            {
                requestHandler.request.Abort();
                requestHandler.handler.Close();
            }
            lisHeadRequest.Clear();
            lisRequestHandler.Clear();
        }

        private void OnDestroy()
        {
            Close();
        }
    }
}
