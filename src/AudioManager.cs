/*
 * A singleton that plays sound effects through audioMgr and background music through bgMgr. Clips
 * load from Resources under "Audio/" and are cached by name in aclist, which both sources share.
 * Play records the callback settings and starts at most one follow-up coroutine in
 * sampleCoroutine, timed to the clip's length. That follow-up either chains to another clip,
 * dispatches a named event, or invokes delegates. Stop and Pause cancel the follow-up, and
 * resuming through Pause rebuilds it from the stored settings with the remaining time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    private static AudioManager instance = null;
    public AudioSource audioMgr;
    public AudioSource bgMgr;
    private Coroutine sampleCoroutine;
    Dictionary<string, AudioClip> aclist = new Dictionary<string, AudioClip>();
    private string curMusicName = string.Empty;
    private string callbackfunc = string.Empty;
    public static AudioManager Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// The first instance to wake takes the static slot, and later instances destroy their
    /// GameObject. Instance stays null until some instance has woken.
    /// </summary>
    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
        }

        DontDestroyOnLoad(gameObject);
    }

    private Coroutine bgCoroutine;
    /// <summary>
    /// 播放音效
    /// </summary>
    public void Play(string fileName, string nextfile = "", bool loop = false, string callback = "", Action<string> action = null, Action<string> nospeekaction = null)
    {
        callbackfunc = callback;
        this._action = action;
        this._nospeekaction = nospeekaction;
        if (aclist.ContainsKey(fileName))
        {
            audioMgr.Stop();
            audioMgr.clip = aclist[fileName];
            audioMgr.Play();
        }
        else
        {
            audioMgr.Stop();
            // The file name is a path under Resources/Audio, without its extension. The cache then
            // serves later calls with the same name to either source.
            AudioClip ac = Resources.Load("Audio/" + fileName) as AudioClip;
            audioMgr.clip = ac;
            aclist.Add(fileName, ac);
            audioMgr.Play();
        }

        audioMgr.loop = loop;
        // The earlier clip's follow-up goes with it, so it cannot fire over the new clip.
        if (sampleCoroutine != null)
        {
            StopCoroutine(sampleCoroutine);
            sampleCoroutine = null;
        }
        // Only non-looping clips get a follow-up, chosen in this order: a next clip, then a named
        // event, then the action delegate, then only nospeekaction. For example, Play("a", "b")
        // plays "b" on loop once "a" has lasted its full length.
        if (loop == false && !string.IsNullOrEmpty(nextfile))
        {
            sampleCoroutine = StartCoroutine(EndPlay(aclist[fileName], nextfile));
        }
        else if (loop == false && string.IsNullOrEmpty(nextfile) && !string.IsNullOrEmpty(callback))
        {
            sampleCoroutine = StartCoroutine(CallBack(aclist[fileName].length, callback));
        }
        else if (loop == false && string.IsNullOrEmpty(nextfile) && action != null)
        {
            sampleCoroutine = StartCoroutine(CallBackfunc(aclist[fileName].length, action, nospeekaction));
        }
        else if (loop == false && string.IsNullOrEmpty(nextfile) && action == null)
        {
            sampleCoroutine = StartCoroutine(EndPlay1(aclist[fileName].length, nospeekaction));
        }
    }

    IEnumerator EndPlay(AudioClip ac, string nextfile)
    {
        yield return new WaitForSeconds(ac.length);
        // The chained clip plays on loop with no callbacks. This also clears the stored callback
        // settings, so a later resume through Pause only schedules EndPlay1 with a null delegate.
        Play(nextfile, null, true);
    }

    IEnumerator CallBack(float time, string callback)
    {
        yield return new WaitForSeconds(time);
        EventDispatcher.global.Dispatch(callback, string.Empty);
    }
    Action<string> _action;
    Action<string> _nospeekaction;
    /// <summary>
    /// nospeekaction runs before action when both are given.
    /// </summary>
    IEnumerator CallBackfunc(float time, Action<string> action, Action<string> nospeekaction = null)
    {
        yield return new WaitForSeconds(time);
        if (nospeekaction != null)
            nospeekaction.Invoke(string.Empty);
        action.Invoke(string.Empty);
    }

    IEnumerator EndPlay1(float time, Action<string> nospeekaction = null)
    {
        yield return new WaitForSeconds(time);
        if (nospeekaction != null)
            nospeekaction.Invoke(string.Empty);
    }

    /// <summary>
    /// 停止播放
    /// </summary>
    public void Stop()
    {
        audioMgr.Stop();
        if (sampleCoroutine != null)
        {
            StopCoroutine(sampleCoroutine);
            sampleCoroutine = null;
        }
        curMusicName = string.Empty;
    }

    /// <summary>
    /// 暂停
    /// </summary>
    public bool Pause()
    {
        if (audioMgr.isPlaying)
        {
            audioMgr.Pause();
            if (sampleCoroutine != null)
            {
                StopCoroutine(sampleCoroutine);
                sampleCoroutine = null;
            }
            return false;
        }
        audioMgr.Play();

        if (sampleCoroutine != null)
        {
            StopCoroutine(sampleCoroutine);
            sampleCoroutine = null;
        }
        if (!string.IsNullOrEmpty(callbackfunc))
        {
            sampleCoroutine = StartCoroutine(CallBack(audioMgr.clip.length - audioMgr.time, callbackfunc));
        }
        else if (_action != null)
        {
            sampleCoroutine = StartCoroutine(CallBackfunc(audioMgr.clip.length - audioMgr.time, _action, _nospeekaction));
        }
        else
        {
            sampleCoroutine = StartCoroutine(EndPlay1(audioMgr.clip.length - audioMgr.time, _nospeekaction));
        }
        return true;
    }

    /// <summary>
    /// 音效是否正在播放（是否播放完）
    /// </summary>
    public bool Isplaying()
    {
        return audioMgr.isPlaying;
    }

    /// <summary>
    /// 播放背景音乐
    /// </summary>
    public void Playbgm(string fileName, bool loop = false, float volume = 1.0f, bool play_0 = false)
    {
        if (aclist.ContainsKey(fileName))
        {
            // With play_0 the cached clip starts over; otherwise music already playing goes on,
            // and an idle bgMgr plays the requested clip.
            if (play_0)
            {
                bgMgr.Stop();
                bgMgr.clip = aclist[fileName];
                bgMgr.Play();
            }
            else if (bgMgr.isPlaying == false)
            {
                bgMgr.clip = aclist[fileName];
                bgMgr.Play();
            }
        }
        else
        {
            bgMgr.Stop();
            AudioClip ac = Resources.Load("Audio/" + fileName) as AudioClip;
            bgMgr.clip = ac;
            aclist.Add(fileName, ac);
            bgMgr.Play();
        }
        bgMgr.volume = volume;
        bgMgr.loop = loop;
    }

    /// <summary>
    /// 停止播放背景音乐
    /// </summary>
    public void Stopbgm()
    {
        bgMgr.Stop();
    }

    /// <summary>
    /// 背景音乐暂停
    /// </summary>
    public bool Pausebgm()
    {
        if (bgMgr.isPlaying)
        {
            bgMgr.Pause();
            return false;
        }
        bgMgr.Play();
        return true;
    }

    /// <summary>
    /// This pauses the music without toggling and without reporting the state.
    /// </summary>
    public void PauseOnly()
    {
        bgMgr.Pause();
    }
}
