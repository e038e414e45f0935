using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One cell of the homework list: the song, whether the homework is finished and its score. A tap
/// sends the song's download entry to MyHomeWork_UI, which opens the game or the download.
/// </summary>
public class HomeWorkButton : MonoBehaviour {

    private void ScrollCellIndex(int idx)
    {
        if (idx >= GrobalVariable.ObjHomeWorkSongs[string.Empty].HomeWorkSongs.Count)
        {
            return;
        }
        HomeWorkSongJson homework = GrobalVariable.ObjHomeWorkSongs[string.Empty].HomeWorkSongs[idx];
        transform.Find("SongName").GetComponent<Text>().text = homework.F_Name;
        // F_Finish stays unset while the homework has no record yet.
        transform.Find("Finish").GetComponent<Text>().text = homework.F_Finish == "true" ? "已完成" : "未完成";
        transform.Find("Score").GetComponent<Text>().text = homework.F_Score;

        GetComponent<Button>().onClick.RemoveAllListeners();
        GetComponent<Button>().onClick.AddListener(() =>
        {
            GrobalVariable.IsHomeWork = true;
            Delegates.OnSongTypeEvent("HomeWork", GrobalVariable.ObjHomeWorkSongs[string.Empty].DownloadDic[homework.F_SongId]);
        });
    }
}
