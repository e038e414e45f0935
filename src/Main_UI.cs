using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using TinyTeam.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main page: opens the song shop, the course levels, the challenges, the study page, the
/// homework, the records, the drum connection and the quit question. The first opening fetches the
/// notices for the ticker.
/// </summary>
public class Main_UI : TTUIPage
{
    private bool noticeloaded = false;

    public Main_UI() : base(UIType.Normal, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/Main_UI";
    }

    public override void Awake(GameObject go)
    {
        // Full pages replace this one and come back to it with their back buttons; popups open
        // over it.
        transform.Find("ZLSongsBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            Hide();
            ShowPage<ZLSongs_UI>();
        });
        transform.Find("CategoryBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            Hide();
            ShowPage<Category_UI>();
        });
        transform.Find("PKBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            Hide();
            ShowPage<PKCategory_UI>();
        });
        transform.Find("StudyBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            Hide();
            ShowPage<StudyFol_UI>();
        });
        transform.Find("HomeWorkBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            ShowPage<MyHomeWork_UI>();
        });
        transform.Find("RecordBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            ShowPage<Record_UI>();
        });
        transform.Find("BluetoothBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            ShowPage<Bluetooth_UI>();
        });
        transform.Find("QuitBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            ShowPage<ApplicationQuit_UI>();
        });
    }

    public override void Refresh()
    {
        Camera.main.orthographic = true;

        if (GrobalVariable.BGM_Play)
        {
            AudioManager.Instance.Playbgm("QuatetiaDrums", true, GrobalVariable.BGM_VOLUNE, false);
        }
        // The main page is the root of the page history: showing it drops every page above it.
        GrobalVariable.AddTTUIPage(this);


        if (!noticeloaded)
        {
            // The page itself is no component, so the request runs on the fitter of its root.
            gameObject.GetComponent<UIBass>().StartCoroutine(GetNotices());
        }
    }

    /// <summary>
    /// Joins the notices, one a line, into GrobalVariable.NoticeStr, then starts the ticker, which
    /// reads NoticeStr when it starts.
    /// </summary>
    IEnumerator GetNotices()
    {
        WWWForm wform = new WWWForm();
        wform.AddField(string.Empty, Messages.RequestMsg2("Token", GrobalVariable.masteruser.Token));
        WWW postData = new WWW(InterfaceUrl.NoticePath, wform);
        yield return postData;
        if (postData.error == null)
        {
            JsonData jd = JsonMapper.ToObject(postData.text);
            if (jd["code"].ToString().Equals("200") && jd["message"].ToString().Equals("Success"))
            {
                List<string> notices = new List<string>();
                for (int i = 0; i < jd["content"].Count; i++)
                {
                    notices.Add(jd["content"][i]["F_Content"].ToString());
                }
                GrobalVariable.NoticeStr = string.Join(Environment.NewLine, notices.ToArray());
            }
        }
        noticeloaded = true;
        transform.Find("Notices").gameObject.SetActive(true);
    }
}
