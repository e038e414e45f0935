/*
 * Pop-up ranking page with tabs IntegralBtn, SongBtn and TimeBtn, numbered 1 to 3. Refresh posts
 * one request per type and refills the matching GrobalVariable list; the three requests run at
 * once and may finish in any order. The Ranking component on the same object holds the shown tab
 * in RankTypeIndex, holds RankIndex and Ranktime, and draws with UpdateRanking. Tab buttons call
 * RankingType, which moves the highlight mask and redraws from the lists already loaded.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TinyTeam.UI;

public class Ranking_UI : TTUIPage
{
    Transform IntegralTran;
    Transform SongTran;
    Transform TimeTran;
    public Ranking_UI()
        : base(UIType.PopUp, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/Ranking_UI";
    }
    public override void Awake(UnityEngine.GameObject go)
    {
        IntegralTran = transform.Find("IntegralBtn");
        SongTran = transform.Find("SongBtn");
        TimeTran = transform.Find("TimeBtn");
        transform.Find("CloseBtn").GetComponent<Button>().onClick.AddListener(()=> { Hide(); });
        IntegralTran.GetComponent<Button>().onClick.AddListener(() => { RankingType(1); });
        SongTran.GetComponent<Button>().onClick.AddListener(() => { RankingType(2); });
        TimeTran.GetComponent<Button>().onClick.AddListener(() => { RankingType(3); });
    }

    public override void Refresh()
    {
        // Each opening reads the three lists again, by the server's ranking types 1 to 3.
        transform.GetComponent<Ranking>().StartCoroutine(LoadRanking(1, GrobalVariable.integraList));
        transform.GetComponent<Ranking>().StartCoroutine(LoadRanking(2, GrobalVariable.SongRankList));
        transform.GetComponent<Ranking>().StartCoroutine(LoadRanking(3, GrobalVariable.TimeRankList));
    }

    private IEnumerator LoadRanking(int id, List<RankItem> list)
    {
        // The body is one form field with an empty name whose value is JSON, e.g. {"Type":"1"} for
        // id 1; the type is sent as a string.
        JsonData getData = new JsonData();
        getData["Type"] = id.ToString();
        WWWForm form = new WWWForm();
        form.AddField(string.Empty, getData.ToJson());
        WWW postData = new WWW(InterfaceUrl.GetUserRanking, form);
        yield return postData;
        if (postData.error == null)
        {
            // Cleared and refilled in place because the caller passed the shared list object;
            // assigning a new list to the parameter would not reach GrobalVariable. On a request
            // error the old contents stay.
            list.Clear();
            list.AddRange(JsonMapper.ToObject<List<RankItem>>(JsonMapper.ToObject(postData.text)["content"].ToJson()));
            // The tab on show starts again from its first page with the new list.
            if (id == transform.GetComponent<Ranking>().RankTypeIndex)
            {
                transform.GetComponent<Ranking>().RankIndex = 0;
                transform.GetComponent<Ranking>().Ranktime = 0;
                transform.GetComponent<Ranking>().UpdateRanking(id);
            }
        }
    }

    private void RankingType(int id)
    {
        // Clicking the tab already shown does nothing, so its position is kept.
        if (id == transform.GetComponent<Ranking>().RankTypeIndex)
        {
            return;
        }
        transform.GetComponent<Ranking>().RankTypeIndex = id;
        // All masks are turned off before one is turned on, so a single tab is marked; the default
        // branch marks the first tab for any id outside 1 to 3.
        if (IntegralTran.Find("MaskLog").gameObject.activeSelf)
        {
            IntegralTran.Find("MaskLog").gameObject.SetActive(false);
        }
        if (SongTran.Find("MaskLog").gameObject.activeSelf)
        {
            SongTran.Find("MaskLog").gameObject.SetActive(false);
        }
        if (TimeTran.Find("MaskLog").gameObject.activeSelf)
        {
            TimeTran.Find("MaskLog").gameObject.SetActive(false);
        }
        switch (id)
        {
            case 1:
                IntegralTran.Find("MaskLog").gameObject.SetActive(true);
                break;
            case 2:
                SongTran.Find("MaskLog").gameObject.SetActive(true);
                break;
            case 3:
                TimeTran.Find("MaskLog").gameObject.SetActive(true);
                break;
            default:
                IntegralTran.Find("MaskLog").gameObject.SetActive(true);
                break;
        }
        // Switching tabs resets RankIndex and Ranktime and draws from the list already held, with
        // no new request.
        transform.GetComponent<Ranking>().RankIndex = 0;
        transform.GetComponent<Ranking>().Ranktime = 0;
        transform.GetComponent<Ranking>().UpdateRanking(id);
    }
}
