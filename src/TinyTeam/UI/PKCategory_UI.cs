/*
 * Defines a normal UI page loaded from the UIPrefab/PKCategory_UI prefab; each Refresh switches
 * the main camera to orthographic, starts the background music when enabled, registers the page,
 * initialises the PKCategoryUI component, fills in the user's name and currency, and clears
 * Is_Gameing.
 */
using TinyTeam.UI;
using UnityEngine;
using UnityEngine.UI;

namespace TinyTeam.UI
{
    public class PKCategory_UI : TTUIPage
    {
        public PKCategory_UI() : base(UIType.Normal, UIMode.DoNothing, UICollider.None)
        {
            uiPath = "UIPrefab/PKCategory_UI";
        }

        public override void Awake(GameObject go)
        {
        }

        public override void Refresh()
        {
            Camera.main.orthographic = true;

            if (GrobalVariable.BGM_Play)
            {
                AudioManager.Instance.Playbgm("QuatetiaDrums", true, GrobalVariable.BGM_VOLUNE, false);
            }

            GrobalVariable.AddTTUIPage(this);

            this.gameObject.GetComponent<PKCategoryUI>().Init();

            transform.Find("MyMessage/UserName").GetComponent<Text>().text = GrobalVariable.masteruser.UserName;
            transform.Find("MyMessage/GoldCount").GetComponent<Text>().text = GrobalVariable.masteruser.gamecurrency.ToString();

            GrobalVariable.Is_Gameing = false;
        }
    }

}
