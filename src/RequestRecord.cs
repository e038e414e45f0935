/// <summary>
/// The request context of the song last opened from the shop.
/// </summary>
public static class RequestRecord
{
    public static string Token;
    public static string F_SongID;
    public static string F_CategoryID;
}
