/// <summary>
/// One entry of the new-songs list (GrobalVariable.newsongList).
/// </summary>
public class NewSongItem
{
    public string name { get; set; }
}
