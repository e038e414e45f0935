using TinyTeam.UI;

/// <summary>
/// Popup to change the user name and enter an inviter's code; each opening fetches the user's own
/// invitation code through the EditInfoUI component.
/// </summary>
public class EditInfo_UI : TTUIPage
{
    public EditInfo_UI() : base(UIType.PopUp, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/EditInfo_UI";
    }

    public override void Refresh()
    {
        gameObject.GetComponent<EditInfoUI>().Post_Invitation(Messages.RequestMsg2("Token", GrobalVariable.masteruser.Token));
    }
}
