using System.Collections.Generic;
using TinyTeam.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup with a song's ranking after a game; the player's own entry comes last in the data.
/// OK returns from the game as the game's back button does.
/// </summary>
public class GameEnd_UI : TTUIPage
{
    public GameEnd_UI() : base(UIType.PopUp, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/GameEnd_UI";
    }

    public override void Awake(GameObject go)
    {
        transform.Find("OkBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            Hide();
            GrobalVariable.PreTTUIPage(1);
            if (GrobalVariable.BGM_Play)
            {
                AudioManager.Instance.Playbgm("QuatetiaDrums", true, GrobalVariable.BGM_VOLUNE, true);
            }
        });
    }

    public override void Refresh()
    {
        List<Rank> ranks = data as List<Rank>;
        if (ranks == null)
        {
            Hide();
            return;
        }
        // One line per ranked player, e.g. "1. bob 850".
        List<string> lines = new List<string>();
        for (int i = 0; i < ranks.Count - 1; i++)
        {
            lines.Add(string.Format("{0}. {1} {2}", i + 1, ranks[i].Name, ranks[i].Score));
        }
        transform.Find("RankText").GetComponent<Text>().text = string.Join("\n", lines.ToArray());
        transform.Find("MyScore").GetComponent<Text>().text = ranks[ranks.Count - 1].Score.ToString();
    }
}
