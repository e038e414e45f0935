/*
 * The static Tiptext works as a one-shot request. Other code sets it to "song", "course" or
 * "level", and the next Update swaps the Background child's sprite for the matching BuyTip
 * resource. The value is then cleared, so only the first BuyTip to update handles each request,
 * and unmatched values are dropped.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyTip : MonoBehaviour {
    public static string Tiptext = null;
	
	// Update is called once per frame
	void Update () {
        if (Tiptext == null) return;
        switch (Tiptext)
        {
            case "song":
                transform.Find("Background").GetComponent<Image>().sprite = Resources.Load<Sprite>("BuyTip/buysongtip");
                break;
            case "course":
                transform.Find("Background").GetComponent<Image>().sprite = Resources.Load<Sprite>("BuyTip/buycoursetip");
                break;
            case "level":
                transform.Find("Background").GetComponent<Image>().sprite = Resources.Load<Sprite>("BuyTip/buyleveltip");
                break;
        }
        Tiptext = null;
	}
}
