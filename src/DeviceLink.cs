using UnityEngine;

public class DeviceLink : MonoBehaviour {

    public Sprite[] sprites;

    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update ()
    {       
        if (!GrobalVariable.DeviceLink)
        {
            // sprites[1] is shown when no device is linked and sprites[0] when one is, so the
            // array needs at least two entries.
            this.gameObject.GetComponent<UnityEngine.UI.Image>().sprite = sprites[1];
        }
        else
        {
            this.gameObject.GetComponent<UnityEngine.UI.Image>().sprite = sprites[0];
        }
    }
}
