using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 响应点击事件的脚本
/// </summary>
public class Touch_Panel : MonoBehaviour {

    public List<GameObject> obj_list;
    private float time_temp;

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
	}
    /// <summary>
    /// Sets every object in obj_list to active (true, the default) or inactive. obj_list must be
    /// non-null.
    /// </summary>
    void HideORShow(bool _result = true) { 
        if (_result)
        {
            foreach (GameObject item in obj_list)
            {
                item.SetActive(true);
            }
        }
        else {
            foreach (GameObject item in obj_list)
            {
                item.SetActive(false);
            }
        }
    }
}
