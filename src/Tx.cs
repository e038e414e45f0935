using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A hit or lane effect: OnLoad plays its animation, OnLeap stops it and resets Alpha to fully
/// transparent and Sprite to the first frame.
/// </summary>
public class Tx : AnimatorBase
{
    public override void OnLeap(string param = "", Action<string> action = null)
    {
        StopCoroutine();
        if (MoveType == "Alpha")
        {
            Color _color = gameObject.GetComponent<Image>().color;
            _color.a = 0;
            gameObject.GetComponent<Image>().color = _color;
        }
        else if (MoveType == "Sprite")
        {
            gameObject.GetComponent<Image>().sprite = SpriteList[0];
        }
    }

    public override void OnLoad(string param = "", Action<string> action = null)
    {
        PlayAnimator(action);
    }
}
