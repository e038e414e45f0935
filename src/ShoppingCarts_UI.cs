/*
 * Pop-up shopping cart page whose only behaviour is a close button that hides it; Refresh does
 * nothing when shown.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TinyTeam.UI;

public class ShoppingCarts_UI : TTUIPage
{
    public ShoppingCarts_UI()
        : base(UIType.PopUp, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/ShoppingCarts_UI";
    }

    public override void Awake(UnityEngine.GameObject go)
    {
        transform.Find("CloseBtn").GetComponent<Button>().onClick.AddListener(() => { Hide(); });
    }

    public override void Refresh()
    {
    }
}
