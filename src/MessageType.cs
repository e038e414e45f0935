/// <summary>
/// Prompt message kinds. The names are sent as text and compared as text (Login, Prompt_UI), so
/// their spelling is the protocol.
/// </summary>
public enum MessageType
{
    UsernameOrPasswordEmpty,
    Waitting,
    phoneempty,
    yzmempty,
    yzmerror,
    Invitation_null
}
