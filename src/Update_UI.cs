/*
 * Pop-up page that only loads the Update_UI prefab. UpdateUI closes it by type through
 * ClosePage<Update_UI>.
 */
using TinyTeam.UI;
using UnityEngine;
using UnityEngine.UI;
using LitJson;


public class Update_UI : TTUIPage
{
    public Update_UI():
        base(UIType.PopUp, UIMode.DoNothing, UICollider.None){
        uiPath = "UIPrefab/Update_UI";
    }
    override public void Awake(GameObject go)
    {
        

    }

    override public void Refresh()
    {

    }
}
