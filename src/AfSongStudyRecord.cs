using LitJson;

/// <summary>
/// The study record posted after a song; F_GameType 0 is drum mode, 1 fruit mode.
/// </summary>
public class AfSongStudyRecord
{
    public string Token { get; set; }
    public string F_SongID { get; set; }
    public int F_Score { get; set; }
    public int F_GameType { get; set; }
    public JsonData ToJason()
    {
        JsonData dta = new JsonData()
        {
            ["Token"] = Token,
            ["F_SongID"] = F_SongID,
            ["F_Score"] = F_Score,
            ["F_GameType"] = F_GameType,
        };

        return dta;
    }
}
