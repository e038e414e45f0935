/*
 * Keeps a UI root at the design height GrobalVariable._Screen_Hight and checks the screen size
 * every frame. When the size changes, the root's width follows the aspect ratio and its scale
 * fills the screen. For example, with a design height of 720 on a 1920×1080 screen, the width
 * becomes 1280 and the scale 1.5.
 */
using UnityEngine;

public class UIBass : MonoBehaviour {
	private int _width;
	private int _height;
	
	// Update is called once per frame
	void Update () {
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
}
