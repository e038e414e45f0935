using System.Collections;
using System.Collections.Generic;
using LitJson;
using TinyTeam.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The course-level page driven by CategoryUI. The first opening fetches the levels and has
/// CategoryUI load each level's songs; later openings keep the level and page shown.
/// </summary>
public class Category_UI : TTUIPage
{
    public Category_UI() : base(UIType.Normal, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/Category_UI";
    }

    public override void Refresh()
    {
        Camera.main.orthographic = true;

        if (GrobalVariable.BGM_Play)
        {
            AudioManager.Instance.Playbgm("QuatetiaDrums", true, GrobalVariable.BGM_VOLUNE, false);
        }

        GrobalVariable.AddTTUIPage(this);

        if (CategoryUI.CategoryList.Count == 0)
        {
            // CategoryUI closes the waiting page when the last level's songs have arrived.
            ShowPage<Waitting_UI>();
            gameObject.GetComponent<CategoryUI>().StartCoroutine(GetCategoryList());
        }
        else
        {
            gameObject.GetComponent<CategoryUI>().Init();
        }

        transform.Find("MyMessage/UserName").GetComponent<Text>().text = GrobalVariable.masteruser.UserName;
        transform.Find("MyMessage/GoldCount").GetComponent<Text>().text = GrobalVariable.masteruser.gamecurrency.ToString();

        GrobalVariable.Is_Gameing = false;
    }

    /// <summary>
    /// Fills CategoryUI.CategoryList with the levels and starts the song requests with the first
    /// level; CategoryUI requests the next level after each reply.
    /// </summary>
    IEnumerator GetCategoryList()
    {
        WWWForm wform = new WWWForm();
        wform.AddField(string.Empty, Messages.RequestMsg2("Token", GrobalVariable.masteruser.Token));
        WWW postData = new WWW(InterfaceUrl.MySongpath, wform);
        yield return postData;
        if (postData.error == null)
        {
            JsonData jd = JsonMapper.ToObject(postData.text);
            if (jd["code"].ToString().Equals("200") && jd["message"].ToString().Equals("Success"))
            {
                CategoryUI.CategoryList.AddRange(JsonMapper.ToObject<List<SongCategory>>(jd["content"].ToJson()));
            }
        }
        if (CategoryUI.CategoryList.Count == 0)
        {
            ClosePage<Waitting_UI>();
            yield break;
        }
        JsonData userJson = new JsonData();
        userJson["Token"] = GrobalVariable.masteruser.Token;
        userJson["CategoryId"] = CategoryUI.CategoryList[0].F_Id;
        gameObject.GetComponent<CategoryUI>().GetSong(userJson.ToJson(), CategoryUI.CategoryList[0].F_Id);
    }
}
