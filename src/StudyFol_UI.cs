/*
 * Normal page for the study prefab; each Refresh starts the looping drum music when background
 * music is enabled, registers the page with GrobalVariable, shows the user's name and gold count,
 * and clears the in-game flag.
 */
using TinyTeam.UI;
using UnityEngine;

public class StudyFol_UI : TTUIPage
{
    public StudyFol_UI() : base(UIType.Normal, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/StudyFol_UI";
    }
    public override void Awake(GameObject go)
    {


    }
    public override void Refresh()
    {
        Camera.main.orthographic = true;

        if (GrobalVariable.BGM_Play)
        {
            AudioManager.Instance.Playbgm("QuatetiaDrums", true,GrobalVariable.BGM_VOLUNE, false);

        }
        GrobalVariable.AddTTUIPage(this);

        // Needs GrobalVariable.masteruser to be set before the page is shown.
        transform.Find("MyMessage/UserName").GetComponent<UnityEngine.UI.Text>().text = GrobalVariable.masteruser.UserName;
        transform.Find("MyMessage/GoldCount").GetComponent<UnityEngine.UI.Text>().text = GrobalVariable.masteruser.gamecurrency.ToString();


        GrobalVariable.Is_Gameing = false;

    }
}
