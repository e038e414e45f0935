/*
 * Wires this page's shop and back buttons, fits the page to the screen whenever the resolution
 * changes, and closes the page once the shared device-link flag is set.
 */
using UnityEngine;
using UnityEngine.UI;
public class BluetoothUI : MonoBehaviour {

    private int _width;
    private int _height;
    // Use this for initialization
    void Awake () {
        gameObject.transform.Find("leftbottom/shop").GetComponent<Button>().onClick.AddListener(() =>
        {
            Application.OpenURL("https://shop.example/item.htm?id=000000000000");
        });
        gameObject.transform.Find("bottom/video").GetComponent<Button>().onClick.AddListener(() =>
        {
        });
        gameObject.transform.Find("topright/help").GetComponent<Button>().onClick.AddListener(() =>
        {
           
        });
        gameObject.transform.Find("topleft/back").GetComponent<Button>().onClick.AddListener(() =>
        {
            TinyTeam.UI.TTUIPage.ClosePage<Bluetooth_UI>();
        });
    }
    // Use this for initialization
    void Start () {
        Camera.main.orthographic = true;
    }

    // Update is called once per frame
    void Update()
    {
        // The cached size starts at zero, so the first frame always fits the page; later frames
        // refit only after a resolution change.
        if(this._width != Screen.width || this._height != Screen.height)
        {
            // Keeps the design height fixed and widens the page to the screen's aspect, e.g. a
            // height of 1000 on a 2000x1000 screen gives a width of 2000.
            float width = GrobalVariable._Screen_Hight * Screen.width / Screen.height;
            this.GetComponent<RectTransform>().sizeDelta = new Vector2(width, GrobalVariable._Screen_Hight); 
            // Scales the design-sized page to actual pixels; the example above gives 2000 / 2000 =
            // 1.
            float scaleFactor = Screen.width / width;
            this._width = Screen.width;
            this._height = Screen.height;
            gameObject.GetComponent<RectTransform>().localScale = new Vector3(scaleFactor,scaleFactor,scaleFactor);
        }
        // Checked every frame, so the page closes as soon as any code sets the link flag.
        if (GrobalVariable.DeviceLink)
        {
            TinyTeam.UI.TTUIPage.ClosePage<Bluetooth_UI>();
        }
    }
}
