/*
 * Fetches the homework song list, and each song's result, from the server and stores them in
 * GrobalVariable.ObjHomeWorkSongs under the empty-string key. SendMessages posts the JSON request,
 * and SendPost parses the reply: it fills the song list and one download record per song, then
 * asks the UI for results through PostRecordType. SendTypeMessages posts a result request for one
 * song index, and SendTypePost sets that song's score and finish flag and makes the UI redraw its
 * list. In both replies a NoLogin message raises the logout event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

using AnasysSheet;

public class MyHomeWork : MonoBehaviour {
    //UI引用
    public MyHomeWork_UI ObjMyHomeWork;

	/// <summary>
    /// 获取作业列表断回的数据
    /// </summary>
    /// <param name="jsonstr"></param>
    /// <param name="obj"></param>
	public void SendMessages(string jsonstr, MyHomeWork_UI obj) {
        ObjMyHomeWork = obj;
		WWWForm wform = new WWWForm();
		// The request JSON is sent as the value of a single form field whose name is empty.
		wform.AddField(string.Empty, jsonstr);
        StartCoroutine(SendPost(InterfaceUrl.HomeWorkPath, wform));
     
    }
    IEnumerator SendPost(string _url, WWWForm _wform) {
		WWW postData = new WWW(_url, _wform);
		yield return postData;
		// On a network error the reply is only logged; neither the waiting event nor
		// PostRecordType is raised.
		if (postData.error != null)
		{
			Debug.Log(postData.error);
			
		}
		else
		{
			Debug.Log(postData.text);
			JsonData jsReader = JsonMapper.ToObject(postData.text);
			// The list is changed only when code is "200" and message is "Success". A content of
			// "NoData" or an empty content leaves it unchanged.
			if (jsReader["code"].ToString().Equals("200"))
			{
                if (jsReader["message"].ToString().Equals("Success"))
                {
                    //对返回的歌曲信息进行处理
                    try
                    {
                        if (jsReader["content"].ToString().Equals("NoData") || jsReader["content"].ToString() == string.Empty || jsReader["content"].ToString() == null)
                        { 
                        }
                        else
                        {
                            List<HomeWorkSongJson> homeworksongs = JsonMapper.ToObject<List<HomeWorkSongJson>>(jsReader["content"].ToJson());

                            // All homework songs share one HomeWorkContent entry under the empty
                            // key, which is created the first time the dictionary is found empty.
                            if(GrobalVariable.ObjHomeWorkSongs.Count <= 0)
                                GrobalVariable.ObjHomeWorkSongs.Add(string.Empty, new HomeWorkContent());

                            foreach (var item in homeworksongs)
                            {
                                GrobalVariable.ObjHomeWorkSongs[string.Empty].HomeWorkSongs.Add(item);

                                //对比存在的列表，不存在的则缓存
                                DownLoadData downloaddata = new DownLoadData();
                                downloaddata.F_Id = item.F_SongId;
                                downloaddata.F_Name = item.F_Name;
                                downloaddata.F_MidiPath =item.F_Midi_Path;
                                downloaddata.F_AudioExample = item.F_Audio_Example;
                                downloaddata.F_AudioAccompany = item.F_Audio_Accompany;
                                downloaddata.DownloadUrllist = new List<string>();
                                // A new download record starts with no URLs and zero progress;
                                // only DownloadState comes from CheckFileIsBeing.
                                downloaddata.DownLoadedsize = 0;
                                downloaddata.DownloadSpeed = 0;
                                downloaddata.TotleSize = 0;
                                //判断是否有完整的曲谱列表
                                downloaddata.DownloadState = GrobalVariable.CheckFileIsBeing(downloaddata).DownloadState;
                                // If the song id is already in DownloadDic, the item just appended
                                // is removed again, so repeated requests keep one entry per song
                                // id.
                                if(!GrobalVariable.ObjHomeWorkSongs[string.Empty].DownloadDic.ContainsKey(item.F_SongId))
                                    GrobalVariable.ObjHomeWorkSongs[string.Empty].DownloadDic.Add(item.F_SongId, downloaddata);
                                else
                                    GrobalVariable.ObjHomeWorkSongs[string.Empty].HomeWorkSongs.Remove(item);
                            }
                           
                        }
                    }
                    catch (Exception ex)
                    {
                        Debug.Log(ex.Message);
                    }
                }
                else if (jsReader["message"].ToString().Equals("NoLogin"))
                {
                    Delegates.OnLoginOutLineEvent(string.Empty);
                }
                else
                {
                    Debug.Log(jsReader["message"].ToString());
                }
                // PostRecordType runs for every code-200 reply whatever its message, and the
                // waiting event runs for every reply that arrived without a network error.
                ObjMyHomeWork.PostRecordType();
            }
            Delegates.OnWaittingEvent(string.Empty);
        }
        postData.Dispose();
	}
    /// <summary>
    /// 获取作业成绩的数据
    /// </summary>
    /// <param name="jsonstr"></param>
    /// <param name="obj"></param>
    public void SendTypeMessages(string jsonstr, MyHomeWork_UI obj,int id)
    {
        ObjMyHomeWork = obj;
        WWWForm wform = new WWWForm();
        wform.AddField(string.Empty, jsonstr);
       
        // id is the index into HomeWorkSongs whose result is requested, so the list filled by
        // SendPost must already contain that index.
        StartCoroutine(SendTypePost(InterfaceUrl.HomeWorkRecordPath, wform,id));

    }
    IEnumerator SendTypePost(string _url, WWWForm _wform,int id)
    {
        WWW postData = new WWW(_url, _wform);
        yield return postData;
        if (postData.error != null)
        {
            // A failed request marks the song as not finished, as any other failed reply does,
            // and the list is still drawn.
            GrobalVariable.ObjHomeWorkSongs[string.Empty].HomeWorkSongs[id].F_Finish = "false";
            ObjMyHomeWork.CallScrollRectUpdateData();
        }
        else
        {
            JsonData jsReader = JsonMapper.ToObject(postData.text);
            if (jsReader["code"].ToString().Equals("200"))
            {
                if (jsReader["message"].ToString().Equals("Success"))
                {
                    //对返回的作业信息进行处理
                    try
                    {
                        
                        // When there is no content, the song's score and finish flag keep their
                        // current values.
                        if (jsReader["content"].ToString().Equals("NoData") || jsReader["content"].ToString() == string.Empty || jsReader["content"].ToString() == null)
                        {
                            //传入的null,每一次都会有请求服务器做的判断，相当于状态永远是null,新歌并不会显示
                        }
                        else
                         {
                            GrobalVariable.ObjHomeWorkSongs[string.Empty].HomeWorkSongs[id].F_Score = jsReader["content"]["Score"].ToString();
                            // Finish rule: a non-empty Wrong string marks the song finished. With
                            // Wrong empty, any Score other than "0" also finishes it, so Score
                            // "85" gives "true" and Score "0" gives "false".
                            if (jsReader["content"]["Wrong"].ToString() != string.Empty)
                            {
                                GrobalVariable.ObjHomeWorkSongs[string.Empty].HomeWorkSongs[id].F_Finish = "true";
                            }
                            else
                            {//_音乐全部音符正确，才算完成
                                if (jsReader["content"]["Score"].ToString() != "0")
                                {
                                    GrobalVariable.ObjHomeWorkSongs[string.Empty].HomeWorkSongs[id].F_Finish = "true";
                                }
                                else {
                                    GrobalVariable.ObjHomeWorkSongs[string.Empty].HomeWorkSongs[id].F_Finish = "false";
                                }
                               
                            }
                              
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure while reading the content is only logged, and the list is
                        // still redrawn below.
                        Debug.Log(ex.Message);
                    }
                }
                else if (jsReader["message"].ToString().Equals("NoLogin"))
                {
                    // NoLogin leaves F_Finish unchanged, but the list is still redrawn.
                    Delegates.OnLoginOutLineEvent(string.Empty);
                }
                else
                {
                    GrobalVariable.ObjHomeWorkSongs[string.Empty].HomeWorkSongs[id].F_Finish = "false";
                }
                //UI界面刷新列表
                ObjMyHomeWork.CallScrollRectUpdateData();
            }
        }
        postData.Dispose();
    }
}
