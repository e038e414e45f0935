using TinyTeam.UI;
using UnityEngine;

/// <summary>
/// Showing and hiding the page's parts, and opening a song picked in the list.
/// </summary>
public partial class ZLSongs_UI
{
    private void HideChildUI(GameObject child)
    {
        child.SetActive(false);
    }

    private void ShowChildUI(GameObject child)
    {
        child.SetActive(true);
    }

    /// <summary>
    /// Only a bought ("1") or free ("0") song goes on: one whose files are here opens the play-mode
    /// choice; any other opens the download page with the row's own download entry.
    /// </summary>
    private void CheckFileIsBeing(string message, DownLoadData _downloaddata)
    {
        if (message != "0" && message != "1")
        {
            return;
        }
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
