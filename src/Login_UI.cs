using TinyTeam.UI;

/// <summary>
/// The login page; its Login component does the work.
/// </summary>
public class Login_UI : TTUIPage
{
    public Login_UI() : base(UIType.Normal, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/Login_UI";
    }
}
