/// <summary>
/// One download progress report: received and total lengths as ints, plus preformatted text for
/// each.
/// </summary>
public struct SDownloadFileResult
{
    public int contentLength;
    public int downloadedLength;
    public string contentLengthStr;
    public string downloadedLengthStr;
}
