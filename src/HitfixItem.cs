using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The judgement label of a hit ("完美", "漏击", ...): SetTxt writes the label into the child Text,
/// OnLoad plays the animation and calls the action at its end, OnLeap stops it and puts it back to
/// its first state.
/// </summary>
public class HitfixItem : AnimatorBase
{
    public void SetTxt(string txt, Color color)
    {
        Text _text = transform.Find("Text").GetComponent<Text>();
        _text.text = txt;
        _text.color = color;
    }

    public override void OnLeap(string param = "", Action<string> action = null)
    {
        StopCoroutine();
        if (MoveType == "Scale")
        {
            transform.localScale = VecList[0];
        }
        else if (MoveType == "Alpha")
        {
            Color _color = gameObject.GetComponent<Image>().color;
            _color.a = 0;
            gameObject.GetComponent<Image>().color = _color;
        }
        else if (MoveType == "Sprite")
        {
            gameObject.GetComponent<Image>().sprite = SpriteList[0];
        }
        else
        {
            transform.localPosition = VecList[0];
        }
    }

    public override void OnLoad(string param = "", Action<string> action = null)
    {
        PlayAnimator(action);
    }
}
