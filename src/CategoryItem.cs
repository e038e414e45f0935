/*
 * An AnimatorBase subclass that shows one of two sprites. OnLoad starts the animation and shows
 * sprite[1]. OnLeap stops all modes, snaps the scale or position back to VecList[0] and shows
 * sprite[0], so it needs a non-empty VecList and at least two sprites.
 */
using UnityEngine.UI;
using UnityEngine;
using TinyTeam.UI;
using System;

public class CategoryItem : AnimatorBase
{
    public Sprite[] sprite;

    public override void OnLeap(string param = "", Action<string> action = null)
    {
        StopCoroutine();
        // Only Scale mode resets the scale. Every other mode, including Alpha and Sprite, resets
        // the local position.
        if (MoveType.Equals("Scale"))
            transform.localScale = VecList[0];
        else
            transform.localPosition = VecList[0];
        GetComponent<Image>().sprite = sprite[0];
    }

    public override void OnLoad(string param = "", Action<string> action = null)
    {

        PlayAnimator(action);
        GetComponent<Image>().sprite = sprite[1];
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    void Awake()
    {

    }
}
