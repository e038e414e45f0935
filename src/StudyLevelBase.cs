/*
 * Base for the study level screens: GetContent posts the user's token and a course id to the study
 * course endpoint in a coroutine and hands the reply's content, as JSON text, to the caller's
 * callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
public class StudyLevelBase : MonoBehaviour {


    public StudyLevelBase() { }

    public void GetContent(string fid,Action<string> action=null)
    {
        JsonData data = new JsonData();
        data["Token"] = GrobalVariable.masteruser.Token;
        data["Cid"]= fid;
        WWWForm wform = new WWWForm();
        // The whole JSON request goes in as one form field with an empty name.
        wform.AddField(string.Empty, data.ToJson());

        // StartCoroutine needs this component active; the callback runs later, once the reply
        // arrives.
        StartCoroutine(SendPost_C(InterfaceUrl.GetStudyCourseByfid, wform,action));
    }
    IEnumerator SendPost_C(string _url, WWWForm _wform, Action<string> action = null)
    {
        WWW postData = new WWW(_url, _wform);
        yield return postData;
        Debug.Log(postData.text);
        if (postData.error == null)
        {
            JsonData Responedata = JsonMapper.ToObject(postData.text);

            // The callback runs only when the code is "200" and the message is "Success"; network
            // errors and other replies show the failure in the prompt.
            if (Responedata["code"].ToString().Equals("200") && Responedata["message"].ToString().Equals("Success"))
            {
               
                // Re-serialised so subclasses can parse it as a list of StudyContentinfo.
                string content = Responedata["content"].ToJson();
                if (action != null)
                {
                    action(content);
                }

            }
            else
            {
                TinyTeam.UI.TTUIPage.ShowPage<Prompt_UI>();
                Delegates.OnNoticeDelegate("网络连接失败！");
            }
        }
        else
        {
            TinyTeam.UI.TTUIPage.ShowPage<Prompt_UI>();
            Delegates.OnNoticeDelegate("网络连接失败！");
        }
        // Frees the request on both the success and the failure paths.
        postData.Dispose();
    }
}
