/*
 * Keeps the study panel at the design height and scaled to the screen width, redoing the layout
 * whenever the screen size changes, and wires the back button to a click sound and a return
 * through GrobalVariable.PreTTUIPage(1).
 */
using UnityEngine;

using UnityEngine.UI;





public class StudyFolUI : MonoBehaviour
{

    private int _width;
    private int _height;
    // Use this for initialization
    void Awake()
    {

        //back重新返回主界面

        transform.gameObject.transform.Find("Wifi/BackBtn").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            AudioManager.Instance.Play("click2", string.Empty, false, string.Empty, null,null);
            GrobalVariable.PreTTUIPage(1);
        });
    }
    void Start()
    {
        Camera.main.orthographic = true;

    }
    public void Init()
    {

    }


    void Update()
    {
        // The stored size starts at 0, so the first Update always lays out the panel.
        if (_width != Screen.width || _height != Screen.height)
        {
            float rewidth = GrobalVariable._Screen_Hight * Screen.width / Screen.height;

            gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(rewidth, GrobalVariable._Screen_Hight);
            float scale = Screen.width / rewidth;

            _width = Screen.width;
            _height = Screen.height;
            gameObject.GetComponent<RectTransform>().localScale = new Vector3(scale, scale, scale);

        }

    }



}
