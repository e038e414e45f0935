/// <summary>
/// The user's invitation code and count, and the inviter (empty InvitationId: none yet).
/// </summary>
public class PostInvitation
{
    public string Code { get; set; }
    public string InvitationCount { get; set; }
    public string InvitationId { get; set; }
    public string InvitationName { get; set; }
}
