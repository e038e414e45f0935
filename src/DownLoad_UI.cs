using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using TinyTeam.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The download page. Opened with a Downloadinfo it queues that song for the download thread and
/// shows its progress, and, if asked, goes on to the play-mode choice once the song is there;
/// opened without data it shows the download in progress.
/// </summary>
public class DownLoad_UI : TTUIPage
{
    /// <summary>
    /// One download thread serves the whole run.
    /// </summary>
    private static bool threadstarted = false;
    private Downloadinfo info;
    private DownLoadData current;
    private Coroutine showcoroutine;

    public DownLoad_UI() : base(UIType.PopUp, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/DownLoad_UI";
    }

    public override void Awake(GameObject go)
    {
        if (!threadstarted)
        {
            threadstarted = true;
            Thread downloadthread = new Thread(DownLoad.DownloadThread);
            downloadthread.IsBackground = true;
            downloadthread.Start();
        }
        transform.Find("CloseBtn").GetComponent<Button>().onClick.AddListener(() => { Hide(); });
    }

    public override void Refresh()
    {
        info = data as Downloadinfo;
        current = info != null ? AddDownload(info) : null;
        // The page is no component, so the display runs on the DownLoad component of its root.
        DownLoad download = gameObject.GetComponent<DownLoad>();
        if (showcoroutine != null)
        {
            download.StopCoroutine(showcoroutine);
        }
        showcoroutine = download.StartCoroutine(ShowDownload());
    }

    /// <summary>
    /// Queues the song's missing files (URL plus the type mark .m/.e/.a that DownLoad strips) and
    /// returns its queue entry; a song already queued keeps its entry.
    /// </summary>
    private DownLoadData AddDownload(Downloadinfo _info)
    {
        DownLoadData d = _info.downloaddata;
        if (d == null)
        {
            d = new DownLoadData();
            d.F_Id = _info.song.id;
            d.F_Name = _info.song.name;
            d.F_MidiPath = _info.song.midpath;
            d.F_AudioExample = _info.song.Examplemp3path;
        }
        DownLoadData queued = GrobalVariable.ObjDownLoadingDic.Find(t => t.F_Id == d.F_Id);
        if (queued != null)
        {
            return queued;
        }
        List<string> urls = new List<string>();
        AddUrl(urls, d.F_MidiPath, ".m");
        AddUrl(urls, d.F_AudioExample, ".e");
        AddUrl(urls, d.F_AudioAccompany, ".a");
        d.DownloadUrllist = urls;
        d.DownLoadedsize = 0;
        d.TotleSize = 0;
        d.DownloadSpeed = 0;
        d.DownloadState = DownloadStateEnum.Downloading.ToString();
        GrobalVariable.ObjDownLoadingDic.Add(d);
        GrobalVariable.IsLoadDownloadList = false;
        return d;
    }

    private void AddUrl(List<string> urls, string url, string mark)
    {
        if (!string.IsNullOrEmpty(url) && !File.Exists(GrobalVariable.FileFolderPath + "/" + GrobalVariable.filenamewithformat(url)))
        {
            urls.Add(url + mark);
        }
    }

    IEnumerator ShowDownload()
    {
        while (true)
        {
            DownLoadData d = current;
            if (d == null && GrobalVariable.ObjDownLoadingDic.Count > 0)
            {
                d = GrobalVariable.ObjDownLoadingDic[0];
            }
            ShowDownLoadData(d);
            if (info != null && info.playafterdownload && current.DownloadState == DownloadStateEnum.Downloaded.ToString())
            {
                ShowPage<TypeSelect_UI>(info.song);
                Hide();
                yield break;
            }
            yield return null;
        }
    }

    private void ShowDownLoadData(DownLoadData d)
    {
        if (d == null)
        {
            transform.Find("Name").GetComponent<Text>().text = string.Empty;
            transform.Find("Tip").GetComponent<Text>().text = string.Empty;
            transform.Find("Speed").GetComponent<Text>().text = string.Empty;
            transform.Find("Size").GetComponent<Text>().text = string.Empty;
            return;
        }
        transform.Find("Name").GetComponent<Text>().text = d.F_Name;
        transform.Find("Tip").GetComponent<Text>().text = d.DownloadState == DownloadStateEnum.Downloaded.ToString() ? "下载完成！" : d.F_DownloadTip;
        // Sizes are bytes; shown in KB, e.g. "12.5KB/s" and "100.0KB/250.0KB".
        transform.Find("Speed").GetComponent<Text>().text = (d.DownloadSpeed / 1024f).ToString("f1") + "KB/s";
        transform.Find("Size").GetComponent<Text>().text = (d.DownLoadedsize / 1024f).ToString("f1") + "KB/" + (d.TotleSize / 1024f).ToString("f1") + "KB";
    }
}
