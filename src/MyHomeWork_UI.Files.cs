using TinyTeam.UI;

/// <summary>
/// Opening a homework song.
/// </summary>
public partial class MyHomeWork_UI
{
    /// <summary>
    /// A song whose files are here opens the play-mode choice; any other opens the download page
    /// with the song's own download entry.
    /// </summary>
    private void CheckFileIsBeing(string message, DownLoadData _downloaddata)
    {
        SongStruct song = SongStruct.FromDownLoadData(_downloaddata);
        if (GrobalVariable.CheckFileIsBeing(_downloaddata).DownloadState == DownloadStateEnum.Downloaded.ToString())
        {
            TTUIPage.ShowPage<TypeSelect_UI>(song);
        }
        else
        {
            TTUIPage.ShowPage<DownLoad_UI>(new Downloadinfo(song, true, _downloaddata));
        }
    }
}
