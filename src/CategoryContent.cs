using System.Collections.Generic;

/// <summary>
/// Cached shop songs of one category: PageIndex pages loaded, PageCount the total number of songs
/// (the server's Recordcount), and the download entry of each song by id.
/// </summary>
public class CategoryContent
{
    public int PageIndex;
    public int PageCount;
    public List<Songjason> Songs = new List<Songjason>();
    public Dictionary<string, DownLoadData> DownloadDic = new Dictionary<string, DownLoadData>();
}
