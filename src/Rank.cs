/// <summary>
/// One entry of a song's ranking as AddSongStudyRecord sends it.
/// </summary>
public class Rank
{
    public string Name { get; set; }
    public int Score { get; set; }
    public string Songid { get; set; }
}
