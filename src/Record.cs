/*
 * Posts a JSON request for study records and loads the reply into the global studyRecordJson list.
 * SendMessages remembers the Record_UI to refresh and starts the SendPost coroutine. SendPost
 * waits for the response; on a code 200 reply with message Success it maps the content into typed
 * records, and on NoLogin it raises the logout event. Every code 200 reply then asks the stored
 * Record_UI to redraw.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public class Record : MonoBehaviour {

    public Record_UI ObjRecord;

    public void SendMessages(string jsonstr,Record_UI obj)
    {
        // Replaced on every call, and the coroutine reads this field only when the reply arrives,
        // so a reply refreshes whichever Record_UI was passed most recently.
        ObjRecord=obj;
        WWWForm _wform = new WWWForm();
        _wform.AddField(string.Empty, jsonstr);
        StartCoroutine(SendPost(InterfaceUrl.GetStadyRecordPath, _wform));
    }

    IEnumerator SendPost(string _url, WWWForm _wform)
    {
        WWW _postData = new WWW(_url, _wform);
        yield return _postData;
        if (_postData.error != null)//如果服务器没有收到
        {
            Debug.Log(_postData.error);//显示错误信息  
        }
        else
        {
            try
            {
                // Cleared before parsing, so NoData, a failed content parse or a non-200 code
                // leaves no earlier records in the list.
                GrobalVariable.studyRecordJson.Clear();
                JsonData reply = JsonMapper.ToObject(_postData.text);
                if (reply["code"].ToString().Equals("200"))
                {
                    if (reply["message"].ToString().Equals("Success"))
                    {
                   
                        try
                        {
                            if (reply["content"].ToString().Equals("NoData") || reply["content"].ToString() == string.Empty || reply["content"].ToString() == null)
                            {

                            }
                            else
                            {
                                System.Collections.Generic.List<StudyRecordJson> records = JsonMapper.ToObject<System.Collections.Generic.List<StudyRecordJson>>(reply["content"].ToJson());

                                foreach (StudyRecordJson record in records)
                                {
                                    GrobalVariable.studyRecordJson.Add(record);
                                }
                            }
                       
                        }
                        catch (System.Exception e) {
                            Debug.Log(e.Message);
                        }
                    }
                    else if (reply["message"].ToString().Equals("NoLogin"))
                    {
                         Delegates.OnLoginOutLineEvent(string.Empty);
                    }
                    // Runs for every code 200 reply, including NoLogin and a failed content parse,
                    // so the view always redraws from whatever the list now holds.
                    ObjRecord.CallScrollRectUpdateData();
                
                }
            }
            catch (System.Exception e)
            {
                // A reply that is not the JSON envelope (e.g. an HTML page) is only logged.
                Debug.Log(e.Message);
            }
        }
        // Closes the waiting indicator for every reply, a transport error included.
        Delegates.OnWaittingEvent(string.Empty);
    }
}
