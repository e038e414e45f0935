/// <summary>
/// What the player is studying when a song is opened.
/// </summary>
public enum StudyType
{
    Songs
}
