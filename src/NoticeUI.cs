/*
 * Shows a popup that displays either a message or a notice and is sized to fill the screen. Show
 * picks the panel and text, Update rescales on screen-size changes, and the accept button closes
 * the Notice_UI page.
 */
using UnityEngine;
using UnityEngine.UI;
using TinyTeam.UI;

public class NoticeUI : MonoBehaviour
{
    /// <summary>
    /// These start at zero, so the first Update always sizes the panel.
    /// </summary>
    private int _width;
    private int _height;
    void Awake()
    {
        gameObject.transform.Find("AccessBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            TTUIPage.ClosePage<Notice_UI>();
        });
    }

    // Use this for initialization
    void Start()
    {
        Camera.main.orthographic = true;
    }

    public GameObject xiaoxi_obj;
    public GameObject tongzhi_obj;
    public Text xiaoxi_txt;
    public Text tongzhi_txt;
    // Update is called once per frame
    void Update()
    {
        if (_width != Screen.width || _height != Screen.height)
        {
            float width = GrobalVariable._Screen_Hight * Screen.width / Screen.height;
            gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(width, GrobalVariable._Screen_Hight);
            float scale = Screen.width / width;
            _width = Screen.width;
            _height = Screen.height;
            gameObject.GetComponent<RectTransform>().localScale = new Vector3(scale, scale, scale);
        }
    }

    public void Show(NoticeFormat nf)
    {
        // Only the exact Type "Xiaoxi" picks the message panel; any other value shows the notice
        // panel, and the other panel is hidden.
        if (nf.Type.Equals("Xiaoxi"))
        {
            tongzhi_obj.SetActive(false);
            xiaoxi_obj.SetActive(true);
            xiaoxi_txt.text = nf.Content;
        }
        else
        {
            tongzhi_obj.SetActive(true);
            xiaoxi_obj.SetActive(false);
            tongzhi_txt.text = nf.Content;
        }
    }
}
