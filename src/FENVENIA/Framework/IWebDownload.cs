namespace FENVENIA.Framework
{
    /// <summary>
    /// Both calls report results through callbacks, not return values. Callers here treat the int
    /// passed to DownloadFile's completion callback as an HTTP status and accept 200 or 206.
    /// </summary>
    public interface IWebDownload
    {
        /// <summary>
        /// 下载文件大小
        /// </summary>
        /// <param name="url">下载URL</param>
        /// <param name="timeout">超时</param>
        /// <param name="complete">成功或失败的回调</param>
        void DownloadFileSize(string url, int timeout, System.Action<bool, int, int> complete);
        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="download_url">下载URL</param>
        /// <param name="localPath_url">存储地址</param>
        /// <param name="timeout">下载超时</param>
        /// <param name="progress">下载进度回调</param>
        /// <param name="complete">下载完成回调</param>
        void DownloadFile(string download_url,
            string localPath_url,
            int timeout,
            System.Action<SDownloadFileResult> progress,
            System.Action<int> complete);
        /// <summary>
        /// 资源释放post处理
        /// </summary>
        void Close();
    }


}
