/*
 * Acts as a static event hub: each delegate type is paired with a public static field that
 * subscribers join with += and a static On… method that publishers call to raise it. Raising runs
 * every subscribed handler in subscription order and does nothing when none is subscribed.
 * Publishers and subscribers share only these static fields, so handlers stay attached until
 * removed with -= and outlive any single object that added them.
 */
using System;

public class Delegates
{
    //通知
    public delegate void NoticeDelegate(string message);
    /// <summary>
    /// Because the field is public, assigning with = instead of += replaces every handler added
    /// elsewhere; the same holds for each field in this class.
    /// </summary>
    public static NoticeDelegate NoticeEvent;
    public static void OnNoticeDelegate(string message)
    {
        // A delegate field with no subscribers is null, so without this check invoking it would
        // throw NullReferenceException; each On… method repeats this guard.
        if (NoticeEvent != null)
        {
            // Invoking a multicast delegate runs the handlers one after another; if one throws,
            // the rest are skipped and the exception reaches the caller of the On… method.
            NoticeEvent(message);
        }
       
    }

    //请稍后弹窗事件
    public delegate void WaittingDelegate(string message);
    public static WaittingDelegate WaittingEvent;
    public static void OnWaittingEvent(string message)
    {
        if (WaittingEvent != null)
        {
            WaittingEvent(message);
        }
    }

    //更新PK骰子游戏积分
    public delegate void EnjoyUpdateScoreDelegate(string message);
    public static EnjoyUpdateScoreDelegate EnjoyUpdateScoreEvent;
    public static void OnEnjoyUpdateScoreEvent(string message)
    {
        if (EnjoyUpdateScoreEvent != null)
        {
            EnjoyUpdateScoreEvent(message);
        }
    }

    //个人中心2 宝箱界面
    public delegate void Note2ShowBoxDelegate(int boxid);
    public static Note2ShowBoxDelegate Note2ShowBoxEvent;
    public static void OnNote2ShowBoxEvent(int boxid)
    {
        if (Note2ShowBoxEvent != null)
        {
            Note2ShowBoxEvent(boxid);
        }
    }

    //登出账号事件
    public delegate void LoginOutLineDelegate(string message);
    public static LoginOutLineDelegate LoginOutLineEvent;
    public static void OnLoginOutLineEvent(string message)
    {
        if (LoginOutLineEvent != null)
        {
            LoginOutLineEvent(message);
        }
    }

    //悦弹首页曲库代理方法 应用详情打开关闭
    public delegate void DetailWindowDelegate(string message);
    public static DetailWindowDelegate DetailWindowEvent;
    public static void OnDetailWindowEvent(string message)
    {
        if (DetailWindowEvent != null)
        {
            DetailWindowEvent(message);
        }
    }

    //悦弹首页曲库代理方法 歌曲类型
    public delegate void SongTypeDelegate(string message, DownLoadData _downloaddata);
    public static SongTypeDelegate SongTypeEvent;
    public static void OnSongTypeEvent(string message, DownLoadData _downloaddata)
    {
        if (SongTypeEvent != null)
        {
            SongTypeEvent(message, _downloaddata);
        }
    }

    //显示支付窗口
    public delegate void PayWindowDelegate(string Token, string Id, string Price, string Type);
    /// <summary>
    /// Arguments reach handlers in the order Token, Id, Price, Type, all as strings, so callers
    /// must pass Price already formatted as text.
    /// </summary>
    public static PayWindowDelegate PayWindowEvent;
    public static void OnPayWindowEvent(string Token, string Id, string Price, string Type)
    {
        if (PayWindowEvent != null)
        {
            PayWindowEvent(Token, Id, Price, Type);
        }
    }

    //播放——>暂停
    public delegate void PlayStopDelegate(string message);
    public static PlayStopDelegate PlayStopEvent;
    public static void OnPlayStopEvent(string message)
    {
        if (PlayStopEvent != null)
        {
            PlayStopEvent(message);
        }
    }

    //播放
    public delegate void PlayDelegate(string message);
    public static PlayDelegate PlayEvent;
    public static void OnPlayEvent(string message)
    {
        if (PlayEvent != null)
        {
            PlayEvent(message);
        }
    }
    //重播
    public delegate void ReplayDelegate(string message);
    public static ReplayDelegate ReplayEvent;
    public static void OnReplayEvent(string message)
    {
        if (ReplayEvent != null)
        {
            ReplayEvent(message);
        }
    }

    //播放状态改变
    public delegate void PlayStateChangeDelegate();
    /// <summary>
    /// Carries no arguments, so it only signals that a change happened.
    /// </summary>
    public static PlayStateChangeDelegate PlayStateChangeEvent;
    public static void OnPlayStateChangeEvent()
    {
        if (PlayStateChangeEvent != null)
        {
            PlayStateChangeEvent();
        }
    }

    //mp3地址变化事件
    public delegate void Mp3ModeChangeDelegate(int AudioStatuId);
    /// <summary>
    /// Passes an int to each handler; the method does not check its range, so handlers receive
    /// whatever the caller supplies.
    /// </summary>
    public static Mp3ModeChangeDelegate Mp3ModeChangeEvent;
    public static void OnMp3ModeChangeEvent(int AudioStatuId)
    {
        if (Mp3ModeChangeEvent != null)
        {
            Mp3ModeChangeEvent(AudioStatuId);
        }
    }

    //乐器输入事件
    public delegate void InstrHitDelegate(string instrname);
    public static InstrHitDelegate InstrHitEvent;
    public static void OnInstrHitEvent(string instrname)
    {
        if (InstrHitEvent != null)
        {
            InstrHitEvent(instrname);
        }
    }

    //Show TotleScore
    public delegate void MusicSheetTotleDelegate(string message);
    public static MusicSheetTotleDelegate MusicSheetTotleEvent;
    public static void OnMusicSheetTotleEvent(string message)
    {
        if (MusicSheetTotleEvent != null)
        {
            MusicSheetTotleEvent(message);
        }
    }

    //音轨——>PrepareUI
    public delegate void MusicSheetBackHomeDelegate(string message);
    public static MusicSheetBackHomeDelegate MusicSheetBackHomeEvent;
    public static void OnMusicSheetBackHomeEvent(string message)
    {
        if (MusicSheetBackHomeEvent != null)
        {
            MusicSheetBackHomeEvent(message);
        }
    }

    /// <summary>
    /// Raised with two ints handed on unchanged; no range is enforced here, so any clamping has to
    /// happen in the caller or in the handlers.
    /// </summary>
    public delegate void WifiBatteryDelegate(int wifi, int battery);
    public static WifiBatteryDelegate WifiBatteryEvent;
    public static void OnWifiBatteryEvent(int wifi, int battery)
    {
        if (WifiBatteryEvent != null)
        {
            WifiBatteryEvent(wifi, battery);
        }
    }

    //按钮  震动动画
    public delegate void ButtonAnimationDelegate(UnityEngine.Transform _transform);
    /// <summary>
    /// Carries the Transform to animate rather than a message, so handlers act on the object passed
    /// in.
    /// </summary>
    public static ButtonAnimationDelegate ButtonAnimationEvent;
    public static void OnButtonAnimationEvent(UnityEngine.Transform _transform)
    {
        if (ButtonAnimationEvent != null)
        {
            ButtonAnimationEvent(_transform);
        }
    }
    //击打动画
    public delegate void HitAnimationDelegate(string message);
    /// <summary>
    /// Like most events here it carries a single string; its meaning is set by the caller and the
    /// handlers, and nothing in this method checks it.
    /// </summary>
    public static HitAnimationDelegate HitAnimationEvent;
    public static void OnHitAnimationEvent(string message)
    {
        if (HitAnimationEvent != null)
        {
            HitAnimationEvent(message);
        }
    }

}
