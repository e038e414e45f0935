/*
 * Keeps its RectTransform fitted to the screen, resizing and rescaling only in frames where the
 * screen size changed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TinyTeam.UI;

public class WaitingUI : MonoBehaviour
{
    /// <summary>
    /// Start at zero, so the first LateUpdate fits the rect.
    /// </summary>
    private int _width;
    private int _height;
    void Start()
    {
        Camera.main.orthographic = true;
    }
    void Update()
    {
    }
    void LateUpdate()
    {
        if (_width != Screen.width || _height != Screen.height)
        {	//有屏幕进行适配	
            // Width keeps the screen's aspect at the fixed height, e.g. 1920×1080 with height 720
            // gives 1280; scale is then 0.5 + 1920/1280 = 2.
            float newwidth = GrobalVariable._Screen_Hight * Screen.width / Screen.height;
            this.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(newwidth, GrobalVariable._Screen_Hight);
            float scale = 0.5f + Screen.width / newwidth;
            _width = Screen.width;
            _height = Screen.height;
            transform.GetComponent<RectTransform>().localScale = new Vector3(scale, scale, scale);
        }
    }
}
