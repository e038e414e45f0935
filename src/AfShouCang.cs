/// <summary>
/// A song to add to the favourites.
/// </summary>
public class AfShouCang
{
    public string F_SongID { get; set; }
    public string F_Name { get; set; }
}
