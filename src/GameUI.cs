/*
 * Drives one play-through of a drum rhythm song: it builds the on-screen UI, loads a song's audio
 * and MIDI, scores taps against falling notes and reports the result to a server. Init resets
 * state and starts a chain that runs in a fixed order: Init_eviroment, LoadResources, LoadAudio_E,
 * Load_File, InitNoteList and InitBarList, then Delay_e, which starts audio and play two seconds
 * later. Update moves note and bar objects held in two 20-slot arrays, and FixedUpdate advances
 * the shared GrobalVariable.Play_Time clock, refreshes text and matches queued taps in
 * GrobalVariable.HitEventList against notes. When the clock passes the song length, UpdateInfo
 * posts a practice record or a challenge score once, and a coroutine shows the matching end page.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using AnasysSheet;
using System.IO;
using System;
using System.Collections.Generic;

public class GameUI : MonoBehaviour
{
    /// <summary>
    /// Shared across instances and read by the play button; together with resourceloadingok it
    /// gates Update and FixedUpdate, so both must be true for notes to move or the clock to run.
    /// </summary>
    public static bool IsPlaying = false;

    /// <summary>
    /// Last screen size used for canvas scaling; both start at 0, so the first Awake always
    /// rescales.
    /// </summary>
    private int _width;
    private int _height;

    /// <summary>
    /// Once set, UpdateInfo returns at once, which stops both the time display and the end-of-song
    /// post.
    /// </summary>
    private Coroutine _Coroutine;
    /// <summary>
    /// 定时器锁定,设true时可以取消执行
    /// </summary>
    private bool _CoroutineLock;

    /// <summary>
    /// Holds the song passed to Init; its pk field chooses between the practice and challenge
    /// result paths.
    /// </summary>
    private SongStruct CurrentSong;
    /// <summary>
    /// 歌曲时长
    /// </summary>
    private float Song_Time;
    /// <summary>
    /// MIDI tempo value read from the first tempo entry; Delay_e turns it into beats per minute.
    /// </summary>
    private int Song_Tempo = 60;
    /// <summary>
    /// 漏击数
    /// </summary>
    private int Miss_Note_Count;
    /// <summary>
    /// 打击数
    /// </summary>
    private int Hit_Note_Count;
    /// <summary>
    /// 音符总数
    /// </summary>
    private int Total_Note_Count;

    /// <summary>
    /// 缓冲线左right
    /// </summary>
    public List<Transform> LimitPos;

    /// <summary>
    /// Set by Delay_e after loading finishes and by the play button; false while loading so nothing
    /// moves or scores.
    /// </summary>
    bool resourceloadingok;

    #region "视觉"
    public GameObject HitFixText;

    public Text ComboText;
    /// <summary>
    /// 打击火光
    /// </summary>
    public GameObject Left_Hight;
    public GameObject Left_Midle;
    public GameObject Left_Low;
    public GameObject Right_Hight;
    public GameObject Right_Midle;
    public GameObject Right_Low;
    /// <summary>
    /// 打击丫圈
    /// </summary>
    public GameObject Left_Hight_YQ;
    public GameObject Left_Midle_YQ;
    public GameObject Left_Low_YQ;
    public GameObject Right_Hight_YQ;
    public GameObject Right_Midle_YQ;
    public GameObject Right_Low_YQ;
    /// <summary>
    /// 打击鼓点
    /// </summary>
    public GameObject Left_Hight_Drum;
    public GameObject Left_Midle_Drum;
    public GameObject Left_Low_Drum;
    public GameObject Right_Hight_Drum;
    public GameObject Right_Midle_Drum;
    public GameObject Right_Low_Drum;
    /// <summary>
    /// 打击提示
    /// </summary>
    public GameObject Hit_Play_TX;
    /// <summary>
    /// 打击队长
    /// </summary>
    public GameObject Game_Leader;
    /// <summary>
    /// 打击队员数组(0,1,2)
    /// </summary>
    public List<GameObject> Paodan;
    /// <summary>
    /// 连击
    /// </summary>
    private int Combo_Count;
    /// <summary>
    /// 漏击
    /// </summary>
    private int Miss_Count;
    /// <summary>
    /// 分数
    /// </summary>
    private float Score;
    /// <summary>
    /// 播放状态图片
    /// </summary>
    public Sprite[] PlayStateImage = new Sprite[2];
    private Text txt_time;
    private Text txt_score;
    private Text txt_tempo;
    private Image image_time;
    public Text txt_TotleNotesNum;
    public Text txt_HitNotesNum;
    public Text txt_MissNotesNum;
    #endregion

    /// <summary>
    /// 音频播放组件
    /// </summary>
    public static AudioSource ExampleAudioSource = new AudioSource();
    /// <summary>
    /// 分析器
    /// </summary>
    private Anasyssheet assy;

    /// <summary>
    /// Fixed pool of active note objects; a slot is refilled from GameObjectManager whenever it is
    /// empty or its note is no longer alive.
    /// </summary>
    private NoteFunc[] Run_Box = new NoteFunc[20];

    /// <summary>
    /// Same slot scheme as Run_Box, for bar lines, which are moved but never scored.
    /// </summary>
    private NoteFunc[] Run_Bar_Box = new NoteFunc[20];

    private System.Text.StringBuilder time_sb = new System.Text.StringBuilder(50);

    void Awake()
    {
        if (_width != Screen.width || _height != Screen.height)
        {
            // Canvas width keeps the screen aspect at a fixed design height; e.g. a design height
            // of 1080 on a 1920x1200 screen gives width 1728 and scale 1920/1728, about 1.11.
            float width = GrobalVariable._Screen_Hight * Screen.width / Screen.height;
            gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(width, GrobalVariable._Screen_Hight);

            float _frame_scale_ = Screen.width / width;
            _width = Screen.width;
            _height = Screen.height;

            //得到canvas的scale值
            gameObject.GetComponent<RectTransform>().localScale = new Vector3(_frame_scale_, _frame_scale_, _frame_scale_);
        }

        this.txt_time = this.transform.Find("TextUI/Time").GetComponent<Text>();
        this.txt_tempo = this.transform.Find("TextUI/TempoNum").GetComponent<Text>();
        this.txt_score = this.transform.Find("TextUI/Score").GetComponent<Text>();
        this.image_time = this.transform.Find("StaticPanel/Bannel/TimeFill/bg").GetComponent<Image>();

        assy = new Anasyssheet();

        // LimitPos must hold at least 14 entries, because entries 12 and 13 are read next.
        GameObjectManager.Instance.InitLimitPosition(LimitPos);

        // Hit window size: the vertical distance between two limit markers. HitCheck accepts only
        // notes whose Hited() value is below it and grades hits in fifths of it.
        GrobalVariable.Testing_Buffer = Mathf.Abs(LimitPos[12].transform.localPosition.y - LimitPos[13].transform.localPosition.y);

        ExampleAudioSource = this.transform.Find("ExampleAudioSource").GetComponent<AudioSource>();

        // The back button destroys every live note and bar, stops the song, sets the lock so no
        // result is posted, returns to page 1 and restarts background music if enabled.
        gameObject.transform.Find("StaticPanel/Bannel/BackBtn").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            for (int i = 0; i < Run_Box.Length; i++)
            {
                if (Run_Box[i] != null)
                {
                    Run_Box[i].Destroy();
                }
            }

            for (int i = 0; i < Run_Bar_Box.Length; i++)
            {
                if (Run_Bar_Box[i] != null)
                {
                    Run_Bar_Box[i].Destroy();
                }
            }
            ExampleAudioSource.Stop();
            _CoroutineLock = true;
            GrobalVariable.PreTTUIPage(1);
            if (GrobalVariable.BGM_Play)
            {
                //播放背景音乐
                AudioManager.Instance.Playbgm("QuatetiaDrums", true, GrobalVariable.BGM_VOLUNE, true);
            }
        });

        gameObject.transform.Find("StaticPanel/Bannel/PlayBtn").GetComponent<Button>().onClick.AddListener(
            delegate ()
            {
                // Toggles play and pause; pausing clears both gates, so the Play_Time clock stops
                // along with the audio.
                IsPlaying = !IsPlaying;
                if (IsPlaying)
                {
                    resourceloadingok = true;
                    GrobalVariable.Is_Gameing = true;
                    ExampleAudioSource.Play();
                    gameObject.transform.Find("StaticPanel/Bannel/PlayBtn").GetComponent<Image>().sprite = PlayStateImage[1];
                }
                else
                {
                    resourceloadingok = false;
                    GrobalVariable.Is_Gameing = false;
                    ExampleAudioSource.Pause();
                    gameObject.transform.Find("StaticPanel/Bannel/PlayBtn").GetComponent<Image>().sprite = PlayStateImage[0];
                }
            });

        // Each drum pad queues one tap event; HitCheck reads only how many events are queued, so
        // the "1" or "0" value does not affect scoring.
        gameObject.transform.Find("StaticPanel/PlayBtn1").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            GrobalVariable.HitEventList.Add("1");
            return;
        });

        gameObject.transform.Find("StaticPanel/PlayBtn2").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            GrobalVariable.HitEventList.Add("1");
            return;
        });

        gameObject.transform.Find("StaticPanel/PlayBtn3").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            GrobalVariable.HitEventList.Add("0");
            return;
        });

        gameObject.transform.Find("StaticPanel/PlayBtn4").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            GrobalVariable.HitEventList.Add("0");
            return;
        });

        gameObject.transform.Find("StaticPanel/PlayBtn5").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            GrobalVariable.HitEventList.Add("1");
            return;
        });

        gameObject.transform.Find("StaticPanel/PlayBtn6").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            GrobalVariable.HitEventList.Add("1");
            return;
        });
    }


    void Start()
    {
        Camera.main.orthographic = true;
    }

    /// <summary>
    /// Runs every frame once playing: empty or dead slots take the next object due at the current
    /// Play_Time, and live ones move by the frame time.
    /// </summary>
    void Update()
    {
        if (!resourceloadingok || !IsPlaying)
        {
            return;
        }
        // 更新跑动速度
        _time = Time.smoothDeltaTime * 1000;

        for (int i = 0; i < Run_Box.Length; i++)
        {
            if (Run_Box[i] == null || Run_Box[i].IsAlive == false)
            {
                Run_Box[i] = GameObjectManager.Instance.GetNextObject_y(GrobalVariable.Play_Time, false);
            }
            else
            {
                // GetMissNote is passed as the callback, so a note can report a miss through it;
                // bars pass null and never count.
                Run_Box[i].UpdatePosition_y(_time, GetMissNote);
            }


            if (Run_Bar_Box[i] == null || Run_Bar_Box[i].IsAlive == false)
            {
                Run_Bar_Box[i] = GameObjectManager.Instance.GetNextObjectBar(GrobalVariable.Play_Time, false);
            }
            else
            {
                Run_Bar_Box[i].UpdatePosition_y(_time, null);
            }

        }
    }
    float _time = 0;


    /// <summary>
    /// The play clock runs on the fixed physics step, not on audio time, so Play_Time and the music
    /// can drift apart.
    /// </summary>
    void FixedUpdate()
    {
        if (!resourceloadingok || !IsPlaying)
        {
            return;
        }
        // Play_Time is in milliseconds; a 0.02 s fixed step adds 20 per call.
        GrobalVariable.Play_Time += Time.fixedDeltaTime * 1000;
        // 刷新文本
        UpdateInfo();

        HitCheck();
    }

    void KeyControl()
    {
        if (Input.GetKeyDown(KeyCode.W))
        {
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
        }
    }

    void LateUpdate()
    {
    }

    /// <summary>
    /// While Play_Time is within the song, this refreshes the display; after that it posts the
    /// result once and sets the lock to stop further posts.
    /// </summary>
    private void UpdateInfo()
    {
        float _time = GrobalVariable.Play_Time;
        if (_CoroutineLock)
        {
            return;
        }

        if (_time <= Song_Time)
        {
            // Formats minutes and two-digit seconds for elapsed and total time; e.g. 125000 ms
            // gives 2 minutes and 5 seconds, shown as "2:05".
            txt_time.text = ((int)(_time * 0.001f / 60f)) + ":" + ((int)(_time * 0.001f % 60f) / 10) + ((int)(_time * 0.001f % 60f) % 10) + "/" + ((int)(Song_Time * 0.001f / 60f)) + ":" + ((int)(Song_Time * 0.001f % 60f) / 10) + ((int)(Song_Time * 0.001f % 60f) % 10);
            image_time.fillAmount = _time / Song_Time;

            if (Total_Note_Count != 0)
            {
                txt_score.text = string.Format("{0}", (int)(100.0f * Score / Total_Note_Count));
            }

            txt_HitNotesNum.text = string.Format("{0}", Hit_Note_Count);
            txt_MissNotesNum.text = string.Format("{0}", Miss_Note_Count);
        }
        else
        {
            if (CurrentSong.pk == null)
            {
                // Score becomes a percentage here, and SendPost later reads this overwritten value
                // for the player's rank entry; the challenge branches leave Score unchanged.
                Score = 100.0f * Score / Total_Note_Count;
                AfSongStudyRecord AfR = new AfSongStudyRecord();
                AfR.F_GameType = 0;
                AfR.F_SongID = CurrentSong.id;
                AfR.F_Score = (int)Score;
                AfR.Token = GrobalVariable.masteruser.Token;
                GrobalVariable.masteruser.gamecurrency += AfR.F_Score;
                PostRecord(AfR.ToJason().ToJson());
            }
            else
            {
                CurrentSong.pk.Token = GrobalVariable.masteruser.Token;
                // pk.type false posts a new challenge with F_Score; true posts the challenged
                // player's reply with F_ChallengedScore, each through its own endpoint.
                if (!CurrentSong.pk.type)
                {
                    CurrentSong.pk.F_Score = (int)(100.0f * Score / Total_Note_Count);
                    PostChallenged(CurrentSong.pk.ToJason().ToJson());
                }
                else
                {
                    CurrentSong.pk.F_ChallengedScore = (int)(100.0f * Score / Total_Note_Count);
                    PostUpdateChallenged(CurrentSong.pk.ToJason().ToJson());
                }
            }
            _CoroutineLock = true;
        }
    }

    /// <summary>
    /// Each queued tap can claim at most one note: the alive, not yet hit note inside the hit
    /// window with the smallest End_Time. A tap that finds no note still plays the leader effect
    /// but changes no counters.
    /// </summary>
    private void HitCheck()
    {
        //碰撞检测
        int count = GrobalVariable.HitEventList.Count;
        for (int j = 0; j < count; j++)
        {
            //播放打击队长
            Paodan_f();
            float _time = float.MaxValue;
            //打击时差
            float _skew = 0;
            int _objindex = 0;
            for (int i = 0; i < Run_Box.Length; i++)
            {
                if (Run_Box[i] == null || Run_Box[i].Is_Hited)
                {
                    continue;
                }
                if (Run_Box[i].IsAlive)
                {
                    // Hited gives a distance, never negative, so the rating chain below starts at 0.
                    float skew = Run_Box[i].Hited();
                    // The >= lets a later slot win a tie on End_Time.
                    if ((skew < GrobalVariable.Testing_Buffer) && _time >= Run_Box[i].End_Time)
                    {
                        _time = Run_Box[i].End_Time;
                        _skew = skew;
                        _objindex = i;
                    }
                }
            }

            if (_time != float.MaxValue)
            {
                // A hit resets the consecutive-miss counter and adds 1 base point; a timing bonus
                // is added below.
                Miss_Count = 0;
                Combo_Count++;
                Hit_Note_Count++;
                Score += 1;
                ComboText.text = Combo_Count.ToString();


                //打击范围
                if (_skew >= 0 && _skew < GrobalVariable.Testing_Buffer * 0.2f)
                {
                    //Perfect
                    HitFixText.GetComponent<HitfixItem>().SetTxt("完美", new Color(0.99215686f, 0.05882353f, 0.05882353f));
                    HitFixText.GetComponent<HitfixItem>().OnLoad(string.Empty, new System.Action<string>(HitFixEnd));
                }
                else if (_skew >= GrobalVariable.Testing_Buffer * 0.2f && _skew < GrobalVariable.Testing_Buffer * 0.2f * 2f)
                {
                    //Good
                    HitFixText.GetComponent<HitfixItem>().SetTxt("真棒", new Color(0.99215686f, 0.25490198f, 0.36078432f));
                    HitFixText.GetComponent<HitfixItem>().OnLoad(string.Empty, new System.Action<string>(HitFixEnd));
                }
                else if (_skew >= GrobalVariable.Testing_Buffer * 0.2f * 2f && _skew < GrobalVariable.Testing_Buffer * 0.2f * 3f)
                {
                    //Good
                    HitFixText.GetComponent<HitfixItem>().SetTxt("很赞", new Color(0.99215686f, 0.25490198f, 0.36078432f));
                    HitFixText.GetComponent<HitfixItem>().OnLoad(string.Empty, new System.Action<string>(HitFixEnd));
                }
                else
                {
                    //Bad
                    HitFixText.GetComponent<HitfixItem>().SetTxt("厉害", new Color(0.78039217f, 1f, 0f));
                    HitFixText.GetComponent<HitfixItem>().OnLoad(string.Empty, new System.Action<string>(HitFixEnd));
                }


                Run_Box[_objindex].Is_Hited = true;
                // The timing bonus falls linearly from 10 at skew 0 toward 0 at the window edge;
                // e.g. with B = 100 and skew 30, the hit earns 1 + 7 = 8 points.
                Score += 10f * (1 - _skew / GrobalVariable.Testing_Buffer);
                // Marking the note hit keeps later taps from matching it again.
                PlayHitTx(Run_Box[_objindex].hittype, Run_Box[_objindex].islefthand);
            }
        }
        GrobalVariable.HitEventList.RemoveRange(0, count);
    }

    /// <summary>
    /// 打击队长
    /// </summary>
    public void Paodan_f(string param = "")
    {
        // The param argument is not used; the call only starts the Tx effect on the hit prompt
        // object.
        Hit_Play_TX.GetComponent<Tx>().OnLoad();
    }

    /// <summary>
    /// 打击队员
    /// </summary>
    /// <param name="param"></param>
    public void Paodan_E(string param = "")
    {
        // Plays the leap effect on the first team member whose object name matches param, then
        // hides it; no match does nothing.
        foreach (GameObject item in Paodan)
        {
            if (item.name.Equals(param))
            {
                item.GetComponent<HitTX>().OnLeap();
                item.SetActive(false);
                break;
            }
        }
    }

    /// <summary>
    /// Passed to HitfixItem.OnLoad as the callback for the rating text.
    /// </summary>
    private void HitFixEnd(string param = "")
    {
        HitFixText.GetComponent<HitfixItem>().OnLeap();
    }

    /// <summary>
    /// Plays the flash, ring and drum effects for the side and height of the hit note; any HitType
    /// other than these three plays nothing.
    /// </summary>
    private void PlayHitTx(HitType ht, bool left)
    {
        if (left)
        {
            switch (ht)
            {
                case HitType.High:
                    Left_Hight.GetComponent<Tx>().OnLoad();
                    Left_Hight_YQ.GetComponent<Tx>().OnLoad();
                    Left_Hight_Drum.GetComponent<HitTX>().OnLoad();
                    break;
                case HitType.Middle:
                    Left_Midle.GetComponent<Tx>().OnLoad();
                    Left_Midle_YQ.GetComponent<Tx>().OnLoad();
                    Left_Midle_Drum.GetComponent<HitTX>().OnLoad();
                    break;
                case HitType.Low:
                    Left_Low.GetComponent<Tx>().OnLoad();
                    Left_Low_YQ.GetComponent<Tx>().OnLoad();
                    Left_Low_Drum.GetComponent<HitTX>().OnLoad();
                    break;
            }
        }
        else
        {
            switch (ht)
            {
                case HitType.High:
                    Right_Hight.GetComponent<Tx>().OnLoad();
                    Right_Hight_YQ.GetComponent<Tx>().OnLoad();
                    Right_Hight_Drum.GetComponent<HitTX>().OnLoad();
                    break;
                case HitType.Middle:
                    Right_Midle.GetComponent<Tx>().OnLoad();
                    Right_Midle_YQ.GetComponent<Tx>().OnLoad();
                    Right_Midle_Drum.GetComponent<HitTX>().OnLoad();
                    break;
                case HitType.Low:
                    Right_Low.GetComponent<Tx>().OnLoad();
                    Right_Low_YQ.GetComponent<Tx>().OnLoad();
                    Right_Low_Drum.GetComponent<HitTX>().OnLoad();
                    break;
            }
        }
    }

    /// <summary>
    /// Passed to each note's UpdatePosition_y as its miss callback; it counts the miss, breaks the
    /// combo and shows the miss rating.
    /// </summary>
    public void GetMissNote(string param)
    {
        Miss_Note_Count++;
        Miss_Count++;
        Combo_Count = 0;
        ComboText.text = Miss_Count.ToString();
        //Miss
        HitFixText.GetComponent<HitfixItem>().SetTxt("漏击", new Color(0.7411765f, 0.7411765f, 0.7411765f));
        HitFixText.GetComponent<HitfixItem>().OnLoad(string.Empty, new System.Action<string>(HitFixEnd));
    }

    /// <summary>
    /// Entry point for a new song: it clears taps, stops the clock and gates, and starts the
    /// loading chain, which ends by starting play.
    /// </summary>
    public void Init(SongStruct _song)
    {
        GrobalVariable.HitEventList.Clear();
        resourceloadingok = false;
        GrobalVariable.Play_Time = 0;
        IsPlaying = false;

        CurrentSong = _song;
        foreach (GameObject item in Paodan)
        {
            item.SetActive(false);
        }
        if (CurrentSong.factor == 0)
        {
            // A factor of 0 becomes 0.5; the factor is handed to GameObjectManager when note and
            // bar objects are set up.
            CurrentSong.factor = 0.5f;
        }
        GameObjectManager.Instance.InitLimitPosition(LimitPos);

        StartCoroutine(Init_eviroment());
        // The lock is cleared only after the coroutine has started, so UpdateInfo can again show
        // time and post a result for this run.
        _CoroutineLock = false;

        transform.Find("TextUI/Name").GetComponent<Text>().text = _song.name;
        gameObject.transform.Find("StaticPanel/Bannel/PlayBtn").GetComponent<Image>().sprite = PlayStateImage[0];
    }

    /// <summary>
    /// Resets slots, effects, counters and pools, then yields one frame before loading the song
    /// files.
    /// </summary>
    IEnumerator Init_eviroment()
    {
        for (int i = 0; i < Run_Box.Length; i++)
        {
            Run_Box[i] = null;
        }
        for (int i = 0; i < Run_Bar_Box.Length; i++)
        {
            Run_Bar_Box[i] = null;
        }

        foreach (GameObject item in Paodan)
        {
            item.GetComponent<HitTX>().OnLeap();
            item.SetActive(false);
        }
        Left_Hight.GetComponent<Tx>().OnLoad();
        Left_Hight_YQ.GetComponent<Tx>().OnLoad();
        Left_Hight_Drum.GetComponent<HitTX>().OnLoad();
        Left_Midle.GetComponent<Tx>().OnLoad();
        Left_Midle_YQ.GetComponent<Tx>().OnLoad();
        Left_Midle_Drum.GetComponent<HitTX>().OnLoad();
        Left_Low.GetComponent<Tx>().OnLoad();
        Left_Low_YQ.GetComponent<Tx>().OnLoad();
        Left_Low_Drum.GetComponent<HitTX>().OnLoad();
        Right_Hight.GetComponent<Tx>().OnLoad();
        Right_Hight_YQ.GetComponent<Tx>().OnLoad();
        Right_Hight_Drum.GetComponent<HitTX>().OnLoad();
        Right_Midle.GetComponent<Tx>().OnLoad();
        Right_Midle_YQ.GetComponent<Tx>().OnLoad();
        Right_Midle_Drum.GetComponent<HitTX>().OnLoad();
        Right_Low.GetComponent<Tx>().OnLoad();
        Right_Low_YQ.GetComponent<Tx>().OnLoad();
        Right_Low_Drum.GetComponent<HitTX>().OnLoad();

        Miss_Note_Count = 0;
        Hit_Note_Count = 0;
        Total_Note_Count = 0;
        Combo_Count = 0;
        Miss_Count = 0;
        Score = 0;
        ResourceManager.Instance.InitPool("Bass", 10, PoolInflationType.DOUBLE);
        ResourceManager.Instance.InitPool("Tone", 10, PoolInflationType.DOUBLE);
        ResourceManager.Instance.InitPool("Slap", 10, PoolInflationType.DOUBLE);
        ResourceManager.Instance.InitPool("BarLine", 10, PoolInflationType.DOUBLE);
        // Destroys every loaded AudioClip except four kept by name, so clips from an earlier song
        // do not stay in memory.
        UnityEngine.Object[] objAry = Resources.FindObjectsOfTypeAll<AudioClip>();
        for (int i = 0; i < objAry.Length; i++)
        {
            if (objAry[i].name.Equals("click2") || objAry[i].name.Equals("faile") || objAry[i].name.Equals("success1") || objAry[i].name.Equals("QuatetiaDrums"))
            {
                continue;
            }
            Destroy(objAry[i]);
        }

        HitFixText.GetComponent<HitfixItem>().OnLeap();
        GrobalVariable.Play_Time = 0;
        // Waits one frame so the resets above take effect before loading begins.
        yield return null;
        LoadResources();
    }

    public void LoadResources()
    {
        LoadMp3File();
    }

    private void LoadMp3File()
    {
        string filepath = GrobalVariable.FileFolderPath + "/" + CurrentSong.Examplemp3filename;
        // If the audio file is missing, the loading chain stops here: no MIDI is read and Delay_e
        // never starts play.
        if (File.Exists(filepath))
        {
            StartCoroutine(LoadAudio_E(filepath));
        }
    }
    IEnumerator LoadAudio_E(string path)
    {
        // WWW needs a file URL to read a local path.
        path = "file:///" + path;
        using (WWW www = new WWW(path))
        {
            yield return www;
            ExampleAudioSource.clip = www.GetAudioClip();
            ExampleAudioSource.volume = 1;
            // The cast applies before the multiply, so a 185.7 s clip gives 185000 ms.
            Song_Time = (int)ExampleAudioSource.clip.length * 1000;
            www.Dispose();
            Load_File();
        }
    }

    private void Load_File()
    {
        string modelstr = Application.persistentDataPath + "/Model.mid";
        // The MIDI is decrypted to a temporary file, parsed, and then deleted.
        DesFile.DecryptFileByUnicode(GrobalVariable.FileFolderPath + "/" + CurrentSong.midfilename, modelstr, DesFile.password);
        assy.LoadMidi(modelstr, 1.0f);
        File.Delete(modelstr);

        // Requires at least one tempo entry in the parsed MIDI.
        Song_Tempo = assy.Tempolist[0].Tempo;

        InitNoteList();
        // Fills every slot with objects due at time 0 before play begins.
        for (int i = 0; i < Run_Box.Length; i++)
        {
            if (Run_Box[i] == null || Run_Box[i].IsAlive == false)
            {
                Run_Box[i] = GameObjectManager.Instance.GetNextObject_y(0, false);
            }
        }


        for (int i = 0; i < Run_Bar_Box.Length; i++)
        {
            if (Run_Bar_Box[i] == null || Run_Bar_Box[i].IsAlive == false)
            {
                Run_Bar_Box[i] = GameObjectManager.Instance.GetNextObjectBar(0, false);
            }
        }



        StartCoroutine(Delay_e());
    }
    IEnumerator Delay_e()
    {
        // MIDI tempo is microseconds per quarter note, so 60000000 divided by it gives beats per
        // minute; e.g. 500000 shows Tempo:120.
        txt_tempo.text = string.Format("Tempo:{0}", (int)(60000000f / Song_Tempo));
        txt_TotleNotesNum.text = string.Format("{0}", Total_Note_Count);
        txt_time.text = string.Empty;
        txt_time.text += ("0:0 / " + ((int)(Song_Time * 0.001f / 60f)) + ":" + ((int)(Song_Time * 0.001f % 60f) / 10) + ((int)(Song_Time * 0.001f % 60f) % 10));
        txt_score.text = "0";
        image_time.fillAmount = 0;


        // After a two-second delay this closes the waiting page, opens both gates and starts the
        // audio.
        yield return new WaitForSeconds(2);
        TinyTeam.UI.TTUIPage.ClosePage<Waitting_UI>();
        IsPlaying = true;
        resourceloadingok = true;
        GrobalVariable.Is_Gameing = true;
        ExampleAudioSource.Play();
        transform.Find("StaticPanel/Bannel/PlayBtn").GetComponent<Image>().sprite = PlayStateImage[1];
    }

    /// <summary>
    /// Merges normal and legato notes into one list sorted by start time, which sets the total note
    /// count used for the final percentage.
    /// </summary>
    void InitNoteList()
    {
        GameObject Friuts = transform.Find("Friuts").gameObject;
        List<Note> notes = new List<Note>();
        assy.Out_Normal_Hands.ForEach(i =>
        {
            notes.Add(i);
        });
        foreach (var item in assy.Out_Legato_Hands)
        {
            item.ForEach(i =>
            {
                notes.Add(i);
            });
        }
        // List.Sort is not stable, so notes with equal start times may swap order.
        notes.Sort((Note a, Note b) =>
        {
            return a.Starttime.CompareTo(b.Starttime);
        });
        Total_Note_Count = notes.Count;
        GameObjectManager.Instance.Init_y(Friuts, notes, CurrentSong.factor);

        InitBarList();
    }

    void InitBarList()
    {
        GameObject Friuts = transform.Find("Friuts").gameObject;
        GameObjectManager.Instance.Init_Bar(Friuts, assy.Bars_List, CurrentSong.factor);
    }

    /// <summary>
    /// The JSON is sent as a single form field with an empty name.
    /// </summary>
    public void PostRecord(string jsonstr)
    {
        WWWForm wform = new WWWForm();
        wform.AddField(string.Empty, jsonstr);
        StartCoroutine(SendPost(InterfaceUrl.AddSongStudyRecord, wform));
    }

    /// <summary>
    /// A network error or a code other than 200 returns to page 1.
    /// </summary>
    IEnumerator SendPost(string _url, WWWForm _wform)
    {
        using WWW postData = new WWW(_url, _wform);
        yield return postData;
        if (postData.error != null)
        {
            GrobalVariable.PreTTUIPage(1);
            yield break;
        }
        LitJson.JsonData jsonD = LitJson.JsonMapper.ToObject(postData.text);
        if (jsonD["code"].ToString().Equals("200"))
        {
            // On success the server's rank list is shown with the player's own entry appended; if
            // content is "null", the list holds only the player's entry.
            if (jsonD["message"].ToString().Equals("Success") && !jsonD["content"].ToString().Equals("null"))
            {
                string jsonstr = jsonD["content"].ToJson();
                List<Rank> Ranklist = LitJson.JsonMapper.ToObject<List<Rank>>(jsonstr);
                Rank r = new Rank();
                r.Name = GrobalVariable.masteruser.UserName;
                r.Score = (int)Score;
                r.Songid = CurrentSong.id;
                Ranklist.Add(r);
                TinyTeam.UI.TTUIPage.ShowPage<GameEnd_UI>(Ranklist);
            }
            else if (jsonD["content"].ToString().Equals("null"))
            {
                List<Rank> Ranklist = new List<Rank>();
                Rank r = new Rank();
                r.Name = GrobalVariable.masteruser.UserName;
                r.Score = (int)Score;
                r.Songid = CurrentSong.id;
                Ranklist.Add(r);
                TinyTeam.UI.TTUIPage.ShowPage<GameEnd_UI>(Ranklist);
            }
            else
            {
                GrobalVariable.PreTTUIPage(1);
            }
        }
        else
        {
            GrobalVariable.PreTTUIPage(1);
        }
    }

    /// <summary>
    /// 发起挑战
    /// </summary>
    /// <param name="jsonstr"></param>
    public void PostChallenged(string jsonstr)
    {
        WWWForm wform = new WWWForm();
        wform.AddField(string.Empty, jsonstr);
        StartCoroutine(SendChallenged(InterfaceUrl.AddChallenged, wform));
    }

    /// <summary>
    /// Only a 200 code opens the challenge end page; any other code leaves the current page open.
    /// </summary>
    IEnumerator SendChallenged(string _url, WWWForm _wform)
    {
        using WWW postData = new WWW(_url, _wform);
        yield return postData;
        if (postData.error != null)
        {
            GrobalVariable.PreTTUIPage(1);
            yield break;
        }
        LitJson.JsonData jsonD = LitJson.JsonMapper.ToObject(postData.text);
        if (jsonD["code"].ToString().Equals("200"))
        {
            TinyTeam.UI.TTUIPage.ShowPage<GameEndPK_UI>(CurrentSong.pk);
        }
    }

    /// <summary>
    /// 发起挑战,再次挑战
    /// </summary>
    /// <param name="jsonstr"></param>
    public void PostUpdateChallenged(string jsonstr)
    {
        WWWForm wform = new WWWForm();
        wform.AddField(string.Empty, jsonstr);
        StartCoroutine(SendUpdateChallenged(InterfaceUrl.UpdateChallenged, wform));
    }

    /// <summary>
    /// Same flow as SendChallenged, but posts to the update endpoint for a challenge reply.
    /// </summary>
    IEnumerator SendUpdateChallenged(string _url, WWWForm _wform)
    {
        using WWW postData = new WWW(_url, _wform);

        yield return postData;
        if (postData.error != null)
        {
            GrobalVariable.PreTTUIPage(1);
            yield break;
        }
        LitJson.JsonData jsonD = LitJson.JsonMapper.ToObject(postData.text);
        if (jsonD["code"].ToString().Equals("200"))
        {
            TinyTeam.UI.TTUIPage.ShowPage<GameEndPK_UI>(CurrentSong.pk);
        }
    }
}
