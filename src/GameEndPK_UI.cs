/*
 * Pop-up page that loads the GameEndPK_UI prefab and hands the PK record it receives as data to
 * the GameEndPKUI component. Its close button plays a click sound and hides the page.
 */
using TinyTeam.UI;
using UnityEngine;
using UnityEngine.UI;
using LitJson;


public class GameEndPK_UI : TTUIPage
{
    public GameEndPK_UI():
        base(UIType.PopUp, UIMode.DoNothing, UICollider.None){
        uiPath = "UIPrefab/GameEndPK_UI";
    }
    override public void Awake(GameObject go)
    {

        gameObject.transform.Find("CloseBtn").GetComponent<Button>().onClick.AddListener(() =>
        {

            AudioManager.Instance.Play("click2");

            Hide();

        });
    }


    override public void Refresh()
    {
        Camera.main.orthographic=true;

        PK info = data as PK;

        // Data that is missing or is not a PK hides the page instead of initializing it.
        if(info==null)
        {
            Hide();
            return;
        }

        gameObject.GetComponent<GameEndPKUI>().Init(info);
    }
}
