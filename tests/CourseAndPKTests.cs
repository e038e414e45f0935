/*
 * Drives the course, favourite and PK screens end to end through the player's command runner
 * against the locally hosted server, then checks on-screen text and the server's stored state.
 * Each test starts a fresh app, and most reach the main page through MainPage before tapping paths
 * such as "Category_UI/Content/Box1/PlayBtn". The helpers share CategoryUI's static level cache,
 * which NoLevelsYet empties so that the course page loads its levels again. Downloads take real
 * time, so Downloaded mixes frame steps with real sleeps. Post and Challenge ask the server
 * directly with the logged-in user's token.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Net.Http;
using System.Reflection;
using LitJson;
using TinyTeam.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

/// <summary>Issue "Courses by level, favourites and PK challenges".</summary>
public class CourseAndPKTests
{
    /// <summary>
    /// Each call starts a new app in a fresh temporary data folder. It then passes the agreement,
    /// logs in and taps through the StartMovie page, letting frames run after each step.
    /// </summary>
    static void MainPage(string account, string password)
    {
        App.Start();
        App.Run("tap Agreement_UI/AccessBtn");
        App.LogIn(account, password);
        App.Run("tap StartMovie_UI/TG_Btn", "wait 1");
    }

    /// <summary>
    /// If the path matches no active object, or the object has no Text, this throws
    /// NullReferenceException, and the test fails at that call.
    /// </summary>
    static string Text(string path) => GameObject.Find(path).GetComponent<Text>().text;

    /// <summary>
    /// Only pages whose object is active count, so a page that was made once and later hidden reads
    /// as not shown.
    /// </summary>
    static bool Shown<T>() where T : TTUIPage
    {
        foreach (TTUIPage page in TTUIPage.ActivePages)
            if (page is T)
                return true;
        return false;
    }

    /// <summary>The course levels as a fresh start of the app has them: not loaded yet.</summary>
    static void NoLevelsYet()
    {
        CategoryUI.CategoryList.Clear();
        // Category_id is private, so reflection resets it to 0. Without this, the levels an
        // earlier test loaded in the same process would stay cached, and no loading progress would
        // appear.
        typeof(CategoryUI).GetField("Category_id", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
        CategoryUI.SelectCategoryid = string.Empty;
    }

    /// <summary>
    /// The course page as a fresh start of the app opens it (the levels load anew); returns the
    /// last progress text that the waiting page showed.
    /// </summary>
    static string OpenCourses()
    {
        NoLevelsYet();
        string progress = null;
        App.Run("tap Main_UI/CategoryBtn");
        // Each frame samples the waiting page's text while it starts with 曲目加载中. The loop ends
        // once the waiting page closes, and it fails after 10 s of game time, which is 500 frames
        // of 0.02 s.
        Assert.True(Frames.RunUntil(() =>
        {
            if (Shown<Waitting_UI>() && Text("Waitting_UI/Text").StartsWith("曲目加载中"))
                progress = Text("Waitting_UI/Text");
            return !Shown<Waitting_UI>();
        }, 10));
        App.Run("wait 0.5");
        return progress;
    }

    /// <summary>Runs frames until the mode choice opens: the download thread takes real time.</summary>
    static bool Downloaded()
    {
        // The limit is 20 s of wall time, because the download thread runs in real time and not
        // game time. The 5 ms sleep gives that thread time between frames.
        var clock = Stopwatch.StartNew();
        while (!Shown<TypeSelect_UI>() && clock.Elapsed.TotalSeconds < 20)
        {
            Frames.Step(0.02f);
            Thread.Sleep(5);
        }
        return Shown<TypeSelect_UI>();
    }

    /// <summary>Plays the open game (drum mode) to its end, hitting the drum every 12 frames.</summary>
    static void PlayToTheEnd()
    {
        App.Run("tap TypeSelect_UI/DrumBtn");
        Assert.True(Frames.RunUntil(() =>
        {
            // A hit goes out every 12th frame, once every 12 × 0.02 = 0.24 s of game time. The
            // loop fails if the PK end page has not opened within 30 s.
            if (Time.frameCount % 12 == 0)
                BluetoothLEHardwareInterface.SendHit();
            return Shown<GameEndPK_UI>();
        }, 30));
    }

    /// <summary>What the server answers the logged-in user at this endpoint.</summary>
    static string Post(string url)
    {
        using var http = new HttpClient();
        // The form body has a single field with an empty name: "=" followed by the escaped request
        // message built from the user's token.
        string body = "=" + System.Uri.EscapeDataString(Messages.RequestMsg2("Token", GrobalVariable.masteruser.Token));
        var reply = http.PostAsync(url, new StringContent(body, System.Text.Encoding.UTF8, "application/x-www-form-urlencoded")).Result;
        return reply.Content.ReadAsStringAsync().Result;
    }

    /// <summary>The first challenge the server lists for the logged-in user with this key's value.</summary>
    static JsonData Challenge(string key, string value)
    {
        // Returns the first match in the server's order, or null when no challenge has that value.
        JsonData list = JsonMapper.ToObject(Post(InterfaceUrl.GetChallengedList))["content"];
        for (int i = 0; i < list.Count; i++)
            if ((string)list[i][key] == value)
                return list[i];
        return null;
    }

    [Fact]
    public void CoursesLoadByLevelPageAndOpenTheDownloadThenTheModeChoice_PKShowsTheBetaNotice()
    {
        MainPage("alice", "alice123");
        string progress = OpenCourses();
        Assert.NotNull(progress);
        Assert.Equal(6, CategoryUI.CategoryList.Count);

        // The opened list spans two pages. Its second page holds one song, so Box2 there is
        // inactive.
        Assert.Equal("1/2", Text("Category_UI/Page"));
        Assert.Equal("Quarter Note Drill", Text("Category_UI/Content/Box1/Name"));
        App.Run("tap Category_UI/NextBtn", "wait 0.1");
        Assert.Equal("2/2", Text("Category_UI/Page"));
        Assert.Equal("Warm-up Groove", Text("Category_UI/Content/Box1/Name"));
        Assert.False(GameObject.Find("Category_UI/Content").transform.Find("Box2").gameObject.activeSelf);
        // Level 2 lists of its priced songs only the one Alice owns (Summer Radio).
        App.Run("tap Category_UI/Category/2", "wait 0.1");
        Assert.Equal("1/1", Text("Category_UI/Page"));
        Assert.Equal("Summer Radio", Text("Category_UI/Content/Box1/Name"));
        Assert.False(GameObject.Find("Category_UI/Content").transform.Find("Box2").gameObject.activeSelf);

        // On a course, the PK button only shows the notice text, and AccessBtn then dismisses it.
        App.Run("tap Category_UI/Content/Box1/PKBtn");
        Assert.Equal("该功能内测中...", Text("Notice_UI/Xiaoxi/Text"));
        App.Run("tap Notice_UI/AccessBtn");

        App.Run("tap Category_UI/Content/Box1/PlayBtn");
        Assert.True(Shown<DownLoad_UI>());
        Assert.True(Downloaded());
        // The second PlayBtn tap opens the mode choice without the download page, because the song
        // is already on disk.
        App.Run("tap TypeSelect_UI/CloseBtn", "tap Category_UI/Content/Box1/PlayBtn");
        Assert.True(Shown<TypeSelect_UI>());
        Assert.False(Shown<DownLoad_UI>());
    }

    [Fact]
    public void FavouriteButtonSavesTheSongForTheUser()
    {
        MainPage("bob", "bob456");
        OpenCourses();
        // Box2 of the list as it first opens holds s-basic-02. The check reads the server's store,
        // matching Bob's user id through his account.
        App.Run("tap Category_UI/Content/Box2/SCBtn", "wait 0.5");
        Assert.Equal("收藏成功！", Text("ShouCang_UI/Tip"));
        Assert.Contains(App.Store.Favourites, f => f.SongId == "s-basic-02" && f.UserId == App.Store.Users.Find(u => u.Account == "bob").Id);
    }

    [Fact]
    public void PKListsShowScoresShareBarTimeAndResult()
    {
        MainPage("alice", "alice123");
        App.Run("tap Main_UI/PKBtn", "wait 1");
        // pk-1: Alice challenged Bob (88), still open.
        Assert.Equal("Alice", Text("PKCategory_UI/Content/Box1/Redtxt"));
        Assert.Equal("Bob", Text("PKCategory_UI/Content/Box1/Bluetxt"));
        Assert.Equal("88", Text("PKCategory_UI/Content/Box1/Bar/Score/RedScore"));
        Assert.Equal("0", Text("PKCategory_UI/Content/Box1/Bar/Score/BlueScore"));
        // The red fill is the creator's score over both scores: 88 / (88 + 0) = 1.
        Assert.Equal(1f, GameObject.Find("PKCategory_UI/Content/Box1/Bar/Red").GetComponent<Image>().fillAmount);
        Assert.Equal("2024年08月05日 10:00:00", Text("PKCategory_UI/Content/Box1/Time"));
        Assert.Same(Resources.Load<Sprite>("Image/PK/Pending"), GameObject.Find("PKCategory_UI/Content/Box1/Result").GetComponent<Image>().sprite);

        // pk-2: Bob challenged Alice, 70 against her 92: a win for her.
        App.Run("tap PKCategory_UI/Category/2");
        // Which box holds pk-2 depends on the list order, so the box is picked by its creator's
        // name.
        GameObject box = GameObject.Find(Text("PKCategory_UI/Content/Box1/Redtxt") == "Bob" ? "PKCategory_UI/Content/Box1" : "PKCategory_UI/Content/Box2");
        Assert.Equal("92", box.transform.Find("Bar/Score/BlueScore").GetComponent<Text>().text);
        // 70 / (70 + 92) = 70 / 162 ≈ 0.4321, compared to 4 decimal places.
        Assert.Equal(70f / 162, box.transform.Find("Bar/Red").GetComponent<Image>().fillAmount, 4);
        Assert.Same(Resources.Load<Sprite>("Image/PK/Win"), box.transform.Find("Result").GetComponent<Image>().sprite);
    }

    /// <summary>The creators of the challenges the open tab shows (a box left from another tab is scaled to 0).</summary>
    static List<string> Creators()
    {
        var creators = new List<string>();
        Transform content = GameObject.Find("PKCategory_UI/Content").transform;
        for (int i = 0; i < content.childCount; i++)
            if (content.GetChild(i).gameObject.activeSelf && content.GetChild(i).localScale.x > 0)
                creators.Add(content.GetChild(i).Find("Redtxt").GetComponent<Text>().text);
        return creators;
    }

    [Fact]
    public void ListIsSplitByCreator()
    {
        MainPage("bob", "bob456");
        App.Run("tap Main_UI/PKBtn", "wait 1");
        // Tab 1 lists only challenges Bob created. Tab 2 lists challenges others created, with
        // Alice among them and none by Bob.
        Assert.Contains("Bob", Creators());
        Assert.All(Creators(), c => Assert.Equal("Bob", c));
        App.Run("tap PKCategory_UI/Category/2", "wait 0.5");
        Assert.Contains("Alice", Creators());
        Assert.DoesNotContain("Bob", Creators());
    }

    [Fact]
    public void AcceptingAChallengePlaysItAndPostsTheScore()
    {
        MainPage("alice", "alice123");
        // The PK page straight from the main page: it loads the course levels that the song is looked up in.
        NoLevelsYet();
        App.Run("tap Main_UI/PKBtn", "wait 1", "tap PKCategory_UI/Category/2");
        // pk-3: Carol challenged Alice with 60.
        string box = Text("PKCategory_UI/Content/Box1/Redtxt") == "Carol" ? "PKCategory_UI/Content/Box1" : "PKCategory_UI/Content/Box2";
        App.Run("tap " + box);
        Assert.True(Downloaded());
        PlayToTheEnd();

        JsonData pk = Challenge("F_Id", "pk-3");
        // F_OK true marks the challenge as answered. F_ChallengedScore is Alice's posted score,
        // which the end page shows against Carol's 60.
        Assert.True((bool)pk["F_OK"]);
        int score = (int)pk["F_ChallengedScore"];
        Assert.Equal("Carol", Text("GameEndPK_UI/name1"));
        Assert.Equal("Alice", Text("GameEndPK_UI/name2"));
        Assert.Equal("60", Text("GameEndPK_UI/fenshu1"));
        Assert.Equal(score.ToString(), Text("GameEndPK_UI/fenshu2"));
        // The expected verdict is taken from Alice's side, comparing her score with Carol's 60.
        Assert.Equal(score > 60 ? "挑战成功" : score < 60 ? "挑战失败" : "实力相当", Text("GameEndPK_UI/tip"));
    }

    [Fact]
    public void StartingAChallengeMatchesAnOpponentPlaysAndStoresIt()
    {
        MainPage("bob", "bob456");
        OpenCourses();
        // The challenge page is shown straight from code, with the song id as its page data.
        TTUIPage.ShowPage<PK_UI>("s-basic-01");
        App.Run("wait 1");
        // Carol: the first user Bob has no challenge with.
        Assert.Equal("Carol", Text("PK_UI/Box/ChallengeName"));
        App.Run("tap PK_UI/Box/start");
        Assert.True(Downloaded());
        PlayToTheEnd();

        // The challenge is found by the challenged user's id. F_OK stays false until Carol plays,
        // so the end page reads as still in progress.
        JsonData pk = Challenge("F_Challenged", "u-carol");
        Assert.Equal("Carol", (string)pk["ChallengeName"]);
        Assert.False((bool)pk["F_OK"]);
        Assert.Equal("Bob", Text("GameEndPK_UI/name1"));
        Assert.Equal("Carol", Text("GameEndPK_UI/name2"));
        Assert.Equal(((int)pk["F_Score"]).ToString(), Text("GameEndPK_UI/fenshu1"));
        Assert.Equal("挑战进行中", Text("GameEndPK_UI/tip"));
    }

    /// <summary>
    /// With type true, the verdict is read from the accepter's side: creator 80 against accepter 60
    /// gives 挑战失败, 60 against 80 gives 挑战成功, and a tie gives 实力相当.
    /// </summary>
    [Theory]
    [InlineData(80, 60, "挑战失败")]
    [InlineData(60, 80, "挑战成功")]
    [InlineData(70, 70, "实力相当")]
    public void VerdictOfAnAcceptedChallengeIsFromTheAccepterSide(int creatorScore, int accepterScore, string verdict)
    {
        // No login is needed: the end page is shown from a fresh start with a PK built in memory.
        App.Start();
        TTUIPage.ShowPage<GameEndPK_UI>(new PK { F_Score = creatorScore, F_ChallengedScore = accepterScore, type = true });
        Assert.Equal(verdict, Text("GameEndPK_UI/tip"));
    }
}
