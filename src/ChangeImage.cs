using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 皮肤改变
/// </summary>
public class ChangeImage : MonoBehaviour
{
    /// <summary>
    /// Indexed by imge_id; must hold at least imge_id + 1 sprites, or Update throws once the array
    /// is non-empty.
    /// </summary>
    public Sprite[] Imagelist;
    
    int imge_id = 0;

    public void SetImage(int id = 0)
    {
        imge_id = id;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (Imagelist.Length > 0)
        {
            // Reassigned every frame, so SetImage takes effect on the next frame.
            gameObject.GetComponent<Image>().sprite = Imagelist[imge_id];
        }
    }
}
