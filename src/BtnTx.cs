/*
 * An AnimatorBase subclass whose OnLoad plays the animation selected in the inspector. OnLeap
 * stops every mode and then resets the Image: Alpha mode becomes fully transparent, Sprite mode
 * shows the first sprite, and other modes stay where they stopped.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TinyTeam.UI;
public class BtnTx : AnimatorBase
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
        else if(MoveType == "Sprite")
        {
            // SpriteList needs at least one entry here.
            gameObject.GetComponent<Image>().sprite = SpriteList[0];
        }
    }


    public override void OnLoad(string param = "", Action<string> action = null)
    {
        PlayAnimator(action);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

}
