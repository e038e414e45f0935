/*
 * Popup page around the start movie prefab: its TG_Btn skip button makes the same switch to
 * Main_UI that StartMovie makes at video end, and each Refresh sets the main camera orthographic
 * and pauses audio through AudioManager.PauseOnly.
 */
using TinyTeam.UI;
using UnityEngine;
using UnityEngine.UI;

public class StartMovie_UI : TTUIPage
{
    public StartMovie_UI() : base(UIType.PopUp, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/StartMovie_UI";
    }
    public override void Awake(GameObject go)
    {

        transform.Find("TG_Btn").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            TTUIPage.ClosePage<StartMovie_UI>();
            TTUIPage.ShowPage<Main_UI>();

        });


    }
    public override void Refresh()
    {
        Camera.main.orthographic = true;
        StudyContentinfo StudyContent = null;
        if (data == null)
        {
            StudyContent = null;
        }
        else
        {
            StudyContent = data as StudyContentinfo;
        }
        AudioManager.Instance.PauseOnly();

    }
}
