/*
 * Fetches pages of shop songs and search results over HTTP and merges them into shared
 * per-category caches in GrobalVariable. SendMessages and SerchSongMessages remember the
 * requesting ZLSongs_UI, put the JSON request into one form field with an empty name, and start a
 * coroutine that posts it. Each coroutine reads the reply's code, message and content and appends
 * the songs, with one DownLoadData record per id. It stores Recordcount as PageCount, advances
 * PageIndex, and then has the UI object rebuild its list. The list coroutine sets the UI's IsLock
 * to true on every path once it ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using SuperScrollView;
using UnityEngine;
using UnityEngine.UI;

public class ZLSongs : UIBass
{
    /// <summary>
    /// The UI that made the latest request; each call overwrites it, and a coroutine reads it only
    /// when its reply arrives, so a reply refreshes whichever UI asked last.
    /// </summary>
    public ZLSongs_UI ObjZLSongs;

    /// <summary>
    /// 发送数据请求
    /// </summary>
    /// <param name="jsonstr"></param>
    /// <param name="obj"></param>
    public void SendMessages(string jsonstr, ZLSongs_UI obj, string categoryid)
    {
        ObjZLSongs = obj;
        WWWForm _wfform = new WWWForm();
        _wfform.AddField(string.Empty, jsonstr);
        StartCoroutine(SendPost(InterfaceUrl.ShopSongListpath, _wfform, categoryid));
    }
    //发送协程
    private IEnumerator SendPost(string _url, WWWForm _wform, string categoryid)
    {
        // Read before the yield: the reply goes to the sort order it was asked for, even when the
        // user has changed the order meanwhile.
        int sorttype = (int)GrobalVariable.ShopSortType;
        // categoryid, like sorttype, is fixed for this request, so the reply is filed under it
        // even if the selected category changes meanwhile.
        WWW postData = new WWW(_url, _wform);
        yield return postData;
        // A network error only shows the Networkerror notice; the cache and the list stay as they
        // were.
        if (postData.error != null)
        {
            //默认请求失败
            Delegates.OnNoticeDelegate("Networkerror");
        }
        else
        {
            // A reply that is no JSON, lacks its code, or whose songs or Recordcount fail to
            // parse is shown as a failed request, and the list is not refreshed. The waiting
            // event and IsLock below still run.
            try
            {
                //在这里接收服务器返回的信息
                string jsonstr = postData.text;

                JsonData jb = JsonMapper.ToObject(jsonstr);
                // Two reply shapes are handled: code "200" with a Success, NoData or NoLogin
                // message, and code "NoData". Any other code or message changes nothing, but the
                // list is still refreshed below.
                if (jb["code"].ToString().Equals("200"))
                {
                    if (jb["message"].ToString().Equals("Success"))
                    {
                        if (jb["content"].ToString().Equals("NoData") || jb["content"].ToString() == string.Empty || jb["content"].ToString() == null)
                        {
                            // The empty-category text is set only while the cache has no songs, so
                            // a later empty page keeps earlier pages on screen.
                            if (GrobalVariable.ObjCategoryContent[sorttype][categoryid].Songs.Count == 0)
                            {
                                transform.Find("SongList/SongListScrollRect/Text").GetComponent<Text>().text = "暂未开放该类别下的曲目！";
                            }
                        }
                        else
                        {
                            transform.Find("SongList/SongListScrollRect/Text").GetComponent<Text>().text = string.Empty;
                            // The empty-category text is cleared first; content is then serialised
                            // back to JSON and mapped to Songjason objects.
                            List<Songjason> songjasons = JsonMapper.ToObject<List<Songjason>>(jb["content"].ToJson());
                            // Recordcount is stored as PageCount, before any song is added, so a reply
                            // whose count fails to parse adds none.
                            GrobalVariable.ObjCategoryContent[sorttype][categoryid].PageCount = int.Parse(jb["Recordcount"].ToString());
                            // Each song is appended. If DownloadDic already has a record for its
                            // id, the new record is dropped, the existing one is kept, and
                            // Remove(item) is called on Songs.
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
                                // A new record starts with no URLs and zero size, speed and
                                // downloaded bytes; only its state comes from CheckFileIsBeing.
                                _downloaddata.DownloadUrllist = new List<string>();
                                _downloaddata.DownLoadedsize = 0;
                                _downloaddata.DownloadSpeed = 0;
                                _downloaddata.TotleSize = 0;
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
                            // PageIndex advances only after a page that had content.
                            GrobalVariable.ObjCategoryContent[sorttype][categoryid].PageIndex++;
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
                // Reached by every reply that parses, whatever its branch, so the UI re-reads the
                // cache each time; AddCurrentSongs runs before the scroll view refresh.
                ObjZLSongs.AddCurrentSongs();
                ObjZLSongs.CallScrollRectUpdateData();
            }
            catch
            {
                // Shows the prompt page and the Networkerror notice; any cache changes made before
                // the failure remain.
                TinyTeam.UI.TTUIPage.ShowPage<Prompt_UI>();
                Delegates.OnNoticeDelegate("Networkerror");
            }
        }
        // Runs after every outcome, including a network error and a caught failure, so the waiting
        // indicator closes and IsLock is released once per request.
        Delegates.OnWaittingEvent(string.Empty);
        ObjZLSongs.IsLock = true;
    }
    //搜索曲目
    public void SerchSongMessages(string jsonstr, ZLSongs_UI obj, string categoryid)
    {
        // Search differs from the list request: it targets ObjSearchCategroyContent and the
        // "Category/..." text path. On a network error it only closes the waiting indicator and
        // releases IsLock, on a reply that fails to parse it also shows the notice; otherwise
        // SerchCallScrollRectUpdateData releases it.
        ObjZLSongs = obj;
        WWWForm _wfform = new WWWForm();
        _wfform.AddField(string.Empty, jsonstr);
        StartCoroutine(SendSearchPost(InterfaceUrl.SearchSongpath, _wfform, categoryid));
    }
    //发送协程
    private IEnumerator SendSearchPost(string _url, WWWForm _wwwform, string categoryid)
    {
        // A new keyword puts a fresh entry under the same key; a late reply to the old keyword
        // is then dropped, and the new request releases the waiting indicator and IsLock.
        CategoryContent asked = GrobalVariable.ObjSearchCategroyContent[categoryid];
        WWW postData = new WWW(_url, _wwwform);
        yield return postData;
        if (asked != GrobalVariable.ObjSearchCategroyContent[categoryid])
        {
            yield break;
        }
        if (postData.error != null)
        {
            //默认请求失败
            Delegates.OnWaittingEvent(string.Empty);
            ObjZLSongs.IsLock = true;
        }
        else
        {
            // A reply that is no JSON, lacks its code, or whose songs or Recordcount fail to
            // parse is shown as a failed request, as the list request does, and the waiting
            // indicator and IsLock are released.
            try
            {
                //在这里接收服务器返回的信息
                string jsonstr = postData.text;

                JsonData jb = JsonMapper.ToObject(jsonstr);
                if (jb["code"].ToString().Equals("200"))
                {
                    if (jb["message"].ToString().Equals("Success"))
                    {
                        // Here only the literal NoData content counts as empty; the list request
                        // also treats an empty content string as empty.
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
                            // Each page overwrites PageCount with its own Recordcount.
                            GrobalVariable.ObjSearchCategroyContent[categoryid].PageCount = int.Parse(jb["Recordcount"].ToString());
                            foreach (var item in songjasons)
                            {
                                // Songs the search cache already contains are skipped before the
                                // DownloadDic check, so a page the server repeats adds nothing.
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
                            // PageIndex advances even when every song on the page was skipped; for
                            // example, a page of 10 already-cached songs still moves on to the
                            // next page.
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
                else if (jb["code"].ToString().Equals("NoData"))
                {
                    if (GrobalVariable.ObjSearchCategroyContent[categoryid].Songs.Count == 0)
                    {
                        transform.Find("Category/SongList/SongListScrollRect/Text").GetComponent<Text>().text = "您没有购买或上传该类别下的曲目！";
                    }
                }

                ObjZLSongs.AddCurrentSerchSongs();
                ObjZLSongs.SerchCallScrollRectUpdateData();
                // The waiting indicator closes after the refresh calls; if they throw, the catch
                // closes it instead.
                Delegates.OnWaittingEvent(string.Empty);
            }
            catch
            {
                TinyTeam.UI.TTUIPage.ShowPage<Prompt_UI>();
                Delegates.OnNoticeDelegate("Networkerror");
                Delegates.OnWaittingEvent(string.Empty);
                ObjZLSongs.IsLock = true;
            }
        }
    }

}
