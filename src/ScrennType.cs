/// <summary>
/// Kind of screen currently shown.
/// </summary>
public enum ScrennType
{
    Other
}
