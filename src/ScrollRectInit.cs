/*
 * Needs a LoopScrollRect on the same object, one per object, and rebuilds its cells starting from
 * item 0 when the object starts.
 */
using UnityEngine;
using UnityEngine.UI;

[DisallowMultipleComponent]
[RequireComponent(typeof(LoopScrollRect))]
public class ScrollRectInit : MonoBehaviour {
	
	// Use this for initialization

	
	void Start () {
        // NOTICE:这个方法刷新了一次滚动视图，然后防止中心定位偏了，要重新调用一下内置滚动条
            GetComponent<LoopScrollRect>().RefillCells(0);
    }

	void Awake()
	{
		
    }
}
