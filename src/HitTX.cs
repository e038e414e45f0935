using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A drum pad's hit effect: OnLoad plays its animation, OnLeap stops it and puts it back to its
/// first state (scale or position VecList[0], transparent, or the first sprite).
/// </summary>
public class HitTX : AnimatorBase
{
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
