/*
 * Keeps a RectTransform at the global design height, setting its width so that its aspect ratio
 * matches the screen and then scaling it uniformly to fill the screen.
 */
using UnityEngine;

public class Resize : MonoBehaviour {
    int _width;
    int _height;
    void Start()
    {		
    }

    void Update()
    {	
    }

    void LateUpdate()
    {
        // The cached size starts at 0, so the first frame always resizes.
        if (_width != Screen.width || _height != Screen.height)
        {
            float _w = (GrobalVariable._Screen_Hight * Screen.width / Screen.height);
            gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(_w, GrobalVariable._Screen_Hight);
            float scale = Screen.width / _w;
            _width = Screen.width;
            _height = Screen.height;
            gameObject.GetComponent<RectTransform>().localScale = new Vector3(scale, scale, scale);
        }
    }
}
