/// <summary>
/// State of a song download. DownLoadData.DownloadState holds the name as a string.
/// </summary>
public enum DownloadStateEnum
{
    NotAddDownload,
    Downloading,
    PauseDownload,
    Downloaded
}
