using System.Collections.Generic;

/// <summary>
/// The homework songs and the download entry of each song by song id.
/// </summary>
public class HomeWorkContent
{
    public List<HomeWorkSongJson> HomeWorkSongs = new List<HomeWorkSongJson>();
    public Dictionary<string, DownLoadData> DownloadDic = new Dictionary<string, DownLoadData>();
}
