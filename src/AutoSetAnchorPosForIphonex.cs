/*
 * Insets this RectTransform from its parent's edges only on a 1125 by 2436 pixel screen, in
 * portrait or landscape, scaled by the reference height of mCanvas's CanvasScaler; any other
 * screen keeps the authored layout.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AutoSetAnchorPosForIphonex : MonoBehaviour
{
    public Canvas mCanvas;

    void Awake()
    {
        if (Screen.width == 1125 && Screen.height == 2436)
        {
            CanvasScaler canvas = mCanvas.GetComponent<CanvasScaler>();
            float referResolutionY = canvas.referenceResolution.y;
            // With a reference height of 1920, 132 / 2436 × 1920 ≈ 104, trimmed from both top and
            // bottom.
            float offsetY = 132 / 2436f * referResolutionY;
            RectTransform rect = GetComponent<RectTransform>();
            rect.offsetMin = new Vector2(0, offsetY);
            rect.offsetMax = new Vector2(0, -offsetY);
        }
        else if (Screen.height == 1125 && Screen.width == 2436)
        {
            CanvasScaler canvas = mCanvas.GetComponent<CanvasScaler>();
            float referResolutionY = canvas.referenceResolution.y;
            float offsetY = 0.056f * referResolutionY;
            float offsetX = referResolutionY / 1125 * 132;
            RectTransform rect = GetComponent<RectTransform>();
            rect.offsetMin = new Vector2(offsetX, offsetY);
            // Landscape trims both sides and the bottom, leaving the top edge at 0.
            rect.offsetMax = new Vector2(-offsetX, 0);
        }
    }

}
