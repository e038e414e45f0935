/*
 * Animated UI item: OnLoad plays the animation set up in AnimatorBase, and OnLeap stops it and
 * snaps the object back to its starting state for its MoveType.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PKItem:AnimatorBase
{
    public override void OnLeap(string param="",Action<string> action=null)
    {
        StopCoroutine();

                // Scale uses VecList[0] as the scale, Alpha sets the Image alpha to zero, and
                // Sprite restores SpriteList[0]. Any other MoveType puts VecList[0] back as the
                // local position.
                if(this.MoveType.Equals("Scale"))
        {
            this.transform.localScale= VecList[0];
        }
        else if(this.MoveType=="Alpha")
        {
            var temp=this.gameObject.GetComponent<Image>().color;
            temp.a=0;

            this.gameObject.GetComponent<Image>().color=temp;
        }
        else if(this.MoveType=="Sprite")
        {
            this.gameObject.GetComponent<Image>().sprite=SpriteList[0];
        }
        else
        {
            this.transform.localPosition= VecList[0];
        }
    }

    public override void OnLoad(string param="",Action<string> action=null)
    {
        PlayAnimator(action);
    }

    void Start()
    {
    }

    void Update()
    {
    }
}
