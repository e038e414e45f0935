/*
 * Shows a page with close, accept and two toggle buttons, wired by child name in Awake, while
 * Update keeps the panel fitted to the window whenever the screen size changes.
 */
using UnityEngine;
using UnityEngine.UI;
using TinyTeam.UI;

public class AgreementUI : MonoBehaviour
{
    public GameObject yonghu_obj;
    public GameObject yinsi_obj;

    private int _width;                                 //宽
    private int _height;                                //高

    void Awake()
    {
        #region 事件
        // Closing this page quits the application; accepting instead stores 1 under "_Agreement"
        // in PlayerPrefs.
        transform.Find("CloseBtn").GetComponent<Button>().onClick.AddListener(delegate
        {
            TTUIPage.ClosePage<Agreement_UI>();
            Application.Quit();
        });
        transform.Find("AccessBtn").GetComponent<Button>().onClick.AddListener(delegate
        {
            TTUIPage.ClosePage<Agreement_UI>();
            PlayerPrefs.SetInt("_Agreement", 1);
            
        });
        // The two toggle buttons keep exactly one of yonghu_obj and yinsi_obj active.
        transform.Find("xieyiBtn").GetComponent<Button>().onClick.AddListener(delegate
        {
            yonghu_obj.SetActive(true);
            yinsi_obj.SetActive(false);
        });
        transform.Find("yinsiBtn").GetComponent<Button>().onClick.AddListener(delegate
        {
            yonghu_obj.SetActive(false);
            yinsi_obj.SetActive(true);
        });
        #endregion
        Camera.main.orthographic = true;
    }

    // Update is called once per frame
    void Update()
    {
        // The stored size starts at zero, so the first Update always lays out the panel.
        if (_width != Screen.width || _height != Screen.height)
        {
            // The panel height stays GrobalVariable._Screen_Hight and its width follows the screen
            // aspect, then it scales to fill the screen: with 720 on a 2400x1080 window, width is
            // 1600 and scale 1.5.
            float widths = GrobalVariable._Screen_Hight * Screen.width / Screen.height;
            gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(widths, GrobalVariable._Screen_Hight);

            float scales = Screen.width / widths;
            _width = Screen.width;
            _height = Screen.height;

            gameObject.GetComponent<RectTransform>().localScale = new Vector3(scales, scales, scales);
        }

    }
}
