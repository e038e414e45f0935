using System.Collections.Generic;
using System.Linq;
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
        // One line per player, the player's own entry in its place by score, e.g. "1. bob 850".
        Rank mine = ranks[ranks.Count - 1];
        List<Rank> ordered = ranks.OrderByDescending(r => r.Score).ThenBy(r => r == mine ? 0 : 1).ToList();
        List<string> lines = new List<string>();
        for (int i = 0; i < ordered.Count; i++)
        {
            lines.Add(string.Format("{0}. {1} {2}", i + 1, ordered[i].Name, ordered[i].Score));
        }
        transform.Find("RankText").GetComponent<Text>().text = string.Join("\n", lines.ToArray());
        transform.Find("MyScore").GetComponent<Text>().text = string.Format("{0}. {1} {2}", ordered.IndexOf(mine) + 1, mine.Name, mine.Score);
    }
}
