using TinyTeam.UI;
using UnityEngine;

/// <summary>
/// The course-level page driven by CategoryUI. The first opening has CategoryUI load the levels
/// and each level's songs; later openings keep the level and page shown.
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
            gameObject.GetComponent<CategoryUI>().StartCoroutine(CategoryUI.GetCategoryList(gameObject.GetComponent<CategoryUI>()));
        }
        else
        {
            gameObject.GetComponent<CategoryUI>().Init();
        }

        GrobalVariable.Is_Gameing = false;
    }
}
