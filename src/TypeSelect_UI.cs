using TinyTeam.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup to choose how to play the given song: drum mode (Game_UI) or fruit mode (Game3_UI).
/// </summary>
public class TypeSelect_UI : TTUIPage
{
    private SongStruct song;

    public TypeSelect_UI() : base(UIType.PopUp, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/TypeSelect_UI";
    }

    public override void Awake(GameObject go)
    {
        transform.Find("DrumBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            Hide();
            ShowPage<Game_UI>(song);
        });
        transform.Find("FruitBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            Hide();
            ShowPage<Game3_UI>(song);
        });
        transform.Find("CloseBtn").GetComponent<Button>().onClick.AddListener(() => { Hide(); });
    }

    public override void Refresh()
    {
        // Without a song there is nothing to choose for.
        song = data as SongStruct;
        if (song == null)
        {
            Hide();
        }
    }
}
