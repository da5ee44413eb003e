using UnityEngine;
using UnityEngine.Networking;
using System.Security.Cryptography;

namespace FENVENIA.Framework
{
    /// <summary>
    /// Reads only the content length. ReceiveData accepts the body and keeps none of it.
    /// </summary>
    public class HeadHandler : DownloadHandlerScript
    {
        public int ContentLength { get; private set; }

        /// <summary>
        /// Stays 0 if the length is never reported.
        /// </summary>
        protected override void ReceiveContentLength(int contentLength)
        {
            this.ContentLength = contentLength;
        }

        protected override bool ReceiveData(byte[] data, int dataLength)
        {
            return true; //如果返回 false对应的UnityWebRequest 对象’ error中就会返回DownloadHandler CancelledbyScript 
        }
        public void Dispose()
        {

        }
    }

    /// <summary>
    /// Pairs a request with its file handler. Copies of the struct share the same two references.
    /// </summary>
    public struct RequestHandler
    {
        public UnityWebRequest request;
        public UnityDownloadFileHandler handler;

        public RequestHandler(UnityWebRequest request, UnityDownloadFileHandler handler)
        {
            this.request = request;
            this.handler = handler;
        }
    }
}
