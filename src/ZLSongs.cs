using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using SuperScrollView;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Requests shop song lists and search results page by page and stores them in the global
/// per-category content.
/// </summary>
public class ZLSongs : UIBass
{
    public ZLSongs_UI ObjZLSongs;

    /// <summary>
    /// 发送数据请求
    /// </summary>
    /// <param name="jsonstr"></param>
    /// <param name="obj"></param>
    public void SendMessages(string jsonstr, ZLSongs_UI obj, string categoryid)
    {
        // Kept so the coroutine can refresh this panel once the response arrives.
        ObjZLSongs = obj;
        WWWForm _wfform = new WWWForm();
        // The whole JSON request travels as a single form field with an empty name.
        _wfform.AddField(string.Empty, jsonstr);
        StartCoroutine(SendPost(InterfaceUrl.ShopSongListpath, _wfform, categoryid));
    }
    //发送协程
    private IEnumerator SendPost(string _url, WWWForm _wform, string categoryid)
    {
        // Read before the yield: the reply goes to the sort order it was asked for, even when the
        // user has changed the order meanwhile.
        int sorttype = (int)GrobalVariable.ShopSortType;
        WWW postData = new WWW(_url, _wform);
        yield return postData;
        // On a network error only a notice is shown and the list is not refreshed. The waiting
        // event and IsLock below still run.
        if (postData.error != null)
        {
            //默认请求失败
            Delegates.OnNoticeDelegate("Networkerror");
        }
        else
        {
            //在这里接收服务器返回的信息
            string jsonstr = postData.text;

            JsonData jb = JsonMapper.ToObject(jsonstr);
            if (jb["code"].ToString().Equals("200"))
            {
                if (jb["message"].ToString().Equals("Success"))
                {
                    // Any exception skips the rest of the parsing, but the list is still refreshed
                    // below.
                    try
                    {
                        // The empty-category text appears only if nothing was loaded before, so an
                        // empty later page keeps earlier results visible.
                        if (jb["content"].ToString().Equals("NoData") || jb["content"].ToString() == string.Empty || jb["content"].ToString() == null)
                        {
                            if (GrobalVariable.ObjCategoryContent[sorttype][categoryid].Songs.Count == 0)
                            {
                                transform.Find("SongList/SongListScrollRect/Text").GetComponent<Text>().text = "暂未开放该类别下的曲目！";
                            }
                        }
                        else
                        {
                            transform.Find("SongList/SongListScrollRect/Text").GetComponent<Text>().text = string.Empty;
                            List<Songjason> songjasons = JsonMapper.ToObject<List<Songjason>>(jb["content"].ToJson());
                            foreach (var item in songjasons)
                            {
                                //遍历添加songjason
                                GrobalVariable.ObjCategoryContent[sorttype][categoryid].Songs.Add(item);

                                DownLoadData _downloaddata = new DownLoadData();
                                _downloaddata.F_Id = item.F_Id;
                                _downloaddata.F_Name = item.F_Name;
                                _downloaddata.F_MidiPath = item.F_Midi_Path;
                                _downloaddata.F_AudioExample = item.F_Audio_Example;
                                _downloaddata.F_AudioAccompany = item.F_Audio_Accompany;
                                _downloaddata.DownloadUrllist = new List<string>();
                                _downloaddata.DownLoadedsize = 0;
                                _downloaddata.DownloadSpeed = 0;
                                _downloaddata.TotleSize = 0;
                                // State comes from what CheckFileIsBeing reports for this song.
                                // Sizes and speed start at 0.
                                _downloaddata.DownloadState = GrobalVariable.CheckFileIsBeing(_downloaddata).DownloadState;
                                //创建数据添加进下载管理器
                                if (!GrobalVariable.ObjCategoryContent[sorttype][categoryid].DownloadDic.ContainsKey(item.F_Id))
                                {
                                    GrobalVariable.ObjCategoryContent[sorttype][categoryid].DownloadDic.Add(item.F_Id, _downloaddata);
                                }
                                else
                                {
                                    GrobalVariable.ObjCategoryContent[sorttype][categoryid].Songs.Remove(item);
                                }
                            }
                            // Recordcount is stored as PageCount. PageIndex advances only after a
                            // page that had content.
                            GrobalVariable.ObjCategoryContent[sorttype][categoryid].PageCount = int.Parse(jb["Recordcount"].ToString());
                            GrobalVariable.ObjCategoryContent[sorttype][categoryid].PageIndex++;
                        }
                    }
                    catch
                    {
                    }
                }
                else if (jb["message"].ToString().Equals("NoData"))
                {
                    if (GrobalVariable.ObjCategoryContent[sorttype][categoryid].Songs.Count == 0)
                    {
                        transform.Find("SongList/SongListScrollRect/Text").GetComponent<Text>().text = "暂未开放该类别下的曲目！";
                    }
                }
                else if(jb["message"].ToString().Equals("NoLogin"))
                {
                    // The server reports the session as no longer logged in.
                    Delegates.OnLoginOutLineEvent(string.Empty);
                }

            }
            else if(jb["code"].ToString().Equals("NoData"))
            {
                if (GrobalVariable.ObjCategoryContent[sorttype][categoryid].Songs.Count == 0)
                {
                    transform.Find("SongList/SongListScrollRect/Text").GetComponent<Text>().text = "暂未开放该类别下的曲目！";
                }
            }
            // Runs for every response that arrived, including NoData and unrecognised codes.
            ObjZLSongs.AddCurrentSongs();
            ObjZLSongs.CallScrollRectUpdateData();
        }
        // Runs after both error and success, so the waiting indicator is always closed before
        // IsLock is set.
        Delegates.OnWaittingEvent(string.Empty);
        ObjZLSongs.IsLock = true;
    }
    //搜索曲目
    public void SerchSongMessages(string jsonstr, ZLSongs_UI obj, string categoryid)
    {
        // Search differs from the list request: it targets ObjSearchCategroyContent and the
        // "Category/..." text path. On a network error it only closes the waiting indicator and
        // releases IsLock; otherwise SerchCallScrollRectUpdateData releases it.
        ObjZLSongs = obj;
        WWWForm _wfform = new WWWForm();
        _wfform.AddField(string.Empty, jsonstr);
        StartCoroutine(SendSearchPost(InterfaceUrl.SearchSongpath, _wfform, categoryid));
    }
    //发送协程
    private IEnumerator SendSearchPost(string _url, WWWForm _wwwform, string categoryid)
    {
        WWW postData = new WWW(_url, _wwwform);
        yield return postData;
        if (postData.error != null)
        {
            //默认请求失败
            Delegates.OnWaittingEvent(string.Empty);
            ObjZLSongs.IsLock = true;
        }
        else
        {
            //在这里接收服务器返回的信息
            string jsonstr = postData.text;

            JsonData jb = JsonMapper.ToObject(jsonstr);
            if (jb["code"].ToString().Equals("200"))
            {
                try
                {
                    if (jb["message"].ToString().Equals("Success"))
                    {
                        if (jb["content"].ToString().Equals("NoData"))
                        {
                            if (GrobalVariable.ObjSearchCategroyContent[categoryid].Songs.Count == 0)
                            {
                                transform.Find("Category/SongList/SongListScrollRect/Text").GetComponent<Text>().text = "您没有购买或上传该类别下的曲目！";
                            }
                        }
                        else
                        {
                            transform.Find("Category/SongList/SongListScrollRect/Text").GetComponent<Text>().text = string.Empty;
                            List<Songjason> songjasons = JsonMapper.ToObject<List<Songjason>>(jb["content"].ToJson());
                            foreach (var item in songjasons)
                            {
                                // Songs already in the search list are skipped.
                                if (!GrobalVariable.ObjSearchCategroyContent[categoryid].Songs.Contains(item))
                                {
                                    GrobalVariable.ObjSearchCategroyContent[categoryid].Songs.Add(item);
                                    DownLoadData _downloaddata = new DownLoadData();
                                    _downloaddata.F_Id = item.F_Id;
                                    _downloaddata.F_Name = item.F_Name;
                                    _downloaddata.F_MidiPath = item.F_Midi_Path;
                                    _downloaddata.F_AudioExample = item.F_Audio_Example;
                                    _downloaddata.F_AudioAccompany = item.F_Audio_Accompany;
                                    _downloaddata.DownloadUrllist = new List<string>();
                                    _downloaddata.DownLoadedsize = 0;
                                    _downloaddata.DownloadSpeed = 0;
                                    _downloaddata.TotleSize = 0;
                                    _downloaddata.DownloadState = GrobalVariable.CheckFileIsBeing(_downloaddata).DownloadState;
                                    //创建数据添加进下载管理器
                                    if (!GrobalVariable.ObjSearchCategroyContent[categoryid].DownloadDic.ContainsKey(item.F_Id))
                                    {
                                        GrobalVariable.ObjSearchCategroyContent[categoryid].DownloadDic.Add(item.F_Id, _downloaddata);
                                    }
                                    else
                                    {
                                        GrobalVariable.ObjSearchCategroyContent[categoryid].Songs.Remove(item);
                                    }
                                }
                            }
                            // Same paging rule as the list request.
                            GrobalVariable.ObjSearchCategroyContent[categoryid].PageCount = int.Parse(jb["Recordcount"].ToString());
                            GrobalVariable.ObjSearchCategroyContent[categoryid].PageIndex++;
                        }
                    }
                    else if (jb["message"].ToString().Equals("NoData"))
                    {
                        if (GrobalVariable.ObjSearchCategroyContent[categoryid].Songs.Count == 0)
                        {
                            transform.Find("Category/SongList/SongListScrollRect/Text").GetComponent<Text>().text = "您没有购买或上传该类别下的曲目！";
                        }
                    }
                }
                catch
                {
                }
            }
            else if (jb["code"].ToString().Equals("NoData"))
            {
                if (GrobalVariable.ObjSearchCategroyContent[categoryid].Songs.Count == 0)
                {
                    transform.Find("Category/SongList/SongListScrollRect/Text").GetComponent<Text>().text = "您没有购买或上传该类别下的曲目！";
                }
            }

            ObjZLSongs.AddCurrentSerchSongs();
            ObjZLSongs.SerchCallScrollRectUpdateData();
            Delegates.OnWaittingEvent(string.Empty);

        }
    }

}
