/*
 * UI page wrapper that loads the Game_UI prefab and, on refresh, starts a song on its GameUI
 * component.
 */
using UnityEngine;
using TinyTeam.UI;

public class Game_UI : TTUIPage {
    public Game_UI()
        : base(UIType.Normal, UIMode.DoNothing, UICollider.None) 
    {
        uiPath = "UIPrefab/Game_UI";
    }

    public override void Awake(GameObject go)
    {
    }

    public override void Refresh()
    {
        UnityEngine.Camera.main.orthographic = true;
        SongStruct _st = data == null ? null : data as SongStruct;
        // The song is kept in a static field, so a refresh with no data replays the last song;
        // with no song at all, the page hides.
        if (_st == null && ss == null)
        {
            Hide();
            return;
        }
        if (_st != null)
        {
            ss = _st;
        }
        GrobalVariable.AddTTUIPage(this);
        // Opens the waiting page, which Delay_e closes once loading finishes.
        ShowPage<Waitting_UI>();
        gameObject.GetComponent<GameUI>().Init(ss);
        AudioManager.Instance.PauseOnly();
    }
    private static SongStruct ss = null;
}
