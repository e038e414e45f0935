/*
 * Drives the drum-lesson game through its UI pages and checks scoring, controls and the MIDI
 * analyser. Play logs in, downloads a song through DownLoad_UI, can overwrite its chart with a
 * generated one, picks a mode and waits for the loading page to close. The tests then step frames,
 * strike at times from Due and read score texts and page state. Records asks the server how many
 * study records Carol has, so a test can check that finishing a song posts exactly one record.
 * Export builds the MIDI charts used by the chart and analyser tests.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using AnasysSheet;
using LitJson;
using NAudio.Midi;
using TinyTeam.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

/// <summary>Issue "Play a song with the drum": drum and fruit mode, scoring, controls, the analyser.</summary>
public class GameTests
{
    // The stand-in's chart: 16 notes, 500 ms apart from 500 ms; 10 s of example audio.
    static float Due(int note) => 500 + 500 * note + GrobalVariable.Buffer_Time;

    /// <summary>
    /// True while any open page is of type T; the tests check page state only through this.
    /// </summary>
    static bool Shown<T>() where T : TTUIPage => TTUIPage.ActivePages.OfType<T>().Any();

    static string Text(string path) => GameObject.Find(path).GetComponent<Text>().text;

    /// <summary>Frames in real time as well (the download runs on its own thread).</summary>
    static bool Until(Func<bool> cond, int ms = 10000)
    {
        // Steps frames and also sleeps, because the download thread progresses only in real time.
        // It gives up after ms milliseconds and returns the condition as it stands then.
        var clock = Stopwatch.StartNew();
        while (!cond() && clock.ElapsedMilliseconds < ms)
        {
            Frames.Step(0.02f);
            Thread.Sleep(5);
        }
        return cond();
    }

    static void MainPage()
    {
        // Getting to the main page takes a start, the agreement tap, the login and then the
        // start-movie tap with a one-second wait.
        App.Start();
        App.Run("tap Agreement_UI/AccessBtn");
        App.LogIn("carol", "carol789");
        App.Run("tap StartMovie_UI/TG_Btn", "wait 1");
    }

    /// <summary>
    /// Logged in as Carol, the song's files fetched through DownLoad_UI, the mode chosen on
    /// TypeSelect_UI (as CategoryUI opens it), the loading page gone and the song playing. A chart
    /// file given takes the place of the downloaded one.
    /// </summary>
    static void Play(string songId, string modeBtn, string chart = null)
    {
        MainPage();
        string api = Environment.GetEnvironmentVariable("DRUMLEARN_API");
        // Both the chart and the example audio URLs come from the DRUMLEARN_API base, and the song
        // id names both files.
        SongStruct song = new SongStruct
        {
            id = songId, name = songId, midpath = api + "/files/songs/" + songId + ".mid", midfilename = songId + ".mid",
            Examplemp3path = api + "/files/songs/" + songId + ".wav", Examplemp3filename = songId + ".wav"
        };
        TTUIPage.ShowPage<DownLoad_UI>(new Downloadinfo(song, true));
        // Waits in real time because the download runs off the frame loop. TypeSelect_UI opening
        // shows the files are in place.
        Assert.True(Until(Shown<TypeSelect_UI>));
        // The generated chart is written, encrypted with the chart key, over the downloaded chart.
        // It must come after the download, or the download would overwrite it, and before the mode
        // tap, which is when the chart gets read.
        if (chart != null)
            DesFile.EncryptFileByUnicode(chart, GrobalVariable.FileFolderPath + "/" + song.midfilename, Environment.GetEnvironmentVariable("DRUMLEARN_CHART_KEY"));
        App.Run("tap TypeSelect_UI/" + modeBtn);
        // The loading page must appear at once on the tap and then close within the limit, which
        // is when play begins.
        Assert.True(Shown<Waitting_UI>());
        Assert.True(Frames.RunUntil(() => !Shown<Waitting_UI>(), 5));
    }

    /// <summary>Runs the song clock to ms, then strikes the drum (judged on the next frame).</summary>
    static void DrumAt(float ms)
    {
        // Steps frames until the song clock reaches ms and fails if that takes longer than the
        // limit.
        Assert.True(Frames.RunUntil(() => GrobalVariable.Play_Time >= ms, 15));
        // The 0.04 wait gives the frames on which the strike is judged and the texts are updated.
        App.Run("drum", "wait 0.04");
    }

    /// <summary>How far the song clock moves over a second of frames at 30 a second.</summary>
    static float ClockOverASecondAt30Fps()
    {
        float clock = GrobalVariable.Play_Time;
        // Thirty frames of 1/30 s each: about 1000 ms of clock if the clock follows frame time.
        Frames.Run(30, 1 / 30f);
        return GrobalVariable.Play_Time - clock;
    }

    /// <summary>Carol's study records of the song, from the server.</summary>
    static int Records(string songName)
    {
        using var http = new HttpClient();
        // The body is a form-encoded value with no field name, holding the token message.
        string body = "=" + Uri.EscapeDataString(Messages.RequestMsg2("Token", GrobalVariable.masteruser.Token));
        var reply = http.PostAsync(InterfaceUrl.GetStadyRecordPath, new StringContent(body, System.Text.Encoding.UTF8, "application/x-www-form-urlencoded")).Result;
        JsonData content = JsonMapper.ToObject(reply.Content.ReadAsStringAsync().Result)["content"];
        // Counts the entries whose Name matches. A reply whose content is not an array counts as
        // zero.
        return content.IsArray ? Enumerable.Range(0, content.Count).Count(i => (string)content[i]["Name"] == songName) : 0;
    }

    [Fact]
    public void DrumModeScoresAHitOnTimeAndEndsWithTheRankingAndTheOwnEntry()
    {
        Play("s-basic-01", "DrumBtn");
        Assert.True(Shown<Game_UI>());
        // The chart has 16 notes and a tempo of 120.
        Assert.Equal("16", Text("Game_UI/TextUI/TotleNotesNum"));
        Assert.Equal("Tempo:120", Text("Game_UI/TextUI/TempoNum"));
        // Read before play so that the post at the end can be counted as a difference.
        int before = Records("Quarter Note Drill");

        DrumAt(Due(0));
        Assert.Equal("完美", Text("Game_UI/HitFixText/Text"));
        Assert.Equal("1", Text("Game_UI/TextUI/HitNotesNum"));
        Assert.Equal("1", Text("Game_UI/TextUI/Combo"));
        int score = int.Parse(Text("Game_UI/TextUI/Score"));
        // A single on-time hit scores between 63 and 68.
        Assert.InRange(score, 63, 68);
        Assert.InRange(ClockOverASecondAt30Fps(), 980, 1020);

        Assert.True(Frames.RunUntil(Shown<GameEnd_UI>, 12));
        // One hit out of 16 notes leaves 15 counted as missed by the end.
        Assert.Equal("15", Text("Game_UI/TextUI/MissNotesNum"));
        // The others' best scores (Dave and Alice have played it) with Carol's own in its place.
        string[] ranking = Text("GameEnd_UI/RankText").Split('\n');
        Assert.Equal(3, ranking.Length);
        Assert.Contains(ranking, l => l.Contains(". Dave "));
        Assert.Contains(ranking, l => l.Contains(". Alice "));
        // Each ranking line ends with a space and its score. The scores must be in descending
        // order.
        int[] scores = ranking.Select(l => int.Parse(l.Split(' ').Last())).ToArray();
        Assert.Equal(scores.OrderByDescending(x => x), scores);
        string mine = Text("GameEnd_UI/MyScore");
        Assert.EndsWith("Carol " + score, mine);
        Assert.Contains(mine, ranking);
        // One post only, even after waiting.
        App.Run("wait 3");
        Assert.Equal(before + 1, Records("Quarter Note Drill"));

        App.Run("tap GameEnd_UI/OkBtn");
        Assert.False(Shown<Game_UI>());
        Assert.True(Shown<Main_UI>());
    }

    [Fact]
    public void FruitModeScoresPadAndDrumHitsAndPostsItsResult()
    {
        Play("s-basic-02", "FruitBtn");
        Assert.True(Shown<Game3_UI>());
        // A factor of 0 (shop and homework songs) spreads the notes as in drum mode.
        Transform notes = GameObject.Find("Game3_UI/Friuts").transform;
        // Notes 500 ms apart sit 250 units apart, half a unit per millisecond.
        Assert.Equal(250f, notes.GetChild(15).localPosition.y - notes.GetChild(14).localPosition.y, 2);
        int before = Records("Eighth Note Drill");

        Assert.True(Frames.RunUntil(() => GrobalVariable.Play_Time >= Due(0), 5));
        // The first note is taken with the middle on-screen pad and the second with the drum, so
        // both inputs add to the same hit and combo counts.
        App.Run("tap Game3_UI/Canvas0/PlayBtnMiddle", "wait 0.04");
        DrumAt(Due(1));
        Assert.Equal("完美", Text("Game3_UI/HitFixText/Text"));
        Assert.Equal("2", Text("Game3_UI/Canvas_txt/HitNotesNum"));
        Assert.Equal("2", Text("Game3_UI/Canvas_txt/Combo"));
        Assert.InRange(ClockOverASecondAt30Fps(), 980, 1020);

        Assert.True(Frames.RunUntil(Shown<GameEnd_UI>, 12));
        // Two hits out of 16 leaves 14 missed.
        Assert.Equal("14", Text("Game3_UI/Canvas_txt/MissNotesNum"));
        Assert.Equal(before + 1, Records("Eighth Note Drill"));
    }

    [Fact]
    public void PlayBtnPausesTheClockNotesAndAudioAndResumesThem()
    {
        Play("s-basic-03", "DrumBtn");
        // The pause comes one second into the song.
        Frames.RunSeconds(1);
        App.Run("tap Game_UI/StaticPanel/Bannel/PlayBtn");
        float clock = GrobalVariable.Play_Time;
        Transform note = GameObject.Find("Game_UI/Friuts").transform.GetChild(14);
        float y = note.localPosition.y;
        App.Run("wait 1");
        // A second of frames while paused must leave the clock, the note's position and the audio
        // unchanged.
        Assert.Equal(clock, GrobalVariable.Play_Time);
        Assert.Equal(y, note.localPosition.y);
        Assert.False(GameUI.ExampleAudioSource.isPlaying);

        App.Run("tap Game_UI/StaticPanel/Bannel/PlayBtn");
        // A second tap on the same button resumes the song, and a hit at the first note's time
        // still scores as perfect.
        Assert.True(GameUI.ExampleAudioSource.isPlaying);
        DrumAt(Due(0));
        Assert.Equal("完美", Text("Game_UI/HitFixText/Text"));
    }

    [Fact]
    public void BackBtnLeavesTheSongWithoutPosting()
    {
        Play("s-basic-04", "DrumBtn");
        int before = Records("Sixteenth Note Drill");
        DrumAt(Due(0));
        App.Run("tap Game_UI/StaticPanel/Bannel/BackBtn");
        Assert.False(Shown<Game_UI>());
        Assert.True(Shown<Main_UI>());
        Assert.False(GameUI.ExampleAudioSource.isPlaying);
        // Twelve seconds is longer than the 10 s of audio, so an end page or a post would have
        // shown up by then.
        App.Run("wait 12");
        Assert.False(Shown<GameEnd_UI>());
        Assert.Equal(before, Records("Sixteenth Note Drill"));
    }

    [Fact]
    public void OnScreenPadsHit()
    {
        Play("s-basic-05", "DrumBtn");
        // Pads 1 to 3 each strike one of the first three notes in turn.
        for (int pad = 1; pad <= 3; pad++)
        {
            Assert.True(Frames.RunUntil(() => GrobalVariable.Play_Time >= Due(pad - 1), 5));
            App.Run("tap Game_UI/StaticPanel/PlayBtn" + pad, "wait 0.04");
        }
        Assert.Equal("3", Text("Game_UI/TextUI/HitNotesNum"));
        Assert.Equal("3", Text("Game_UI/TextUI/Combo"));
    }

    [Fact]
    public void ALateHitScoresNothingAndItsNoteCountsAsMissed()
    {
        Play("s-basic-06", "DrumBtn");
        // 120 ms late falls outside the window, so the strike takes nothing from the note.
        DrumAt(Due(0) + 120);
        Assert.Equal("0", Text("Game_UI/TextUI/HitNotesNum"));
        Assert.Equal("0", Text("Game_UI/TextUI/Score"));
        // The note is counted as missed only once it passes, a little after the strike.
        App.Run("wait 0.2");
        Assert.Equal("1", Text("Game_UI/TextUI/MissNotesNum"));
        Assert.Equal("漏击", Text("Game_UI/HitFixText/Text"));
    }

    [Fact]
    public void AnEarlyHitInTheWindowScoresLessThanOneOnTime()
    {
        Play("s-basic-07", "DrumBtn");
        DrumAt(Due(0));
        int onTime = int.Parse(Text("Game_UI/TextUI/Score"));
        // 120 ms early is 60 units above the line: half the window, "很赞", 1 + 5 points.
        DrumAt(Due(1) - 120);
        Assert.Equal("很赞", Text("Game_UI/HitFixText/Text"));
        Assert.Equal("2", Text("Game_UI/TextUI/HitNotesNum"));
        int both = int.Parse(Text("Game_UI/TextUI/Score"));
        // The early hit's 1 + 5 points lift the total by 37 or 38, less than the on-time hit adds.
        Assert.InRange(both - onTime, 37, 38);
    }

    [Fact]
    public void AMissedNoteResetsTheComboAndShowsTheMissStreak()
    {
        Play("s-basic-08", "DrumBtn");
        DrumAt(Due(0));
        DrumAt(Due(1));
        Assert.Equal("2", Text("Game_UI/TextUI/Combo"));
        // Hits on notes 0 and 1, then note 2 is left to pass. Once it counts as missed, Combo
        // shows the miss streak of 1 and not the hit count.
        Assert.True(Frames.RunUntil(() => Text("Game_UI/TextUI/MissNotesNum") == "1", 2));
        Assert.Equal("1", Text("Game_UI/TextUI/Combo"));
        Assert.Equal("漏击", Text("Game_UI/HitFixText/Text"));
        DrumAt(Due(3));
        // A hit on note 3 after the miss starts the combo again at 1.
        Assert.Equal("1", Text("Game_UI/TextUI/Combo"));
        Assert.Equal("3", Text("Game_UI/TextUI/HitNotesNum"));
    }

    /// <summary>Adds the strokes (tick, pitch) as track 1, ends it at the tick given and writes the file.</summary>
    static string Export(MidiEventCollection midi, IEnumerable<(int tick, int pitch)> strokes, long end)
    {
        foreach (var (tick, pitch) in strokes)
        {
            // Each stroke is on channel 10 at velocity 100 and lasts 60 ticks. The off event is
            // added with it so that every note is closed.
            var on = new NoteOnEvent(tick, 10, pitch, 100, 60);
            midi.AddEvent(on, 1);
            midi.AddEvent(on.OffEvent, 1);
        }
        // The track ends at the tick given, so that the chart's length can be set apart from its
        // last stroke.
        midi.AddEvent(new MetaEvent(MetaEventType.EndTrack, 0, end), 1);
        midi.PrepareForExport();
        // Each call writes to a new temporary directory, so charts from different tests don't
        // overwrite each other.
        string file = Path.Combine(Directory.CreateTempSubdirectory("chart").FullName, "chart.mid");
        MidiFile.Export(file, midi);
        return file;
    }

    [Theory]
    [InlineData("DrumBtn", "Game_UI/TextUI/TotleNotesNum")]
    [InlineData("FruitBtn", "Game3_UI/Canvas_txt/TotleNotesNum")]
    public void AChartWithNotesStruckTogetherLoads(string modeBtn, string total)
    {
        // Two strokes struck together on each beat from 500 ms to 5000 ms; beats 1, 2, 4, 5 and 9
        // are runs of two such pairs a sixteenth apart: 30 notes.
        var midi = new MidiEventCollection(1, 480);
        // 500000 µs a quarter is 120 bpm, so 480 ticks is 500 ms. The end tick of 5760 is 12
        // beats, which is 6000 ms.
        midi.AddEvent(new TempoEvent(500000, 0), 0);
        midi.AddEvent(new MetaEvent(MetaEventType.EndTrack, 0, 5760), 0);
        // Ten beats with two pitches each make 20 notes. The five beats that get a second pair a
        // sixteenth later (120 ticks) add 10, making 30.
        var strokes = from beat in Enumerable.Range(1, 10)
                      from tick in new[] { 1, 2, 4, 5, 9 }.Contains(beat) ? new[] { 480 * beat, 480 * beat + 120 } : new[] { 480 * beat }
                      from pitch in new[] { 43, 47 }
                      select (tick, pitch);
        string file = Export(midi, strokes, 5760);

        Play("s-basic-09", modeBtn, file);
        Assert.Equal("30", Text(total));
    }

    [Fact]
    public void TheAnalyserReadsTempoMapNotesByHandAndBars()
    {
        // 480 ticks a quarter; 120 bpm, then 60 bpm from tick 1920 (2000 ms); 4/4.
        var midi = new MidiEventCollection(1, 480);
        midi.AddEvent(new TempoEvent(500000, 0), 0);
        midi.AddEvent(new TimeSignatureEvent(0, 4, 2, 24, 8), 0);
        // From tick 1920 a quarter lasts 1000 ms, so tick 2400 is 2000 + 480 ticks at 60 bpm,
        // which is 3000 ms.
        midi.AddEvent(new TempoEvent(1000000, 1920), 0);
        midi.AddEvent(new MetaEvent(MetaEventType.EndTrack, 0, 3840), 0);
        // A lone stroke at 0; a run of two a sixteenth apart at 1000 ms; two struck together at 3000 ms.
        string file = Export(midi, new[] { (0, 43), (960, 45), (1080, 47), (2400, 43), (2400, 47) }, 3840);

        var sheet = new Anasyssheet();
        // The 2 given here shows up in the expected start times below as the absolute time
        // doubled.
        sheet.LoadMidi(file, 2f);

        Assert.Equal(new[] { 500000, 1000000 }, sheet.Tempolist.Select(t => t.Tempo));
        // A lone stroke and a pair struck together come out as plain notes, each with the hand
        // value given.
        Assert.Equal(new[] { "43@0 LR2", "43@3000 LR2", "47@3000 LR1" },
            sheet.Out_Normal_Hands.Select(n => n.Noteid + "@" + n.Absolutetime + " LR" + n.LR));
        // Ticks 960 and 1080 at 120 bpm are 1000 ms and 1125 ms. They are 120 ticks apart, so they
        // form one run.
        Assert.Equal("45@1000 LR2,47@1125 LR1",
            string.Join(",", sheet.Out_Legato_Hands.Single().Select(n => n.Noteid + "@" + n.Absolutetime + " LR" + n.LR)));
        // The run's second note starts at 1125 × 2 = 2250.
        Assert.Equal(2250f, sheet.Out_Legato_Hands[0][1].Starttime);
        // In 4/4 the second bar begins at tick 1920, which is 2000 ms, and its StartTime is
        // doubled to 4000.
        Assert.Equal(new[] { 0f, 2000f }, sheet.Bars_List.Select(b => b.Absolutetime));
        Assert.Equal(4000f, sheet.Bars_List[1].StartTime);
    }
}
