/*
 * Covers the pages behind the main page's profile, homework, record and study buttons, logged in
 * as seeded users: alice, bob, carol, or the phone user 13800000004. Helpers find components by
 * scene path and read TTUIPage.ActivePages to see which pages are open. Some tests post to the
 * server directly, as the game page would. Others wait in real time for downloads that run apart
 * from the frame loop, because only frames are simulated. Downloaded files are checked under
 * GrobalVariable.FileFolderPath.
 */
using System.IO;
using System.Linq;
using TinyTeam.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using UnityStandIn;
using Xunit;

/// <summary>Issue "Profile, homework, practice records and lessons", from Main_UI.</summary>
public class ProfileTests
{
    /// <summary>
    /// Takes the same route to the main page as the other test classes, but with the account as a
    /// parameter. The homework list is cleared before App.Start so the pages built during the start
    /// see it empty.
    /// </summary>
    static void MainPage(string account, string password)
    {
        // A fresh app holds no homework of an earlier user (the list is app-wide).
        GrobalVariable.ObjHomeWorkSongs.Clear();
        App.Start();
        App.Run("tap Agreement_UI/AccessBtn");
        App.LogIn(account, password);
        App.Run("tap StartMovie_UI/TG_Btn", "wait 1");
    }

    /// <summary>
    /// A path that matches no object makes GameObject.Find return null. GetComponent then throws,
    /// which fails the test at once.
    /// </summary>
    static T Get<T>(string path) where T : Component => GameObject.Find(path).GetComponent<T>();

    /// <summary>
    /// True when any open page is of type T, including any subtype of T, since OfType matches those
    /// too.
    /// </summary>
    static bool Active<T>() where T : TTUIPage => TTUIPage.ActivePages.OfType<T>().Any();

    /// <summary>The sprite that the result image of EditInfo_UI shows (0 saved, 1 failed, 2 exists).</summary>
    static bool ResultShows(int index)
    {
        Image result = Get<Image>("EditInfo_UI/Result");
        // The image counts only while it is active and shows that exact sprite from its
        // ChangeImage list. A hidden image left on an old sprite does not pass.
        return result.gameObject.activeSelf && result.sprite == result.GetComponent<ChangeImage>().Imagelist[index];
    }

    /// <summary>
    /// A row path is this prefix plus the row index; for example, HomeWork + "1/Score" is the
    /// second row's score text.
    /// </summary>
    const string HomeWork = "MyHomeWork_UI/MyHomeWork/HomeWorkListScrollRect/Content/HomeWorkButton ";

    [Fact]
    public void AFreeNicknameIsSavedAndShown()
    {
        MainPage("13800000004", "123456");
        // The result image must show sprite 0, the saved image per ResultShows, and the local user
        // takes the new name at once.
        App.Run("tap Main_UI/EditInfoBtn", "type EditInfo_UI/InputField Davey", "tap EditInfo_UI/AccessBtn", "wait 0.5");
        Assert.True(ResultShows(0));
        Assert.Equal("Davey", GrobalVariable.masteruser.UserName);

        App.Run("tap EditInfo_UI/CloseBtn", "tap Main_UI/StudyBtn", "wait 0.5");
        Assert.Contains("StudyFol_UI/MyMessage/UserName: Davey", App.Show());
        // The name is the server's now: it is the user's name at the next login.
        MainPage("13800000004", "123456");
        Assert.Equal("Davey", GrobalVariable.masteruser.UserName);
        // A second rename of the same user is accepted too, so a name can be changed more than
        // once.
        App.Run("tap Main_UI/EditInfoBtn", "type EditInfo_UI/InputField Dave", "tap EditInfo_UI/AccessBtn", "wait 0.5");
        Assert.True(ResultShows(0));
    }

    [Fact]
    public void ATakenNicknameShowsTheExistsImageAndKeepsTheName()
    {
        MainPage("13800000004", "123456");
        string before = GrobalVariable.masteruser.UserName;
        // alice is another user's name. The result shows sprite 2 and the local name stays as it
        // was.
        App.Run("tap Main_UI/EditInfoBtn", "type EditInfo_UI/InputField alice", "tap EditInfo_UI/AccessBtn", "wait 0.5");
        Assert.True(ResultShows(2));
        Assert.Equal(before, GrobalVariable.masteruser.UserName);
    }

    [Fact]
    public void MyCodeAndCountShowAndAValidCodeIsSetAndLocksTheField()
    {
        MainPage("13800000004", "123456");
        App.Run("tap Main_UI/EditInfoBtn", "wait 0.5");
        // The invitation line shows this user's own code and an invited count of zero.
        Assert.Contains("EditInfo_UI/Invitation: 我的邀请码：DAVE04 您已邀请0人", App.Show());

        // CAROL3 is set as the inviter's code. The field then shows the inviter's name, and both
        // the field and its button are disabled, so the code cannot be changed from the page.
        App.Run("type EditInfo_UI/YaoQingCode CAROL3", "tap EditInfo_UI/AccessBtn_YQ", "wait 0.5");
        Assert.Contains("EditInfo_UI/Tip: 设置成功！", App.Show());
        Assert.Contains("EditInfo_UI/YaoQingCode [input]: Carol", App.Show());
        Assert.False(Get<InputField>("EditInfo_UI/YaoQingCode").enabled);
        Assert.False(Get<Button>("EditInfo_UI/AccessBtn_YQ").enabled);

        // Opened again, the page finds the inviter on the server and stays locked.
        App.Run("tap EditInfo_UI/CloseBtn", "tap Main_UI/EditInfoBtn", "wait 0.5");
        Assert.Contains("EditInfo_UI/YaoQingCode [input]: Carol", App.Show());
        Assert.False(Get<InputField>("EditInfo_UI/YaoQingCode").enabled);
    }

    [Fact]
    public void AnEmptyOrUnknownInvitationCodeIsRefused()
    {
        MainPage("carol", "carol789");
        // Taps the set button with the field still empty.
        App.Run("tap Main_UI/EditInfoBtn", "wait 0.5", "tap EditInfo_UI/AccessBtn_YQ", "wait 0.5");
        Assert.Contains("EditInfo_UI/Tip: 邀请码不能为空！", App.Show());

        App.Run("type EditInfo_UI/YaoQingCode NOSUCH", "tap EditInfo_UI/AccessBtn_YQ", "wait 0.5");
        Assert.Contains("EditInfo_UI/Tip: 邀请码不存在！", App.Show());
        // An unknown code leaves the field enabled for another try.
        Assert.True(Get<InputField>("EditInfo_UI/YaoQingCode").enabled);
    }

    [Fact]
    public void TheHomeworkListShowsEachAndWhetherFinishedAndATapOpensTheDownloadOrTheGame()
    {
        MainPage("alice", "alice123");
        App.Run("tap Main_UI/HomeWorkBtn", "wait 1");
        string shown = App.Show();
        // Row 0 is finished with a score of 85. Row 1 is unfinished, and its score text is empty
        // rather than 0.
        Assert.Contains(HomeWork + "0/SongName: Quarter Note Drill", shown);
        Assert.Contains(HomeWork + "0/Finish: 已完成", shown);
        Assert.Contains(HomeWork + "0/Score: 85", shown);
        Assert.Contains(HomeWork + "1/SongName: Summer Radio", shown);
        Assert.Contains(HomeWork + "1/Finish: 未完成", shown);
        Assert.Equal(string.Empty, Get<Text>(HomeWork + "1/Score").text);

        // The song's files are not here yet: the download.
        App.Run("tap " + HomeWork + "0");
        Frames.RunSeconds(0.1f);
        // Single also fails if the tap opened the download page more than once. The page's data
        // carries the row's song.
        var download = TTUIPage.ActivePages.OfType<DownLoad_UI>().Single();
        Assert.Equal("s-basic-01", ((Downloadinfo)download.data).song.id);

        // Once the download page has fetched the chart and the example audio, the same tap opens
        // the play-mode choice.
        string files = GrobalVariable.FileFolderPath + "/s-basic-01";
        // The download runs on its own thread, in real time.
        Assert.True(Frames.RunUntil(() =>
        {
            // The sleep gives the download thread real time while each loop also runs frames, up
            // to RunUntil's limit of 10. Both the chart and the example audio must exist.
            System.Threading.Thread.Sleep(10);
            return File.Exists(files + ".mid") && File.Exists(files + ".wav");
        }, 10));
        App.Run("wait 1");
        // Both pages are closed, so the second tap starts from the homework list whatever page the
        // finished download left open.
        TTUIPage.ClosePage<DownLoad_UI>();
        TTUIPage.ClosePage<TypeSelect_UI>();

        App.Run("tap " + HomeWork + "0");
        Frames.RunSeconds(0.1f);
        // With the files present, the tap opens TypeSelect_UI holding the song itself, and no
        // download page.
        Assert.Equal("s-basic-01", ((SongStruct)TTUIPage.ActivePages.OfType<TypeSelect_UI>().Single().data).id);
        Assert.False(Active<DownLoad_UI>());
    }

    [Fact]
    public void AHomeworkIsFinishedOnceItHasANonZeroScore()
    {
        MainPage("bob", "bob456");
        // Bob plays his second homework song for 0 points, then for 70.
        Play("s-pop-02", 0);
        App.Run("tap Main_UI/HomeWorkBtn", "wait 1");
        string shown = App.Show();
        Assert.Contains(HomeWork + "1/SongName: Neon Heart", shown);
        Assert.Contains(HomeWork + "1/Finish: 未完成", shown);

        Play("s-pop-02", 70);
        // Closing and reopening the homework page fetches the list again, so the new score shows.
        App.Run("tap MyHomeWork_UI/ChoseBtn", "tap Main_UI/HomeWorkBtn", "wait 1");
        shown = App.Show();
        Assert.Contains(HomeWork + "1/Finish: 已完成", shown);
        Assert.Contains(HomeWork + "1/Score: 70", shown);
    }

    /// <summary>What the game page sends at a song's end.</summary>
    static void Play(string song, int score)
    {
        WWWForm form = new WWWForm();
        // The form has one field with an empty name whose value is the JSON record, built by
        // string concatenation with the score as a string.
        form.AddField(string.Empty, "{\"Token\":\"" + GrobalVariable.masteruser.Token + "\",\"F_SongID\":\"" + song
            + "\",\"F_Score\":\"" + score + "\",\"F_GameType\":\"0\"}");
        WWW post = new WWW(InterfaceUrl.AddSongStudyRecord, form);
        // WWW runs apart from the frame loop, so frames run until the post reports done, within
        // RunUntil's limit of 5.
        Assert.True(Frames.RunUntil(() => post.isDone, 5));
    }

    [Fact]
    public void ThePracticeRecordsShowTimeSongCategoryAndScore()
    {
        MainPage("13800000004", "123456");
        App.Run("tap Main_UI/RecordBtn", "wait 1");
        string shown = App.Show();
        // Dave's seeded record; records played since come before it (newest first).
        string cell = shown.Split('\n').First(l => l.EndsWith("/Time: 2024-08-05 20:00:00")).Trim().Split("/Time:")[0];
        Assert.Contains(cell + "/SongName: Quarter Note Drill", shown);
        Assert.Contains(cell + "/Category: 基本与节奏型", shown);
        Assert.Contains(cell + "/Scores: 95", shown);
    }

    [Fact]
    public void ALessonStepDownloadsItsFilesWithProgressAndItsVideoPlaysPausesAndCloses()
    {
        MainPage("alice", "alice123");
        App.Run("tap Main_UI/StudyBtn", "wait 1");
        string shown = App.Show();
        Assert.Contains("StudyFol_UI/Level1/Step1/Text: Hold the sticks", shown);
        Assert.Contains("StudyFol_UI/Level1/Step5/Text: First song", shown);
        Assert.Contains("StudyFol_UI/Level2/Step3/Text: Hip-hop beat", shown);

        Image bar = Get<Image>("StudyFol_UI/Level1/Step1/Bar");
        // The bar starts empty. While frames run until Movie_UI opens, any value strictly between
        // 0 and 1 is kept, which proves partial progress was shown. Once the video page is up, the
        // bar must be back at 0.
        Assert.Equal(0f, bar.fillAmount);
        App.Run("tap StudyFol_UI/Level1/Step1");
        float progress = 0;
        Assert.True(Frames.RunUntil(() =>
        {
            if (bar.fillAmount > 0 && bar.fillAmount < 1) progress = bar.fillAmount;
            return Active<Movie_UI>();
        }, 10));
        Assert.True(progress > 0);
        Assert.Equal(0f, bar.fillAmount);
        // The step downloads a song's chart and audio plus the step's own video.
        foreach (string file in new[] { "s-basic-01.mid", "s-basic-01.wav", "step-1-1.mp4" })
            Assert.True(File.Exists(GrobalVariable.FileFolderPath + "/" + file));

        VideoPlayer video = Get<VideoPlayer>("Movie_UI/MovieTexture");
        Assert.EndsWith("/step-1-1.mp4", video.url);
        // One second of frames starts playback and moves the slider.
        App.Run("wait 1");
        Assert.True(video.isPlaying);
        Assert.True(Get<Slider>("Movie_UI/Btn_Slider").value > 0);

        // Btn_Play toggles. The first tap pauses and switches its image to sprite 1 of its
        // ChangeImage list, and the second tap resumes.
        App.Run("tap Movie_UI/Btn_Play", "wait 0.1");
        Assert.False(video.isPlaying);
        Image play = Get<Image>("Movie_UI/Btn_Play");
        Assert.Same(play.GetComponent<ChangeImage>().Imagelist[1], play.sprite);
        App.Run("tap Movie_UI/Btn_Play", "wait 0.1");
        Assert.True(video.isPlaying);

        // Back closes only the video page, and the study page stays open.
        App.Run("tap Movie_UI/Btn_back");
        Assert.False(Active<Movie_UI>());
        Assert.True(Active<StudyFol_UI>());

        // The last step opens its own video as the others do.
        App.Run("tap StudyFol_UI/Level1/Step5");
        Assert.True(Frames.RunUntil(() => Active<Movie_UI>(), 10));
        Assert.EndsWith("/step-1-5.mp4", Get<VideoPlayer>("Movie_UI/MovieTexture").url);
    }
}
