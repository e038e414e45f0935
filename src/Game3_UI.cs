/*
 * Page wrapper for the Game3_UI prefab: each Refresh starts a round in its Game3UI component with
 * the song passed as data.
 */
using UnityEngine;
using TinyTeam.UI;

public class Game3_UI : TTUIPage
{
    static SongStruct ss = null;
    public Game3_UI() : base(UIType.Normal, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/Game3_UI";
    }
    public override void Awake(GameObject go)
    {
    }
    public override void Refresh()
    {
        Camera.main.orthographic = false;
        SongStruct s = (data != null) ? data as SongStruct : null;
        // With no song passed and none kept from before, the page closes; otherwise the static
        // field keeps the last song for reuse.
        if (s == null && ss == null)
        {
            TTUIPage.ClosePage<Game3_UI>();
            return;
        }
        if (s != null)
        {
            ss = s;
        }
        GrobalVariable.AddTTUIPage(this);
        TTUIPage.ShowPage<Waitting_UI>();

        gameObject.GetComponent<Game3UI>().Init(ss);
        AudioManager.Instance.PauseOnly();
    }
}
