using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The judgement label of a hit ("完美", "漏击", ...): SetTxt writes the label into the child Text,
/// OnLoad plays the animation and calls the action at its end, OnLeap stops it and puts it back to
/// its first state.
/// </summary>
public class HitfixItem : PKItem
{
    public void SetTxt(string txt, Color color)
    {
        Text _text = transform.Find("Text").GetComponent<Text>();
        _text.text = txt;
        _text.color = color;
    }
}
