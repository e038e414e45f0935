/*
 * Adds a song to the user's favourites each time the popup is shown with an AfShouCang. Refresh
 * posts the token, song id and name, and SendPost writes the outcome into the Tip text once the
 * server answers.
 */
using System.Collections;
using LitJson;
using TinyTeam.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup that adds the given song to the user's favourites and shows the result.
/// </summary>
public class ShouCang_UI : TTUIPage
{
    public ShouCang_UI() : base(UIType.PopUp, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/ShouCang_UI";
    }

    public override void Awake(GameObject go)
    {
        transform.Find("CloseBtn").GetComponent<Button>().onClick.AddListener(() => { Hide(); });
    }

    public override void Refresh()
    {
        AfShouCang sc = data as AfShouCang;
        // Shown with null data or data of another type, the popup closes at once and sends
        // nothing.
        if (sc == null)
        {
            Hide();
            return;
        }
        // Clears the last result, so the tip stays empty until this request answers.
        transform.Find("Tip").GetComponent<Text>().text = string.Empty;
        JsonData jd = new JsonData();
        jd["Token"] = GrobalVariable.masteruser.Token;
        jd["F_SongID"] = sc.F_SongID;
        jd["F_Name"] = sc.F_Name;
        WWWForm wform = new WWWForm();
        // The JSON goes in a single form field with an empty name, as in Main_UI's notice request.
        wform.AddField(string.Empty, jd.ToJson());
        // The page itself is no component, so the request runs on the fitter of its root.
        gameObject.GetComponent<UIBass>().StartCoroutine(SendPost(InterfaceUrl.AddAfShoucang, wform));
    }

    IEnumerator SendPost(string _url, WWWForm _wform)
    {
        WWW postData = new WWW(_url, _wform);
        yield return postData;
        // A network error ends the coroutine before parsing, so only a reply that arrived is read
        // as JSON.
        if (postData.error != null)
        {
            transform.Find("Tip").GetComponent<Text>().text = "网络连接失败！";
            yield break;
        }
        JsonData jd = JsonMapper.ToObject(postData.text);
        // Only code "200" together with message "Success" counts as added; any other reply shows
        // the failure text.
        if (jd["code"].ToString().Equals("200") && jd["message"].ToString().Equals("Success"))
        {
            transform.Find("Tip").GetComponent<Text>().text = "收藏成功！";
        }
        else
        {
            transform.Find("Tip").GetComponent<Text>().text = "收藏失败！";
        }
    }
}
