/*
 * Scrolls the notice text held in GrobalVariable.NoticeStr. With typeid 0 the full text scrolls
 * downward; any other value joins its lines with double spaces and scrolls sideways. After a
 * 3-second pause the scrollbar moves on each fixed step. Once it reaches the end, it waits 10 more
 * seconds, jumps back, and the pause starts again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 公告界面的图片
/// </summary>
public class Notices : MonoBehaviour {

	private Text _text;
	private Scrollbar _scrollbar ;
	private float times;
	private float _t;
	private int scrollSpeed = 150;
	/// <summary>
	/// 0为左右， 1为上下
	/// </summary>
	public int typeid;
	/// <summary>
	/// 初始化图片UI
	/// </summary>
	void Start () {
		times = 0;
		_t = 0;
		_text = transform.Find ("TextBg/Text").GetComponent<Text> ();
		_scrollbar = transform.Find ("Scrollbar").GetComponent<Scrollbar> ();


		if (typeid == 0) {
			_text.text = GrobalVariable.NoticeStr;
			_scrollbar.value = 1;
		} else {
			_scrollbar.value = 0;

			string[] strlist = GrobalVariable.NoticeStr.Split(System.Environment.NewLine.ToCharArray());
			_text.text = string.Empty;

			for (int i = 0; i < strlist.Length; i++) {
				_text.text+=strlist [i]+"  ";
			}
		}
			
		if (typeid == 0) {
			_text.GetComponent<RectTransform> ().sizeDelta = new Vector2 (_text.GetComponent<RectTransform> ().rect.width, _text.preferredHeight);
		} else {
			_text.GetComponent<RectTransform> ().sizeDelta = new Vector2 (_text.preferredWidth, + _text.GetComponent<RectTransform> ().rect.height);
		}
	}

	void FixedUpdate () {
		_t += Time.deltaTime;
		if (typeid == 0) {
			if (_t >= 3) {
				// The step shrinks as the text grows: 0.001 * 150 / 300 = 0.0005 for a text 300
				// units tall, so 2000 steps cross the bar.
				_scrollbar.value -= 0.001f * (scrollSpeed / _text.preferredHeight);
			}

		} else {
			if (_t >= 3) {
				_scrollbar.value += 0.001f * (scrollSpeed / _text.preferredWidth);
			}
		}
		if ((typeid == 0 && _scrollbar.value <= 0) || (typeid != 0 && _scrollbar.value >= 1))
		{
			// times only advances while the bar sits at its end.
			times += Time.deltaTime;
			if (times >= 10)
			{
				times = 0;
				if (typeid == 0) {
					_scrollbar.value = 1;
				} else {
					_scrollbar.value = 0;
				}
				_t = 0;
			}
		}
	}
}
