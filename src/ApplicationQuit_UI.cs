using TinyTeam.UI;

/// <summary>
/// Popup that asks whether to quit; its ApplicationQuitUI component does the work.
/// </summary>
public class ApplicationQuit_UI : TTUIPage
{
    public ApplicationQuit_UI() : base(UIType.PopUp, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/ApplicationQuit_UI";
    }
}
