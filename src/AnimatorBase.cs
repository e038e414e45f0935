/*
 * An abstract MonoBehaviour that runs one of five animations, chosen by the exact text of
 * MoveType. It can step the local position or scale through the points in VecList, fade an Image
 * out once, fade it in and out without end, or flip an Image through SpriteList. PlayAnimator
 * caches the transform and dispatches to the chosen mode. Each mode stops only its own earlier
 * coroutine before starting again, while the parameterless StopCoroutine() stops all five. All
 * modes share time_temp, startid and nextid, so two modes running at once disturb each other's
 * progress. Subclasses decide when to play and reset through OnLoad and OnLeap.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/*什么是动画？
 * 动画就是状态生成器
 * The basis of animation is the changing of states.
 * 动画的基础是状态转变
*/

/*什么是协程？
 * 当一个coroutine被一个yield return 语句暂停时，它里面的代码仍然停在yield return语句中。在下一次update的时候，yield后面的代码就会被执行
*/
public abstract class AnimatorBase : MonoBehaviour
{
    /// <summary>
    /// In the Lerp modes the blend factor is Frequency times the elapsed seconds, so each segment
    /// takes 1/Frequency seconds (5 gives 0.2 s). In Sprite mode the same value is the number of
    /// seconds between frames.
    /// </summary>
    [Header("运动速度")]
    public float Frequency = 5;
    /// <summary>
    /// Seconds elapsed in the current segment. It is reset when a mode starts and whenever a
    /// segment completes.
    /// </summary>
    float time_temp = 0;

    /// <summary>
    /// Only "Scale", "Alpha", "Sprite" and "LoopAlpha" are matched exactly; any other text,
    /// including the default, falls through to the back-and-forth position movement.
    /// </summary>
    [Header("运动类型 Scale Or Alpha Or Sprite Or LoopAlpha")]
    public string MoveType = "上下左右运动";

    [Header("来回运动坐标")]
    public List<Vector3> VecList = new List<Vector3>();

    [Header("精灵集合")]
    public List<Sprite> SpriteList = new List<Sprite>();

    /// <summary>
    /// Set lazily by PlayAnimator. MoveUpDownI and ScaleI read it, so PlayAnimator must run once
    /// before MoveUpDown or Scale is called directly.
    /// </summary>
    Transform obj_transform;
    void Awake()
    {
    }


    /// <summary>
    /// This overload stops every mode's coroutine and nulls each handle, so a later start does not
    /// try to stop a finished coroutine. The position, scale, colour and sprite stay wherever they
    /// stopped, which is why OnLeap overrides reset them afterwards.
    /// </summary>
    public void StopCoroutine()
    {
        if (Scalecoroutine != null)
        {
            StopCoroutine(Scalecoroutine);
            Scalecoroutine = null;
        }
        if (MoveUpDowncoroutine != null)
        {
            StopCoroutine(MoveUpDowncoroutine);
            MoveUpDowncoroutine = null;
        }
        if (Alphacoroutine != null)
        {
            StopCoroutine(Alphacoroutine);
            Alphacoroutine = null;
        }
        if (Spritecoroutine != null)
        {
            StopCoroutine(Spritecoroutine);
            Spritecoroutine = null;
        }
        if (LoopAlphacoroutine != null)
        {
            StopCoroutine(LoopAlphacoroutine);
            LoopAlphacoroutine = null;
        }
    }
    #region 播放
    public void PlayAnimator(Action<string> action = null)
    {
        if (obj_transform == null)
        {
            obj_transform = transform;
        }
        if (MoveType == "Scale")
        {
            Scale(action);
        }
        else if (MoveType == "Alpha")
        {
            Alpha(action);
        }
        else if (MoveType == "Sprite")
        {
            Sprite(action);
        }
        else if (MoveType == "LoopAlpha")
        {
            LoopAlpha(action);
        }
        else
        {
            MoveUpDown(action);
        }
    }
    #endregion
    Coroutine MoveUpDowncoroutine;
    int startid;
    int nextid;
    #region 来回运动
    /// <summary>
    /// Each segment blends between two consecutive entries, so fewer than two points leaves nothing
    /// to animate.
    /// </summary>
    public void MoveUpDown(Action<string> action = null)
    {
        if (VecList.Count == 0 || VecList.Count == 1)
        {
            return;
        }
        if (MoveUpDowncoroutine != null)
        {
            StopCoroutine(MoveUpDowncoroutine);
            MoveUpDowncoroutine = null;
        }
        time_temp = 0;
        startid = 0;
        nextid = startid + 1;
        MoveUpDowncoroutine = StartCoroutine(MoveUpDownI(action));
    }

    /// <summary>
    /// Worked example with 3 points and Frequency 5: after about 0.2 s the factor reaches 1,
    /// action("") fires, and since nextid+1 (2) is below 3 the segment advances to points 1→2.
    /// About 0.2 s later action("") fires again, then action(gameObject.name) fires and the loop
    /// ends. The callback therefore gets an empty string at every point reached and the object's
    /// name once at the finish.
    /// </summary>
    IEnumerator MoveUpDownI(Action<string> action = null)
    {
        bool OK = false;
        while (!OK)
        {
            time_temp += Time.deltaTime;
            float factor = Frequency * time_temp;
            // Vector3.Lerp clamps the factor to 0..1, so the frame that crosses 1 lands exactly on
            // the target point.
            obj_transform.localPosition = Vector3.Lerp(VecList[startid], VecList[nextid], factor);
            if (factor >= 1)
            {
                if (action != null)
                    action(string.Empty);
                if (nextid + 1 >= VecList.Count)
                {
                    OK = true;
                    if (action != null)
                        action(gameObject.name);
                    break;
                }
                // The overshoot past 1 is discarded, so each segment starts again from its own
                // start point.
                time_temp = 0;
                startid = nextid;
                nextid = startid + 1;
            }
            yield return null;
        }
    }
    #endregion

    Coroutine Scalecoroutine;
    #region 缩放
    public void Scale(Action<string> action = null)
    {
        if (VecList.Count == 0 || VecList.Count == 1)
        {
            return;
        }
        if (Scalecoroutine != null)
        {
            StopCoroutine(Scalecoroutine);
            Scalecoroutine = null;
        }
        time_temp = 0;
        startid = 0;
        nextid = startid + 1;
        Scalecoroutine = StartCoroutine(ScaleI(action));
    }

    /// <summary>
    /// Unlike MoveUpDownI, this calls the callback only once, with an empty string, after the last
    /// point is reached.
    /// </summary>
    IEnumerator ScaleI(Action<string> action = null)
    {
        bool OK = false;
        while (!OK)
        {
            time_temp += Time.deltaTime;
            float factor = Frequency * time_temp;
            obj_transform.localScale = Vector3.Lerp(VecList[startid], VecList[nextid], factor);
            if (factor >= 1)
            {
                if (nextid + 1 >= VecList.Count)
                {
                    if (action != null)
                        action(string.Empty);
                    OK = true;
                    break;
                }
                time_temp = 0;
                startid = nextid;
                nextid = startid + 1;
            }
            yield return null;
        }
    }
    #endregion
    Coroutine Alphacoroutine;
    #region 渐变消失
    public void Alpha(Action<string> action = null)
    {
        if (Alphacoroutine != null)
        {
            StopCoroutine(Alphacoroutine);
            Alphacoroutine = null;
        }
        time_temp = 0;
        Alphacoroutine = StartCoroutine(AlphaI(action));
    }
    /// <summary>
    /// The target needs an Image on the same GameObject. Alpha is forced to 1 first and then fades
    /// to 0 while the RGB values are kept.
    /// </summary>
    IEnumerator AlphaI(Action<string> action = null)
    {
        Color _color = gameObject.GetComponent<Image>().color;
        _color.a = 1;
        Color _color_end = _color;
        gameObject.GetComponent<Image>().color = _color;
        _color_end.a = 0;
        float factor = 0;
        bool OK = false;
        while (!OK)
        {
            time_temp += Time.deltaTime;
            // The colour uses the factor from the previous frame, because factor is updated only
            // after this line. The first frame therefore stays fully opaque, and the end colour is
            // set explicitly once the factor reaches 1.
            gameObject.GetComponent<Image>().color = Color.Lerp(_color, _color_end, factor);
            factor = Frequency * time_temp;
            if (factor >= 1)
            {
                if (action != null)
                    action(string.Empty);
                OK = true;
                gameObject.GetComponent<Image>().color = _color_end;
                time_temp = 0;
                break;
            }
            yield return null;
        }
    }
    #endregion
    Coroutine LoopAlphacoroutine;
    #region 渐变消失 来回
    public void LoopAlpha(Action<string> action = null)
    {
        if (LoopAlphacoroutine != null)
        {
            StopCoroutine(LoopAlphacoroutine);
            LoopAlphacoroutine = null;
        }
        time_temp = 0;
        LoopAlphacoroutine = StartCoroutine(LoopAlphaI(action));
    }
    /// <summary>
    /// OK is never set to true, so the fade runs until the coroutine is stopped, swapping its
    /// endpoints every 1/Frequency seconds. The callback is never invoked.
    /// </summary>
    IEnumerator LoopAlphaI(Action<string> action = null)
    {
        Color _color = gameObject.GetComponent<Image>().color;
        _color.a = 1;
        Color _color_end = _color;
        gameObject.GetComponent<Image>().color = _color;
        _color_end.a = 0;
        bool OK = false;
        while (!OK)
        {
            time_temp += Time.deltaTime;
            float factor = Frequency * time_temp;
            gameObject.GetComponent<Image>().color = Color.Lerp(_color, _color_end, factor);
            if (factor >= 1)
            {
                Color swap = _color;
                _color = _color_end;
                _color_end = swap;
                time_temp = 0;
            }
            yield return null;
        }
    }
    #endregion
    Coroutine Spritecoroutine;
    #region Sprite动画
    public void Sprite(Action<string> action = null)
    {
        if (Spritecoroutine != null)
        {
            StopCoroutine(Spritecoroutine);
            Spritecoroutine = null;
        }
        time_temp = 0;
        startid = 0;
        nextid = startid + 1;
        Spritecoroutine = StartCoroutine(SpriteI(action));
    }
    /// <summary>
    /// Worked example with 3 sprites: sprite 0 is shown at once, sprite 1 after Frequency seconds
    /// and sprite 2 after 2×Frequency seconds. The callback fires right after the last sprite is
    /// shown, with no wait after it. SpriteList must not be empty.
    /// </summary>
    IEnumerator SpriteI(Action<string> action = null)
    {
        startid = 0;
        bool OK = false;
        while (!OK)
        {
            gameObject.GetComponent<Image>().sprite = SpriteList[startid];
            startid++;
            if (startid >= SpriteList.Count)
            {
                if (action != null)
                    action(string.Empty);
                OK = true;
                break;
            }
            yield return new WaitForSeconds(Frequency);
        }
    }
    #endregion
    #region 停止动画

    /// <summary>
    /// In the subclasses shown, OnLoad starts playback and OnLeap stops everything and restores a
    /// resting state.
    /// </summary>
    public abstract void OnLoad(string param = "", Action<string> action = null);
    public abstract void OnLeap(string param = "", Action<string> action = null);
    #endregion
}
