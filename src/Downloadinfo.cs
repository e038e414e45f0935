/// <summary>
/// What DownLoad_UI is opened with: the song to fetch, whether to go on to the play-mode choice
/// once it is downloaded, and the song's existing download entry if a list row holds one (so the
/// row sees the state change).
/// </summary>
public class Downloadinfo
{
    public SongStruct song;
    public bool playafterdownload;
    public DownLoadData downloaddata;
    public Downloadinfo(SongStruct _song, bool _playafterdownload, DownLoadData _downloaddata = null)
    {
        song = _song;
        playafterdownload = _playafterdownload;
        downloaddata = _downloaddata;
    }
}
