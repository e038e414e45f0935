using TinyTeam.UI;

/// <summary>
/// Popup with the user agreement and privacy policy; its AgreementUI component does the work.
/// </summary>
public class Agreement_UI : TTUIPage
{
    public Agreement_UI() : base(UIType.PopUp, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/Agreement_UI";
    }
}
