/*
 * Runs one rhythm round. Init resets the counters and starts a chain of coroutines that loads the
 * example audio and the MIDI notes, then starts play after a pause. While playing, Update keeps up
 * to 50 note objects moving in Run_Box. FixedUpdate advances the shared GrobalVariable.Play_Time
 * in milliseconds, refreshes the labels and grades the presses that buttons and keys queue in
 * GrobalVariable.HitEventList. Once Play_Time passes the song length, UpdateInfo posts the score
 * once, and the server reply opens an end page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using AnasysSheet;

public class Game3UI : MonoBehaviour
{
    private int _width;
    private int _height;
    /// <summary>
    /// Static, so it is shared by every instance; Update and FixedUpdate skip their note and clock
    /// work while it is false.
    /// </summary>
    public static bool IsPlaying = false;
    /// <summary>
    /// Replaced in Awake by the child ExampleAudioSource component; being static, the one track is
    /// shared by every instance.
    /// </summary>
    public static AudioSource ExampleAudioSource = new AudioSource();
    private Coroutine _Coroutine;
    /// <summary>
    /// While true, UpdateInfo returns at once. It is set after the end-of-song post and by the back
    /// button, and cleared in Init for a new round.
    /// </summary>
    private bool _CoroutineLock = false;
    private int Song_Tempo = 60;
    SongStruct CurrentSong;
    /// <summary>
    /// Song length in milliseconds, whole seconds only, set in LoadAudio_E; UpdateInfo ends the
    /// round when Play_Time passes it.
    /// </summary>
    float Song_Time;
    public Sprite[] PlayStateImage = new Sprite[2];
    int Miss_Note_Count = 0;
    int Hit_Note_Count = 0;
    int Total_Note_Count = 0;
    public List<Transform> LimitPos;

    bool resourceloadingok = false;
    public GameObject HitFixText;
    /// <summary>
    /// Fixed 50 note slots; any null or dead slot is refilled each Update, so at most 50 notes move
    /// at once.
    /// </summary>
    NoteFunc[] Run_Box = new NoteFunc[50];
    NoteFunc[] Run_Bar_Box = new NoteFunc[50];
    public Text ComboText;
    public GameObject Light_Middle;
    public GameObject Light_Left;
    public GameObject Light_Right;
    public GameObject Light_Hit_Obj;
    public GameObject Light_Hit_Left_Obj;
    public GameObject Light_Hit_Middle_Obj;
    public GameObject Light_Hit_Right_Obj;
    public GameObject Left_Slap_Drum;
    public GameObject Left_Tone_Drum;
    public GameObject Left_Bass_Drum;
    public GameObject Right_Slap_Drum;
    public GameObject Right_Tone_Drum;
    public GameObject Right_Bass_Drum;
    /// <summary>
    /// Consecutive hits, reset by a miss.
    /// </summary>
    int Combo_Count = 0;
    /// <summary>
    /// Consecutive misses, reset by a hit and shown on ComboText after each miss.
    /// </summary>
    int Miss_Count = 0;
    /// <summary>
    /// Raw points: each hit adds 1 plus up to 10 for accuracy, later turned into a percentage of
    /// Total_Note_Count.
    /// </summary>
    float Score = 0;
    Text txt_time;
    Text txt_score;
    Text txt_tempo;
    Image image_time;
    public Text txt_TotleNotesNum;
    public Text txt_HitNotesNum;
    public Text txt_MissNotesNum;
    public GameObject Hit_Play_TX_Left;
    public GameObject Hit_Play_TX_Right;
    Anasyssheet assy;
    StringBuilder time_sb = new StringBuilder(50);
    private void Awake()
    {
        txt_time = this.transform.Find("Canvas_txt/Time").GetComponent<Text>();
        txt_tempo = this.transform.Find("Canvas_txt/TempoNum").GetComponent<Text>();
        txt_score = this.transform.Find("Canvas_txt/Score").GetComponent<Text>();
        image_time = this.transform.Find("Canvas0/TimeFill/bg").GetComponent<Image>();
        assy = new Anasyssheet();
        GameObjectManager.Instance.InitLimitPosition(LimitPos);
        // Hit window: the vertical distance between limit positions 12 and 13; HitCheck grades
        // accuracy as a fraction of it.
        GrobalVariable.Testing_Buffer = Mathf.Abs(LimitPos[12].transform.localPosition.y - LimitPos[13].transform.localPosition.y);
        ExampleAudioSource = this.transform.Find("ExampleAudioSource").GetComponent<AudioSource>();
        // Leaving mid-song destroys live notes, stops the track and sets the lock so no result is
        // posted, then returns to the previous page and restarts the menu music when enabled.
        this.gameObject.transform.Find("Canvas0/BackBtn").GetComponent<Button>().onClick.AddListener(delegate ()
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
                AudioManager.Instance.Playbgm("QuatetiaDrums", true, GrobalVariable.BGM_VOLUNE, true);
            }
        });
        this.gameObject.transform.Find("Canvas0/PlayBtn").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            // Pause toggle: the audio pauses rather than stops so it resumes at the same point,
            // and since Play_Time only advances while playing, the note clock stops with it.
            IsPlaying = !IsPlaying;
            if (IsPlaying)
            {
                resourceloadingok = true;
                GrobalVariable.Is_Gameing = true;
                ExampleAudioSource.Play();
                this.gameObject.transform.Find("Canvas0/PlayBtn").GetComponent<Image>().sprite = PlayStateImage[1];
            }
            else
            {
                resourceloadingok = false;
                GrobalVariable.Is_Gameing = false;
                ExampleAudioSource.Pause();
                this.gameObject.transform.Find("Canvas0/PlayBtn").GetComponent<Image>().sprite = PlayStateImage[0];
            }
        });
        // The pad buttons only queue an event; HitCheck does not read the queued string and grades
        // the best eligible note whichever pad was pressed.
        this.gameObject.transform.Find("Canvas0/PlayBtnRight").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            GrobalVariable.HitEventList.Add("1");
        });
        this.gameObject.transform.Find("Canvas0/PlayBtnMiddle").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            GrobalVariable.HitEventList.Add("0");
        });
        this.gameObject.transform.Find("Canvas0/PlayBtnLeft").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            GrobalVariable.HitEventList.Add("1");
        });

    }
    // Use this for initialization
    void Start()
    {

    }
    float _time;
    // Update is called once per frame
    void Update()
    {
        if (!resourceloadingok || !IsPlaying)
        {
            return;
        }
        // Frame time in milliseconds to match Play_Time, e.g. 0.0166 s gives 16.6 ms of note
        // movement.
        _time = Time.smoothDeltaTime * 1000;
        for (int j = 0; j < Run_Box.Length; j++)
        {
            if (Run_Box[j] == null || !Run_Box[j].IsAlive)
            {
                // A null or finished slot takes the next object GameObjectManager hands out for
                // the current Play_Time.
                Run_Box[j] = GameObjectManager.Instance.GetNextObject_y3(GrobalVariable.Play_Time, false);
            }
            else
            {
                // Live notes move by the elapsed milliseconds; GetMissNote is passed along, and it
                // is where misses are counted.
                Run_Box[j].UpdatePosition_y(_time, GetMissNote);
            }
        }
    }

    // FixedUpdate is called a fixed time
    void FixedUpdate()
    {
        // Keys are read before the playing check, so presses while paused stay queued and are
        // graded once play resumes, as HitCheck only runs while playing.
        KeyControl();
        if (!resourceloadingok || !IsPlaying)
        {
            return;
        }
        // The game clock advances by the fixed step, e.g. 0.02 s adds 20 ms per call, whatever the
        // frame rate; labels and the end check read it.
        GrobalVariable.Play_Time += Time.fixedDeltaTime * 1000;
        UpdateInfo();
        HitCheck();
    }
    private void KeyControl()
    {
        if (Input.GetKeyDown(KeyCode.W))
        {
            GrobalVariable.HitEventList.Add("0");
        }
        if (Input.GetKeyDown(KeyCode.S))
        {
        }
    }

    void LateUpdate()
    {
        // Only when the screen size changes: width follows the design height and the aspect ratio,
        // e.g. height 720 on a 1920x1080 screen gives 720 * 1920 / 1080 = 1280.
        if (_width != Screen.width || _height != Screen.height)
        {
            float temp_Width = GrobalVariable._Screen_Hight * Screen.width / Screen.height;
            this.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(temp_Width, GrobalVariable._Screen_Hight);

            float ZoomRate = 1.38f;
            _width = Screen.width;
            _height = Screen.height;
            this.gameObject.GetComponent<RectTransform>().localScale = new Vector3(ZoomRate, ZoomRate, ZoomRate);
        }
    }

    void UpdateInfo()
    {
        float totalMilliseconds = GrobalVariable.Play_Time;
        if (_CoroutineLock)
        {
            return;
        }
        if (totalMilliseconds <= Song_Time)
        {
            // Times show as m:ss, with seconds split into tens and units, e.g. 83500 ms gives
            // 1:23; the fill bar is the played fraction.
            txt_time.text = ((int)(totalMilliseconds * 0.001f / 60)) + ":" + ((int)(totalMilliseconds * 0.001f % 60) / 10) + ((int)(totalMilliseconds * 0.001f % 60) % 10) + "/"
                + ((int)(Song_Time * 0.001f / 60)) + ":" + ((int)(Song_Time * 0.001f % 60) / 10) + ((int)(Song_Time * 0.001f % 60) % 10);
            image_time.fillAmount = totalMilliseconds / Song_Time;
            // Raw score as a percentage of the note count, skipped while the count is 0; e.g. 50
            // notes and Score 400 show 800, since one hit can earn up to 11 points.
            if (Total_Note_Count != 0)
            {
                txt_score.text = string.Format("{0}", (int)(100f * Score / Total_Note_Count));
            }
            txt_HitNotesNum.text = string.Format("{0}", Hit_Note_Count);
            txt_MissNotesNum.text = string.Format("{0}", Miss_Note_Count);
        }
        else
        {
            // Without a PK entry the score is converted to the percentage in place, added to the
            // local currency and posted as a study record, so SendPost later shows this converted
            // value.
            if (CurrentSong.pk == null)
            {
                Score = 100f * Score / Total_Note_Count;
                AfSongStudyRecord asr = new AfSongStudyRecord();
                asr.F_SongID = CurrentSong.id;
                asr.F_Score = (int)Score;
                asr.F_GameType = 1;
                asr.Token = GrobalVariable.masteruser.Token;
                GrobalVariable.masteruser.gamecurrency += asr.F_Score;
                PostRecord(asr.ToJason().ToJson());
            }
            else
            {
                CurrentSong.pk.Token = GrobalVariable.masteruser.Token;
                // PK rounds post F_Score through AddChallenged when type is false, or
                // F_ChallengedScore through UpdateChallenged when true; Score itself stays raw
                // here.
                if (!CurrentSong.pk.type)
                {
                    CurrentSong.pk.F_Score = (int)(100f * Score / Total_Note_Count);
                    PostChallenged(CurrentSong.pk.ToJason().ToJson());
                }
                else
                {
                    CurrentSong.pk.F_ChallengedScore = (int)(100f * Score / Total_Note_Count);
                    PostUpdateChallenged(CurrentSong.pk.ToJason().ToJson());
                }
            }
            _CoroutineLock = true;
        }
    }

    void HitCheck()
    {
        // Only the events present now are handled and removed, so any appended meanwhile wait for
        // the next call.
        int count = GrobalVariable.HitEventList.Count;
        for (int i = 0; i < count; i++)
        {
            Hit_Play_TX_Left.GetComponent<Tx>().OnLoad();
            Hit_Play_TX_Right.GetComponent<Tx>().OnLoad();
            // Each event picks, among unhit live notes whose Hited() distance is under the window,
            // the one with the smallest End_Time; with >= a tie goes to the later slot. If none
            // qualifies, the event is dropped and no miss is counted.
            float fixtime = float.MaxValue;
            int fixindex = 0;
            float fix = 0;
            for (int j = 0; j < Run_Box.Length; j++)
            {
                if (Run_Box[j] == null || Run_Box[j].Is_Hited)
                {
                    continue;
                }
                if (Run_Box[j].IsAlive)
                {
                    float Abs = Run_Box[j].Hited();
                    if (Abs < GrobalVariable.Testing_Buffer && fixtime >= Run_Box[j].End_Time)
                    {
                        fixtime = Run_Box[j].End_Time;
                        fix = Abs;
                        fixindex = j;
                    }
                }
            }
            if (fixtime != float.MaxValue)
            {
                PlayHitTx(Run_Box[fixindex].hittype, Run_Box[fixindex].islefthand);
                Miss_Count = 0;
                Combo_Count++;
                Hit_Note_Count++;
                Score += 1;
                ComboText.text = Combo_Count.ToString();
                // Grade bands are fifths of the window: with a window of 100, distances below 20,
                // from 20 to 40 and from 40 to 60 get the first three labels, and anything above
                // gets the last.
                if (fix >= 0f && fix < GrobalVariable.Testing_Buffer * 0.2f)
                {
                    HitFixText.GetComponent<HitfixItem>().SetTxt("完美", new Color(253f / 255f, 15f / 255f, 15f / 255f));
                    HitFixText.GetComponent<HitfixItem>().OnLoad("", HitFixEnd);
                }
                else if (fix >= GrobalVariable.Testing_Buffer * 0.2f && fix < GrobalVariable.Testing_Buffer * 0.2f * 2)
                {
                    HitFixText.GetComponent<HitfixItem>().SetTxt("真棒", new Color(253f / 255f, 65f / 255f, 92f / 255f));
                    HitFixText.GetComponent<HitfixItem>().OnLoad("", HitFixEnd);
                }
                else if (fix >= GrobalVariable.Testing_Buffer * 0.2f * 2 && fix < GrobalVariable.Testing_Buffer * 0.2f * 3)
                {
                    HitFixText.GetComponent<HitfixItem>().SetTxt("很赞", new Color(253f / 255f, 65f / 255f, 92f / 255f));
                    HitFixText.GetComponent<HitfixItem>().OnLoad("", HitFixEnd);
                }
                else
                {
                    HitFixText.GetComponent<HitfixItem>().SetTxt("厉害", new Color(199f / 255f, 255f / 255f, 0f));
                    HitFixText.GetComponent<HitfixItem>().OnLoad("", HitFixEnd);
                }
                // Marking the note hit keeps a later event in this batch from taking it again.
                Run_Box[fixindex].Is_Hited = true;
                // The bonus falls linearly from 10 at distance 0 to 0 at the window edge; e.g.
                // window 100 and distance 30 add 7, so with the 1 above the hit earns 8.
                Score += 10 * (1 - fix / GrobalVariable.Testing_Buffer);
            }
        }
        GrobalVariable.HitEventList.RemoveRange(0, count);
    }
    void HitFixEnd(string param = "")
    {
        HitFixText.GetComponent<HitfixItem>().OnLeap();
    }
    /// <summary>
    /// Chooses objects by hand and hit type: High and Middle use that side's tone drum and light,
    /// Low uses the middle light with that side's bass drum. A value not listed triggers nothing.
    /// </summary>
    void PlayHitTx(HitType ht, bool left)
    {
        if (left)
        {
            switch (ht)
            {
                case HitType.High:
                    Light_Left.GetComponent<Tx>().OnLoad();
                    Left_Tone_Drum.GetComponent<HitTX>().OnLoad();
                    Light_Hit_Left_Obj.GetComponent<Tx>().OnLoad();
                    break;
                case HitType.Middle:
                    Light_Left.GetComponent<Tx>().OnLoad();
                    Left_Tone_Drum.GetComponent<HitTX>().OnLoad();
                    Light_Hit_Left_Obj.GetComponent<Tx>().OnLoad();
                    break;
                case HitType.Low:
                    Light_Middle.GetComponent<Tx>().OnLoad();
                    Left_Bass_Drum.GetComponent<HitTX>().OnLoad();
                    Light_Hit_Middle_Obj.GetComponent<Tx>().OnLoad();
                    break;

            }
        }
        else
        {
            switch (ht)
            {
                case HitType.High:
                    Light_Right.GetComponent<Tx>().OnLoad();
                    Right_Tone_Drum.GetComponent<HitTX>().OnLoad();
                    Light_Hit_Right_Obj.GetComponent<Tx>().OnLoad();
                    break;
                case HitType.Middle:
                    Light_Right.GetComponent<Tx>().OnLoad();
                    Right_Tone_Drum.GetComponent<HitTX>().OnLoad();
                    Light_Hit_Right_Obj.GetComponent<Tx>().OnLoad();
                    break;
                case HitType.Low:
                    Light_Middle.GetComponent<Tx>().OnLoad();
                    Right_Bass_Drum.GetComponent<HitTX>().OnLoad();
                    Light_Hit_Middle_Obj.GetComponent<Tx>().OnLoad();
                    break;

            }
        }
    }

    /// <summary>
    /// The combo resets and ComboText switches to counting consecutive misses until the next hit.
    /// </summary>
    public void GetMissNote(string param)
    {
        Miss_Note_Count++;
        Miss_Count++;
        Combo_Count = 0;
        ComboText.text = Miss_Count.ToString();
        HitFixText.GetComponent<HitfixItem>().SetTxt("漏击", new Color(189f / 255, 189f / 255, 189f / 255));
        HitFixText.GetComponent<HitfixItem>().OnLoad("", HitFixEnd);
    }
    /// <summary>
    /// Called from Game3_UI.Refresh. It stops play and empties the hit queue before loading, and
    /// clears the lock so this round can post its result.
    /// </summary>
    public void Init(SongStruct _song)
    {
        GrobalVariable.HitEventList.Clear();
        resourceloadingok = false;
        GrobalVariable.Play_Time = 0f;
        IsPlaying = false;
        CurrentSong = _song;
        // As in GameUI, a factor of 0 would start every note at the same place: 0.5 instead.
        if (CurrentSong.factor == 0)
        {
            CurrentSong.factor = 0.5f;
        }
        GameObjectManager.Instance.InitLimitPosition(LimitPos);
        // Runs as a coroutine so steps can wait: one frame here, the audio download later and two
        // seconds before play.
        StartCoroutine(Init_eviroment());
        _CoroutineLock = false;
        this.transform.Find("Canvas_txt/Name").GetComponent<Text>().text = _song.name;
        this.gameObject.transform.Find("Canvas0/PlayBtn").GetComponent<Image>().sprite = PlayStateImage[0];
    }
    IEnumerator Init_eviroment()
    {
        // Slots are only set to null here; Load_File fills them again.
        for (int i = 0; i < Run_Box.Length; i++)
        {
            Run_Box[i] = null;
        }
        Left_Tone_Drum.GetComponent<HitTX>().OnLoad();
        Left_Bass_Drum.GetComponent<HitTX>().OnLoad();
        Right_Tone_Drum.GetComponent<HitTX>().OnLoad();
        Miss_Note_Count = 0;
        Hit_Note_Count = 0;
        Total_Note_Count = 0;
        Combo_Count = 0;
        Miss_Count = 0;
        Score = 0;
        ResourceManager.Instance.InitPool("Friuts_Slap", 10, PoolInflationType.DOUBLE);
        ResourceManager.Instance.InitPool("Friuts_Tone", 10, PoolInflationType.DOUBLE);
        ResourceManager.Instance.InitPool("Friuts_Bass", 10, PoolInflationType.DOUBLE);
        //清除缓存 click2 faile success1
        UnityEngine.Object[] objAry = Resources.FindObjectsOfTypeAll<AudioClip>();
        foreach (UnityEngine.Object obj in objAry)
        {
            // Unloads every AudioClip in memory except these four, one being the menu music the
            // back button replays.
            if (!obj.name.Equals("click2") && !obj.name.Equals("faile") && !obj.name.Equals("success1") && !obj.name.Equals("QuatetiaDrums"))
            {
                Destroy(obj);
            }
        }
        HitFixText.GetComponent<HitfixItem>().OnLeap();
        GrobalVariable.Play_Time = 0f;
        yield return null;
        LoadResources();
    }
    public void LoadResources()
    {
        LoadMp3File();
    }
    void LoadMp3File()
    {
        string examplemp3file = GrobalVariable.FileFolderPath + "/" + CurrentSong.Examplemp3filename;
        // When the file does not exist, nothing further starts, so no notes load and play does not
        // begin.
        if (File.Exists(examplemp3file))
        {
            StartCoroutine(LoadAudio_E(examplemp3file));
        }
    }
    IEnumerator LoadAudio_E(string path)
    {
        // WWW needs a file URL for a local path.
        path = "file:///" + path;
        using (WWW www = new WWW(path))
        {
            yield return www;
            ExampleAudioSource.clip = www.GetAudioClip();
            ExampleAudioSource.volume = 1f;
            // Length is cut to whole seconds before scaling: 125.7 s gives 125000 ms, so the round
            // ends up to a second before the clip does.
            Song_Time = (int)ExampleAudioSource.clip.length * 1000;
            www.Dispose();
            Load_File();
        }
    }
    void Load_File()
    {
        string tmpPath = Application.persistentDataPath + "/Model.mid";
        // The MIDI file is stored encrypted; it is decrypted to a temporary file, parsed and
        // deleted, so the plain copy exists only during LoadMidi.
        DesFile.DecryptFileByUnicode(GrobalVariable.FileFolderPath + "/" + CurrentSong.midfilename, tmpPath, DesFile.password);
        assy.LoadMidi(tmpPath, 1f);
        File.Delete(tmpPath);
        // Only the first tempo entry is used, for the label in Delay_e.
        Song_Tempo = assy.Tempolist[0].Tempo;

        // Notes go to GameObjectManager before the slots are first filled at time 0.
        InitNoteList();

        for (int j = 0; j < Run_Box.Length; j++)
        {
            if (Run_Box[j] == null || !Run_Box[j].IsAlive)
            {
                Run_Box[j] = GameObjectManager.Instance.GetNextObject_y3(0f, false);
            }
        }
        StartCoroutine(Delay_e());
    }
    IEnumerator Delay_e()
    {
        // Shows 60000000 / Song_Tempo, e.g. 500000 gives Tempo:120, as for a MIDI tempo in
        // microseconds per quarter note.
        txt_tempo.text = string.Format("Tempo:{0}", (int)(60000000.0f / Song_Tempo));
        txt_TotleNotesNum.text = string.Format("{0}", Total_Note_Count);
        txt_time.text = string.Empty;
        txt_time.text = "0:0 / " + ((int)(Song_Time * 0.001f / 60)) + ":" + ((int)(Song_Time * 0.001f % 60) / 10) + ((int)(Song_Time * 0.001f % 60) % 10);
        txt_score.text = "0";
        image_time.fillAmount = 0f;
        // Two seconds with the loading page still shown, then play starts with the same state the
        // play button sets.
        yield return new WaitForSeconds(2f);
        TinyTeam.UI.TTUIPage.ClosePage<Waitting_UI>();
        IsPlaying = true;
        resourceloadingok = true;
        GrobalVariable.Is_Gameing = true;
        ExampleAudioSource.Play();
        this.gameObject.transform.Find("Canvas0/PlayBtn").GetComponent<Image>().sprite = PlayStateImage[1];
    }
    void InitNoteList()
    {
        GameObject play_parent = transform.Find("Friuts").gameObject;
        List<Note> _NoteList = new List<Note>();
        // Normal and legato notes are merged and sorted by start time; Total_Note_Count counts
        // them all and is the score divisor.
        assy.Out_Normal_Hands.ForEach(i => _NoteList.Add(i));
        foreach (List<Note> _list in assy.Out_Legato_Hands)
        {
            _list.ForEach(i => _NoteList.Add(i));
        }
        _NoteList.Sort((a, b) => { return a.Starttime.CompareTo(b.Starttime); });
        Total_Note_Count = _NoteList.Count;
        GameObjectManager.Instance.Init_y(play_parent, _NoteList, CurrentSong.factor);

    }
    void InitBarList()
    {
        GameObject play_parent = transform.Find("Friuts").gameObject;
        GameObjectManager.Instance.Init_Bar(play_parent, assy.Bars_List, CurrentSong.factor);
    }

    public void PostRecord(string jsonstr)
    {
        WWWForm _wform = new WWWForm();
        // The JSON travels as the value of a single form field.
        _wform.AddField("", jsonstr);
        StartCoroutine(SendPost(InterfaceUrl.AddSongStudyRecord, _wform));
    }
    IEnumerator SendPost(string _url, WWWForm _wform)
    {
        using WWW postData = new WWW(_url, _wform);
        yield return postData;
        // On a transport error or a code other than 200 the page goes back without showing results.
        if (postData.error != null)
        {
            GrobalVariable.PreTTUIPage(1);
            yield break;
        }
        LitJson.JsonData jd_result = LitJson.JsonMapper.ToObject(postData.text);
        // A 200 reply marked Success with content holds the ranking, to which the player's own
        // entry is added; content null yields a list with only the player; anything else goes
        // back.
        if (jd_result["code"].ToString().Equals("200"))
        {
            if (jd_result["message"].ToString().Equals("Success") && !jd_result["content"].ToString().Equals("null"))
            {
                string json = jd_result["content"].ToJson();
                List<Rank> Ranklist = LitJson.JsonMapper.ToObject<List<Rank>>(json);
                Rank r = new Rank();
                r.Name = GrobalVariable.masteruser.UserName;
                // Score here is already the percentage set in UpdateInfo.
                r.Score = (int)Score;
                r.Songid = CurrentSong.id;
                Ranklist.Add(r);
                TinyTeam.UI.TTUIPage.ShowPage<GameEnd_UI>(Ranklist);
            }
            else if (jd_result["content"].ToString().Equals("null"))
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

    //pk开始记录
    public void PostChallenged(string jsonstr)
    {
        WWWForm _wform = new WWWForm();
        _wform.AddField("", jsonstr);
        StartCoroutine(SendChallenged(InterfaceUrl.AddChallenged, _wform));
    }
    IEnumerator SendChallenged(string _url, WWWForm _wform)
    {
        using WWW postData = new WWW(_url, _wform);
        yield return postData;
        if (postData.error != null)
        {
            GrobalVariable.PreTTUIPage(1);
            yield break;
        }
        LitJson.JsonData jd_result = LitJson.JsonMapper.ToObject(postData.text);
        if (jd_result["code"].ToString().Equals("200"))
        {
            // Only a 200 reply opens the PK end page; any other code leaves the game page showing.
            TinyTeam.UI.TTUIPage.ShowPage<GameEndPK_UI>(CurrentSong.pk);
        }
    }

    //pk挑战记录
    public void PostUpdateChallenged(string jsonstr)
    {
        WWWForm _wform = new WWWForm();
        _wform.AddField("", jsonstr);
        StartCoroutine(SendUpdateChallenged(InterfaceUrl.UpdateChallenged, _wform));
    }
    IEnumerator SendUpdateChallenged(string _url, WWWForm _wform)
    {
        using WWW postData = new WWW(_url, _wform);
        yield return postData;
        if (postData.error != null)
        {
            GrobalVariable.PreTTUIPage(1);
            yield break;
        }
        LitJson.JsonData jd_result = LitJson.JsonMapper.ToObject(postData.text);
        if (jd_result["code"].ToString().Equals("200"))
        {
            TinyTeam.UI.TTUIPage.ShowPage<GameEndPK_UI>(CurrentSong.pk);
        }
    }
}
