/*
 * Downloads queued song files on a background loop. DownloadThread makes sure the three target
 * folders exist and then works through GrobalVariable.ObjDownLoadingDic, always taking the head
 * item; downfile fetches each of that item's URLs into a temporary .velrero file and renames it
 * when complete. Paused items go to the back of the queue, failed ones leave it, and finished ones
 * leave both ObjDownLoadingDic and ObjDownLoadDic. The loop runs while IsOpenDownloadThread is
 * true, which OnApplicationQuit clears.
 */
using System;
using UnityEngine;
using System.IO;
using System.Net;
using System.Threading;
using System.Collections.Generic;

/// <summary>
/// Midi文件更新相关类
/// </summary>
public class DownLoad : MonoBehaviour
{
    /// <summary>
    /// Shared by the loop in DownloadThread; it stays at 0 throughout, because each pass decrements
    /// it before the for statement increments it.
    /// </summary>
    private static int idx = 0;//下载中数组下标
    public DownLoad_UI _downloadui;

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// 下载线程
    /// </summary>
    public static void DownloadThread()
    {
        //====================Thread Started!===================
        while (GrobalVariable.IsOpenDownloadThread)
        {
            //Down LoadFile Created!
            if (!Directory.Exists(GrobalVariable.MidiFolderPath))
            {
                Directory.CreateDirectory(GrobalVariable.MidiFolderPath);
            }
            if (!Directory.Exists(GrobalVariable.ExampleFolderPath))
            {
                Directory.CreateDirectory(GrobalVariable.ExampleFolderPath);
            }
            if (!Directory.Exists(GrobalVariable.AccompanyFolderPath))
            {
                Directory.CreateDirectory(GrobalVariable.AccompanyFolderPath);
            }

            Thread.Sleep(10);

            //下载文件
            for (idx = 0; idx < GrobalVariable.ObjDownLoadingDic.Count; idx++)
            {
                if (downfile(GrobalVariable.ObjDownLoadingDic[idx]))
                {
                    //Update Downloaded!
                    GrobalVariable.ObjDownLoadingDic[idx].DownloadState = DownloadStateEnum.Downloaded.ToString();
                    if (GrobalVariable.ObjDownLoadDic.Contains(GrobalVariable.ObjDownLoadingDic[idx]))
                    {
                        GrobalVariable.ObjDownLoadDic.Remove(GrobalVariable.ObjDownLoadingDic[idx]);
                    }
                    GrobalVariable.ObjDownLoadingDic.Remove(GrobalVariable.ObjDownLoadingDic[idx]);

                    //新歌单更新
                    GrobalVariable.IsLoadDownloadList = false;
                }
                else
                {
                    //暂停的项已移至队尾：稍候再试下一项，全部暂停时不空转
                    Thread.Sleep(10);
                }
                // Undoes the for increment: idx 0 becomes -1 here and 0 again after idx++, so the
                // next pass takes the new head item, and the loop ends only once the list is
                // empty.
                idx--;
            }
        }
    }

    /// <summary>
    /// 文件下载相关
    /// </summary>
    /// <param name="_downloaddata"></param>
    /// <returns></returns>
    public static bool downfile(DownLoadData _downloaddata)
    {
        //暂停下载
        if (_downloaddata.DownloadState == DownloadStateEnum.PauseDownload.ToString())
        {
            // A paused item is moved from the head to the back of the queue before any file is
            // opened.
            OnReAddDownloadList(_downloaddata);
            return false;
        }

        for (int i = 0; i < _downloaddata.DownloadUrllist.Count; i++)
        {
            string markedurl = _downloaddata.DownloadUrllist[i];

            // Each URL ends in a marker after its last dot that names the kind of file; FileUrl is
            // the URL with that marker cut off, e.g. a/b/song.mid.m gives a/b/song.mid.
            string FileUrl = markedurl.Substring(0, markedurl.LastIndexOf("."));
            string FileLocalPath = string.Empty;

            // The marker picks the folder: .m the MIDI folder, .e the example folder, .a the
            // accompaniment folder; the local name keeps the leading slash, so a/b/song.mid.m
            // becomes MidiFolderPath + /song.mid.
            if (markedurl.Substring(markedurl.LastIndexOf("."), markedurl.Length - markedurl.LastIndexOf(".")) == ".m")
            {
                FileLocalPath = GrobalVariable.MidiFolderPath + FileUrl.Substring(FileUrl.LastIndexOf("/"), FileUrl.Length - FileUrl.LastIndexOf("/"));
                _downloaddata.F_DownloadTip = "正在下载MIDI文件……";
            }
            if (markedurl.Substring(markedurl.LastIndexOf("."), markedurl.Length - markedurl.LastIndexOf(".")) == ".e")
            {
                FileLocalPath = GrobalVariable.ExampleFolderPath + FileUrl.Substring(FileUrl.LastIndexOf("/"), FileUrl.Length - FileUrl.LastIndexOf("/"));
                _downloaddata.F_DownloadTip = "正在下载示范音频文件……";
            }
            if (markedurl.Substring(markedurl.LastIndexOf("."), markedurl.Length - markedurl.LastIndexOf(".")) == ".a")
            {
                FileLocalPath = GrobalVariable.AccompanyFolderPath + FileUrl.Substring(FileUrl.LastIndexOf("/"), FileUrl.Length - FileUrl.LastIndexOf("/"));
                _downloaddata.F_DownloadTip = "正在下载伴奏音频文件……";
            }

            // Data goes to a .velrero file beside the target and is renamed only once complete, so
            // a half-downloaded file never takes the final name.
            FileStream fs = new FileStream(FileLocalPath + ".velrero", FileMode.OpenOrCreate, FileAccess.Write);

            // Each file starts from zero, so a paused file is fetched again from the beginning
            // when resumed.
            _downloaddata.DownLoadedsize = 0;

            Stream stream = null;
            try
            {
                HttpWebRequest httprequest = (HttpWebRequest)WebRequest.Create(FileUrl);
                WebResponse response = httprequest.GetResponse();
                long fileLength = response.ContentLength;
                stream = httprequest.GetResponse().GetResponseStream();
                //无文件长度（分块传输）时用定长缓冲，读到流结束为止
                byte[] bArr = new byte[fileLength < 0 ? 81920 : fileLength];
                _downloaddata.TotleSize = bArr.Length;
                int pos = _downloaddata.DownLoadedsize;
                int size = _downloaddata.TotleSize - pos;
                int readSize = 0;

                // Every read lands at offset pos (0) in the same buffer; with a known length size
                // shrinks per read, e.g. 100000 bytes read as 60000 then 40000 leaves size 0, and
                // the next Read returns 0. Without a length, reading stops when the stream ends.
                readSize = stream.Read(bArr, pos, size);
                while (readSize > 0)
                {
                    //暂停下载
                    if (_downloaddata.DownloadState == DownloadStateEnum.PauseDownload.ToString())
                    {
                        OnReAddDownloadList(_downloaddata);
                        _downloaddata.DownloadSpeed = 0;
                        break;
                    }

                    // The speed figure is the bytes of this read times 50, e.g. 4096 bytes gives
                    // 204800.
                    _downloaddata.DownloadSpeed = readSize * 50 * 1;

                    _downloaddata.DownLoadedsize += readSize;

                    if (fileLength >= 0)
                    {
                        size -= readSize;
                    }

                    fs.Write(bArr, pos, readSize);

                    readSize = stream.Read(bArr, pos, size);
                }
            }
            catch
            {
                //下载失败：不算下载完成，移出下载队列，可再次下载
                _downloaddata.DownloadState = DownloadStateEnum.NotAddDownload.ToString();
                // Any error in the request or read marks the item NotAddDownload and deletes the
                // partial file; the state check below then takes the item off the queue.
                _downloaddata.F_DownloadTip = "下载失败！";
                fs.Close();
                if (File.Exists(FileLocalPath + ".velrero"))
                {
                    File.Delete(FileLocalPath + ".velrero");
                }
            }
            if (_downloaddata.DownloadState == DownloadStateEnum.Downloading.ToString())
            {
                _downloaddata.DownloadUrllist.Remove(markedurl);
            }
            // A URL is removed only when fetched in the Downloading state, and this keeps i at 0,
            // so the loop always works on the first remaining URL until the list empties or the
            // item stops.
            i--;

            fs.Close();
            if (stream != null)
            {
                stream.Close();
            }

            if (_downloaddata.DownloadState == DownloadStateEnum.Downloading.ToString())
            {
                if (File.Exists(FileLocalPath + ".velrero"))
                {
                    if (File.Exists(FileLocalPath))
                    {
                        File.Delete(FileLocalPath);
                    }
                    File.Move(FileLocalPath + ".velrero", FileLocalPath);
                }
            }
            else
            {
                // Takes a paused or failed item off the head and skips its remaining URLs; the
                // false return below tells DownloadThread not to count it as finished.
                OnReAddDownloadList(_downloaddata);
                break;
            }
        }

        //暂停或下载失败
        if (_downloaddata.DownloadState != DownloadStateEnum.Downloading.ToString())
        {
            return false;
        }
        return true;
    }

    // Update is called once per frame
    void Update()
    {
        if (!GrobalVariable.IsLoadDownloadList)
        {
            GrobalVariable.IsLoadDownloadList = true;
        }
    }

    /// <summary>
    ///当原下载项下载暂停时需重置添加进下载数组进行队列中的下载器切换
    /// </summary>
    /// <param name="_downloaddata"></param>
    private static void OnReAddDownloadList(DownLoadData _downloaddata)
    {
        // Acts only when the item is the current head, where DownloadThread takes items from; a
        // paused item is removed and appended to the back, any other state is just removed.
        if (GrobalVariable.ObjDownLoadingDic[0] == _downloaddata)
        {
            GrobalVariable.ObjDownLoadingDic.Remove(_downloaddata);
            //下载失败的项不再入队
            if (_downloaddata.DownloadState == DownloadStateEnum.PauseDownload.ToString())
            {
                GrobalVariable.ObjDownLoadingDic.Add(_downloaddata);
            }
        }
    }

    public void OnDragUpdate(string updatetype)
    {
        switch (updatetype)
        {
            case "DownLoadBtn":
                {
                    break;
                }
            default:
                {
                    break;
                }

        }
    }

    /// <summary>
    /// 点击退出按钮
    /// </summary>
    void OnApplicationQuit()
    {
        // The flag is checked only at the top of each outer pass, so the current pass over the
        // queue finishes before the thread stops.
        GrobalVariable.IsOpenDownloadThread = false;
    }

}
