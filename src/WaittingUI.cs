/*
 * Pop-up page that leaves its closing to the Waitting component: each WaittingEvent, whatever its
 * text, hands the component this page and sets HidePending.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TinyTeam.UI;

/// <summary>
/// Page whose visible state is driven by the Waitting component's HidePending flag.
/// </summary>
public class WaittingUI : TTUIPage
{
    public WaittingUI()
        : base(UIType.PopUp, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/Waitting";
    }
    public override void Awake(GameObject go)
    {
        Delegates.WaittingEvent += new Delegates.WaittingDelegate(Listener);
    }

    private void Listener(string message)
    {
        this.transform.GetComponent<Waitting>()._wattingUi = this;
        this.transform.GetComponent<Waitting>().HidePending = true;
    }

    public override void Refresh()
    {
        // Each showing resets the flag, so a WaittingEvent received earlier does not carry over.
        this.transform.GetComponent<Waitting>().HidePending = false;
    }
}
