using System.Collections;
using System.Collections.Generic;
using LitJson;
using TinyTeam.UI;
using UnityEngine;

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

        GrobalVariable.Is_Gameing = false;
    }

    /// <summary>
    /// Fills CategoryUI.CategoryList with the levels and starts CategoryUI's song requests, which
    /// go on level by level.
    /// </summary>
    IEnumerator GetCategoryList()
    {
        WWWForm wform = new WWWForm();
        wform.AddField(string.Empty, Messages.RequestMsg2("Token", GrobalVariable.masteruser.Token));
        WWW postData = new WWW(InterfaceUrl.MySongpath, wform);
        yield return postData;
        JsonData jd = postData.error == null ? JsonMapper.ToObject(postData.text) : null;
        if (jd == null || !jd["message"].ToString().Equals("Success"))
        {
            ClosePage<Waitting_UI>();
            yield break;
        }
        CategoryUI.CategoryList.AddRange(JsonMapper.ToObject<List<SongCategory>>(jd["content"].ToJson()));
        gameObject.GetComponent<CategoryUI>().GetSongs(CategoryUI.CategoryList[0].F_Id);
    }
}
