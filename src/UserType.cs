/// <summary>
/// Kind of user account; a cleared user is Normal.
/// </summary>
public enum UserType
{
    Normal
}
