/*
 * Pop-up loading page with one text line. Refresh sizes it to twice the screen and shows the page
 * data as text, or "Loading......" when there is no string data. A global "WaitingStatus" event
 * can replace the text.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TinyTeam.UI;

public class Waitting_UI : TTUIPage
{
    int _width = 0;
    int _height = 0;

    public Waitting_UI()
        : base(UIType.PopUp, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/Waitting_UI";
    }
    public override void Awake(GameObject go)
    {
        EventDispatcher.global.AddListener<string>("WaitingStatus", OnWaitingStatus);
    }
    public override void Refresh()
    {
        float scale = 2f;
        // Fields start at zero, so the first Refresh sets the size, e.g. 1280×720 gives 2560×1440;
        // if both sides changed, the first branch uses the old height until the second corrects
        // it.
        if (_width != Screen.width)
        {
            _width = Screen.width;
            gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(scale * _width, scale * _height);
        }
        if (_height != Screen.height)
        {
            _height = Screen.height;
            gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(scale * _width, scale * _height);
        }
        string msg = data != null ? data as string : null;
        if (msg != null)
        {
            transform.Find("Text").GetComponent<Text>().text = msg;
        }
        else
        {
            transform.Find("Text").GetComponent<Text>().text = "Loading......";
        }
    }
    private void OnWaitingStatus(string msg)
    {
        transform.Find("Text").GetComponent<Text>().text = msg;
    }
}
