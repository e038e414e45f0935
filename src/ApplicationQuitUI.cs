/*
 * Shows a quit-confirmation page whose buttons either quit or cancel the quit and close the page,
 * and resizes the panel to the window the same way as the agreement page.
 */
using UnityEngine;
using UnityEngine.UI;
using TinyTeam.UI;

public class ApplicationQuitUI : MonoBehaviour
{
    private int _width;                                 //宽
    private int _height;                                //高

    void Awake()
    {
        #region 事件
        transform.Find("ok").GetComponent<Button>().onClick.AddListener(delegate
        {
            Application.Quit();
        });
        // Cancels the pending quit before closing the page, so the application keeps running.
        transform.Find("no").GetComponent<Button>().onClick.AddListener(delegate
        {
            Application.CancelQuit();
            TTUIPage.ClosePage<ApplicationQuit_UI>();
        });
        #endregion

    }

    // Use this for initialization
    void Start()
    {
        Camera.main.orthographic = true;

    }

    // Update is called once per frame
    void Update()
    {
        // The zero-initialised size fields force a layout on the first frame, then only after the
        // window changes size.
        if (_width != Screen.width || _height != Screen.height)
        {
            // The panel height stays fixed while its width matches the screen aspect, and the
            // uniform scale makes it span the screen width.
            float widths = GrobalVariable._Screen_Hight * Screen.width / Screen.height;
            gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(widths, GrobalVariable._Screen_Hight);

            float scales = Screen.width / widths;
            _width = Screen.width;
            _height = Screen.height;

            gameObject.GetComponent<RectTransform>().localScale = new Vector3(scales, scales, scales);
        }

    }
}
