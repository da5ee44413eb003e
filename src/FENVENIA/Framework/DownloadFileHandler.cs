/*
 * Download handlers built on UnityWebRequest. HeadHandler keeps only the reported content length
 * and accepts the body without storing it. UnityDownloadFileHandler resumes a download by
 * appending each received chunk to a file that already holds offset bytes, so its lengths count
 * what is on disk as well as the new data. RequestHandler pairs a request with its file handler,
 * and Close releases the file stream.
 */
using UnityEngine;
using System.IO;
using UnityEngine.Networking;
using System.Security.Cryptography;

namespace FENVENIA.Framework
{
    public class HeadHandler : DownloadHandlerScript
    {
        public int ContentLength { get; private set; }

        /// <summary>
        /// Stores the Content-Length Unity reports for the response.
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

    /// <summary>
    /// Appends the body to a file that already holds offset bytes.
    /// </summary>
    public class UnityDownloadFileHandler : DownloadHandlerScript
    {
        private FileStream fileStream;
        private int offset;
        public int contentLength { get; private set; }
        public int downloadedLength { get; private set; }

        /// <summary>
        /// The 200 KB buffer given to the base class is the chunk size that ReceiveData works with.
        /// </summary>
        public UnityDownloadFileHandler(string filePath, int offset) : base(new byte[1024 * 200])
        {
            this.offset = offset;
            downloadedLength = offset;
            // Append creates the file if it is absent and positions writes at its end, so the new
            // bytes follow the offset already on disk.
            fileStream = new FileStream(filePath, FileMode.Append, FileAccess.Write);
        }

        protected override void ReceiveContentLength(int contentLength)
        {
            // Adds the bytes already on disk: 1000 on disk plus a 500-byte body gives 1500.
            this.contentLength = offset + contentLength;
        }

        protected override bool ReceiveData(byte[] data, int dataLength)
        {
            fileStream.Write(data, 0, dataLength);
            // Starts from offset, so this is the total file size written so far.
            downloadedLength += dataLength;
            return true;
        }

        public SDownloadFileResult GetResult()
        {
            SDownloadFileResult result = new SDownloadFileResult();
            result.contentLength = contentLength;
            result.downloadedLength = downloadedLength;
            result.contentLengthStr = Util.HumanReadableFilesize(contentLength);
            result.downloadedLengthStr = Util.HumanReadableFilesize(downloadedLength);
            return result;
        }

        public void Close()
        {
            if (fileStream != null)
            {
                fileStream.Close();
                fileStream = null;
            }
        }
    }
}
