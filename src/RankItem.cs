/// <summary>
/// One row of the leaderboards (GrobalVariable.integraList/SongRankList/TimeRankList).
/// </summary>
public class RankItem
{
    public string realname { get; set; }
    public int songcount { get; set; }
    public float totleonlinetime { get; set; }
    public int score { get; set; }
}
