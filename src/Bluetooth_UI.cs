/*
 * A TinyTeam pop-up page loaded from the "UIPrefab/Bluetooth_UI" prefab, whose Awake and Refresh
 * do nothing beyond reading the page data as a string.
 */
using TinyTeam.UI;
using UnityEngine;
using UnityEngine.UI;
public class Bluetooth_UI : TTUIPage
{
    public Bluetooth_UI() : base(UIType.PopUp, UIMode.DoNothing, UICollider.None)
    { uiPath = "UIPrefab/Bluetooth_UI"; }

    public override void Awake(GameObject go)
    {

    }

    public override void Refresh()
    {
        var param = data != null ? (data as string) : null;
        if (param != null)
        {
        }
    }
}
