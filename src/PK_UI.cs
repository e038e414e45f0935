/*
 * Pop-up page for the PK_UI prefab that passes its song id data to the PKUI component, whose start
 * button closes this page. Box/CloseBtn plays a click sound and hides the page.
 */
using TinyTeam.UI;
using UnityEngine;
using UnityEngine.UI;
using LitJson;


public class PK_UI : TTUIPage
{
    public PK_UI():
        base(UIType.PopUp, UIMode.DoNothing, UICollider.None){
        uiPath = "UIPrefab/PK_UI";
    }
    override public void Awake(GameObject go)
    {

        gameObject.transform.Find("Box/CloseBtn").GetComponent<Button>().onClick.AddListener(() =>
        {

            AudioManager.Instance.Play("click2");

            Hide();

        });
    }

    override public void Refresh()
    {
        string _songid;

        _songid = data as string;

        // Data that is not a string hides the page without starting matchmaking.
        if (_songid == null)
        {
            Hide();
            return;
        }
        
        gameObject.GetComponent<PKUI>().Init(_songid);
    }
}
