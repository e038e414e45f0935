/*
 * Exercises the song shop reached from the main page: genre lists with paging and sorting, search,
 * details, cart, payment, downloads, rankings and new songs. Shop resets the app-wide
 * GrobalVariable caches and cart that outlive App.Start, so a test sees no songs, sort order or
 * cart items from an earlier one. Rows are found by a path prefix plus an index, and helpers read
 * names, songs and button visibility from them. Where the expected content is the server's own,
 * Server fetches it over HTTP from the hosted URL in DRUMLEARN_API for comparison.
 */
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Issue "Song shop": browse, sort, page, search, details, cart, pay, download, rankings, new songs.</summary>
public class ShopTests
{
    /// <summary>
    /// Genre rows and search rows live under different parents. The index follows the trailing
    /// space, as in Rows + "2/Button/Name".
    /// </summary>
    const string Rows = "ZLSongs_UI/SongList/SongListScrollRect/Content/ZLSongItem ";
    const string Found = "ZLSongs_UI/Category/SongList/SongListScrollRect/Content/SerchSongItem ";

    /// <summary>Logs in and opens the shop from the main page, with the shop's caches and cart as a new run has them.</summary>
    static void Shop(string account, string password)
    {
        App.Start();
        // These GrobalVariable fields live outside the scene, so a new start leaves them as the
        // last test set them. Each one is reset after App.Start and before login, so the shop
        // opens with empty caches, the default sort, an empty cart with a zero total, and no
        // downloads in progress.
        foreach (var content in GrobalVariable.ObjCategoryContent)
            content.Clear();
        GrobalVariable.ObjSearchCategroyContent.Clear();
        GrobalVariable.ShopSortType = SortType.Default;
        GrobalVariable.ObjShoppingCartData.Clear();
        GrobalVariable.ObjShoppingCart.Clear();
        GrobalVariable.F_idList.Clear();
        GrobalVariable.TotlePrice = 0;
        GrobalVariable.ObjDownLoadingDic.Clear();
        App.Run("tap Agreement_UI/AccessBtn");
        App.LogIn(account, password);
        App.Run("tap StartMovie_UI/TG_Btn", "wait 1", "tap Main_UI/ZLSongsBtn", "wait 0.1");
    }

    /// <summary>
    /// Reads the Text component at a path, and throws when nothing is found there.
    /// </summary>
    static string Text(string path) => GameObject.Find(path).GetComponent<Text>().text;

    /// <summary>
    /// GameObject.Find finds only active objects, so a hidden button counts as not shown.
    /// </summary>
    static bool Shown(string path) => GameObject.Find(path) != null;

    /// <summary>
    /// Rows are numbered from 0 with no gaps, so counting stops at the first missing index. The cap
    /// of 20 is above the 10 rows one page holds.
    /// </summary>
    static string[] Names(string rows) =>
        Enumerable.Range(0, 20).TakeWhile(i => Shown(rows + i)).Select(i => Text(rows + i + "/Button/Name")).ToArray();

    /// <summary>
    /// Walks the rows the same way but reads each row's Songjason from its SongButtonCallBack, so
    /// raw fields such as price and difficulty can be compared.
    /// </summary>
    static Songjason[] Songs() =>
        Enumerable.Range(0, 20).TakeWhile(i => Shown(Rows + i)).Select(i => GameObject.Find(Rows + i).GetComponent<SongButtonCallBack>().sj).ToArray();

    /// <summary>Each row offers the download when its song is owned or free, else only the cart.</summary>
    static void ButtonsFollowPurchase(string rows)
    {
        for (int i = 0; Shown(rows + i); i++)
        {
            GameObject row = GameObject.Find(rows + i);
            // A row counts as owned when F_purchased is non-empty. Genre rows carry
            // SongButtonCallBack and search rows carry SerchSongButtonCallBack, so the ?. and ??
            // read whichever the row has. An owned row must show DownBtn and no AddBtn, and an
            // unowned row the reverse.
            bool owned = (row.GetComponent<SongButtonCallBack>()?.sj ?? row.GetComponent<SerchSongButtonCallBack>().sj).F_purchased != "";
            Assert.Equal(owned, Shown(rows + i + "/Button/DownBtn"));
            Assert.Equal(!owned, Shown(rows + i + "/Button/AddBtn"));
        }
    }

    /// <summary>
    /// Fetches an endpoint from the hosted server and returns its content member. Tests can then
    /// compare the page with the server's own lists instead of copied values.
    /// </summary>
    static JsonData Server(string endpoint) => JsonMapper.ToObject(new HttpClient()
        .GetStringAsync(System.Environment.GetEnvironmentVariable("DRUMLEARN_API") + endpoint).Result)["content"];

    [Fact]
    public void AGenreListsItsSongsTheArrowsPageAndAnEmptyGenreSaysSo()
    {
        Shop("bob", "bob456");
        App.Run("tap ZLSongs_UI/Category/CategoryBtnList/PopBtn");
        // The waiting page shows while the genre request is outstanding, and it is gone after a
        // second of frames.
        Assert.Contains("[WaittingUI]", App.Show());
        App.Run("wait 1");
        Assert.DoesNotContain("[WaittingUI]", App.Show());
        Assert.Equal(new[] { "Summer Radio", "Neon Heart", "Paper Planes Pop" }, Names(Rows));
        Assert.Equal("3.00", Text(Rows + "0/Button/Price_Icn/Text"));
        // Assert.Same requires the exact sprite object loaded from Resources, not just one with a
        // matching name.
        Assert.Same(Resources.Load<Sprite>("Image/ZLSongUI/3"), GameObject.Find(Rows + "0/Button/Level").GetComponent<Image>().sprite);
        Assert.True(Shown(Rows + "0/Button/Example") && Shown(Rows + "0/Button/Accompany"));
        Assert.False(Shown(Rows + "2/Button/Accompany"));
        // Bob owns Neon Heart: its row offers the download, the others the cart.
        Assert.True(Shown(Rows + "0/Button/AddBtn") && !Shown(Rows + "0/Button/DownBtn"));
        Assert.True(Shown(Rows + "1/Button/DownBtn") && !Shown(Rows + "1/Button/AddBtn"));
        // Three songs fit on one page, so the page text reads 1/1.
        Assert.Equal("1/1", Text("ZLSongs_UI/SongList/SongYemaBg/Text"));

        App.Run("tap ZLSongs_UI/Wifi/BackBtn", "tap ZLSongs_UI/Category/CategoryBtnList/BasicSkillBtn", "wait 1");
        Assert.Equal(10, Names(Rows).Length);
        // This genre has twelve songs: ten on page 1, which makes 1/2, and the last two on page 2.
        Assert.Equal("1/2", Text("ZLSongs_UI/SongList/SongYemaBg/Text"));
        App.Run("tap ZLSongs_UI/SongList/SongRightArrowBtn", "wait 1");
        Assert.Equal(new[] { "Hi-Hat Drill", "Tom Fill Drill" }, Names(Rows));
        Assert.Equal("2/2", Text("ZLSongs_UI/SongList/SongYemaBg/Text"));
        App.Run("tap ZLSongs_UI/SongList/SongLeftArrowBtn", "wait 0.1");
        Assert.Equal("Quarter Note Drill", Names(Rows)[0]);
        Assert.Equal("1/2", Text("ZLSongs_UI/SongList/SongYemaBg/Text"));
        ButtonsFollowPurchase(Rows);

        App.Run("tap ZLSongs_UI/Wifi/BackBtn", "tap ZLSongs_UI/Category/CategoryBtnList/ReggaeBtn", "wait 1");
        // This genre has no songs. No rows appear, and the list's own text shows the empty-genre
        // message.
        Assert.Empty(Names(Rows));
        Assert.Equal("暂未开放该类别下的曲目！", Text("ZLSongs_UI/SongList/SongListScrollRect/Text"));
        // The first back leaves the genre list, and the second leaves the shop.
        App.Run("tap ZLSongs_UI/Wifi/BackBtn", "tap ZLSongs_UI/Wifi/BackBtn");
        Assert.Contains("[Main_UI]", App.Show());
    }

    [Fact]
    public void TheRightArrowOnTheLastPageStaysThere()
    {
        Shop("bob", "bob456");
        App.Run("tap ZLSongs_UI/Category/CategoryBtnList/BasicSkillBtn", "wait 1");
        App.Run("tap ZLSongs_UI/SongList/SongRightArrowBtn", "wait 1", "tap ZLSongs_UI/SongList/SongRightArrowBtn", "wait 1",
            "tap ZLSongs_UI/SongList/SongRightArrowBtn", "wait 1");
        // Three right taps on a two-page list: after the first, the list stays on page 2 with the
        // same two songs.
        Assert.Equal(new[] { "Hi-Hat Drill", "Tom Fill Drill" }, Names(Rows));
        Assert.Equal("2/2", Text("ZLSongs_UI/SongList/SongYemaBg/Text"));
    }

    [Fact]
    public void SortButtonsOrderTheListHighOrLowFirst()
    {
        Shop("bob", "bob456");
        App.Run("tap ZLSongs_UI/Category/CategoryBtnList/BasicSkillBtn", "wait 1");
        // Of parses one field of every shown row as a float, so orders are compared as numbers
        // rather than as strings.
        float[] Of(System.Func<Songjason, string> field) => Songs().Select(s => float.Parse(field(s))).ToArray();

        App.Run("tap ZLSongs_UI/SongList/SongRankingTypeBtn/PriceBtn", "wait 1");
        // A first price tap sorts highest first. A second tap on the same button reverses the
        // order to lowest first, starting with the free song.
        Assert.Equal(new[] { 4f, 3.5f, 3f, 2.5f, 2f, 1.5f, 1f, 1f, 0.5f, 0f }, Of(s => s.F_Price));
        App.Run("tap ZLSongs_UI/SongList/SongRankingTypeBtn/PriceBtn", "wait 1");
        Assert.Equal(Of(s => s.F_Price).OrderBy(p => p), Of(s => s.F_Price));
        Assert.Equal(0f, Of(s => s.F_Price)[0]);
        App.Run("tap ZLSongs_UI/SongList/SongRankingTypeBtn/DifficultyBtn", "wait 1");
        // Difficulty sorts highest first, and only the first five levels are pinned.
        Assert.Equal(new[] { 8f, 7f, 6f, 5f, 4f }, Of(s => s.F_Difficulty_Level).Take(5));
        App.Run("tap ZLSongs_UI/SongList/SongRankingTypeBtn/HotBtn", "wait 1");
        Assert.Equal(Of(s => s.F_Useed_Count).OrderByDescending(p => p), Of(s => s.F_Useed_Count));
        App.Run("tap ZLSongs_UI/SongList/SongRankingTypeBtn/DefaultBtn", "wait 1");
        Assert.Equal("Quarter Note Drill", Names(Rows)[0]);
        // A second tap before the first order's reply: each reply goes to its own order.
        App.Run("tap ZLSongs_UI/Wifi/BackBtn", "tap ZLSongs_UI/Category/CategoryBtnList/PopBtn", "wait 1",
            "tap ZLSongs_UI/SongList/SongRankingTypeBtn/PriceBtn", "tap ZLSongs_UI/SongList/SongRankingTypeBtn/PriceBtn", "wait 1");
        // Both price taps are sent before any reply arrives. The list must end in the second tap's
        // order, lowest first: 2.5, 3, 3.5.
        Assert.Equal(new[] { 2.5f, 3f, 3.5f }, Of(s => s.F_Price));
    }

    [Fact]
    public void SearchPagesItsMatchesAndSaysWhenNothingMatches()
    {
        Shop("bob", "bob456");
        App.Run("type ZLSongs_UI/Category/Searchbox/txtcontent Drill", "tap ZLSongs_UI/Category/Searchbox/Searchbt", "wait 1");
        // Drill matches eleven songs: ten on page 1 and one on page 2.
        Assert.Equal(10, Names(Found).Length);
        Assert.Equal("1/2", Text("ZLSongs_UI/Category/SongList/SongYemaBg/Text"));
        App.Run("tap ZLSongs_UI/Category/SongList/SongRightArrowBtn", "wait 1");
        Assert.Equal(new[] { "Tom Fill Drill" }, Names(Found));
        Assert.Equal("2/2", Text("ZLSongs_UI/Category/SongList/SongYemaBg/Text"));
        App.Run("tap ZLSongs_UI/Category/SongList/SongLeftArrowBtn", "wait 1");
        ButtonsFollowPurchase(Found);

        // A search row's song goes into the cart and comes out again.
        int flam = System.Array.IndexOf(Names(Found), "Flam Drill");
        // The row is found by song name rather than by a fixed index. Cart rows are also named by
        // song under Content.
        App.Run("tap " + Found + flam + "/Button/AddBtn", "tap ZLSongs_UI/ShoppingCartsBtn", "wait 0.1");
        // While the song is in the cart, its search row hides the add button.
        Assert.False(Shown(Found + flam + "/Button/AddBtn"));
        Assert.Equal("3.00", Text("ShoppingCarts_UI/ListScrollRect/Content/Flam Drill/Gold/Num"));
        Assert.Equal("3.00", Text("ShoppingCarts_UI/GoldNum"));
        App.Run("tap ShoppingCarts_UI/ListScrollRect/Content/Flam Drill/JianBtn", "wait 0.1");
        // Removing the song with JianBtn sets the total back to 0.00, and the search row shows its
        // add button again.
        Assert.Equal("0.00", Text("ShoppingCarts_UI/GoldNum"));
        Assert.True(Shown(Found + flam + "/Button/AddBtn"));
        App.Run("tap ShoppingCarts_UI/CloseBtn");

        // A second right tap while the next page is on its way waits; the third page comes after.
        App.Run("type ZLSongs_UI/Category/Searchbox/txtcontent a", "tap ZLSongs_UI/Category/Searchbox/Searchbt", "wait 1",
            "tap ZLSongs_UI/Category/SongList/SongRightArrowBtn", "tap ZLSongs_UI/Category/SongList/SongRightArrowBtn", "wait 1",
            "tap ZLSongs_UI/Category/SongList/SongRightArrowBtn", "wait 1");
        // The extra tap while page 2 was loading did not skip a page. Three pages with two on the
        // last mean "a" matches 22 songs: 10, 10 and 2.
        Assert.Equal(2, Names(Found).Length);
        Assert.Equal("3/3", Text("ZLSongs_UI/Category/SongList/SongYemaBg/Text"));

        App.Run("type ZLSongs_UI/Category/Searchbox/txtcontent zzz", "tap ZLSongs_UI/Category/Searchbox/Searchbt", "wait 1");
        Assert.Empty(Names(Found));
        // An empty search shows a different message from an empty genre list.
        Assert.Equal("您没有购买或上传该类别下的曲目！", Text("ZLSongs_UI/Category/SongList/SongListScrollRect/Text"));
    }

    [Fact]
    public void DetailShowsTheRowsSong()
    {
        Shop("bob", "bob456");
        App.Run("tap ZLSongs_UI/Category/CategoryBtnList/PopBtn", "wait 1", "tap " + Rows + "1/Button/Detail");
        Assert.Equal("Neon Heart", Text("Detail_UI/SongName"));
        Assert.Equal("Kim Park", Text("Detail_UI/Lyrics"));
        Assert.Equal("Ada Bell", Text("Detail_UI/Composer"));
        Assert.Equal("流行", Text("Detail_UI/Category"));
        Assert.Equal("3.50", Text("Detail_UI/Price"));
        // Only the end of the example URL is checked, because the host and port are chosen when
        // the server starts on port 0.
        Assert.EndsWith("/files/songs/s-pop-02.wav", Text("Detail_UI/Example"));
        App.Run("tap Detail_UI/CloseBtn");
        Assert.DoesNotContain("[Detail_UI]", App.Show());
    }

    [Fact]
    public void TheCartTakesSongsGivesOneBackAndTotalsThem()
    {
        Shop("bob", "bob456");
        App.Run("tap ZLSongs_UI/Category/CategoryBtnList/PopBtn", "wait 1",
            "tap " + Rows + "0/Button/AddBtn", "tap " + Rows + "2/Button/AddBtn", "tap ZLSongs_UI/ShoppingCartsBtn", "wait 0.1");
        Assert.False(Shown(Rows + "0/Button/AddBtn"));
        Assert.Equal("3.00", Text("ShoppingCarts_UI/ListScrollRect/Content/Summer Radio/Gold/Num"));
        // Rows 0 and 2 cost 3.00 and 2.50, which makes a total of 5.50.
        Assert.Equal("5.50", Text("ShoppingCarts_UI/GoldNum"));

        App.Run("tap ShoppingCarts_UI/ListScrollRect/Content/Paper Planes Pop/JianBtn", "wait 0.1");
        Assert.False(Shown("ShoppingCarts_UI/ListScrollRect/Content/Paper Planes Pop"));
        // Removing Paper Planes Pop drops its row and its 2.50, leaving 5.50 − 2.50 = 3.00, and
        // row 2 offers its add button again.
        Assert.Equal("3.00", Text("ShoppingCarts_UI/GoldNum"));
        Assert.True(Shown(Rows + "2/Button/AddBtn"));
    }

    [Fact]
    public void ASongAlreadyInTheCartIsNotAddedAgain()
    {
        Shop("bob", "bob456");
        App.Run("tap ZLSongs_UI/Category/CategoryBtnList/PopBtn", "wait 1", "tap " + Rows + "2/Button/AddBtn",
            "tap ZLSongs_UI/SongList/SongRankingTypeBtn/PriceBtn", "wait 1");
        // The redrawn row of the song in the cart offers no add button; its click adds nothing.
        Assert.Equal("Paper Planes Pop", Text(Rows + "2/Button/Name"));
        Transform add = GameObject.Find(Rows + "2").transform.Find("Button/AddBtn");
        Assert.False(add.gameObject.activeSelf);
        // The hidden button's click is invoked directly to show that the click itself adds
        // nothing. The total stays at 2.5 with one id listed.
        add.GetComponent<Button>().onClick.Invoke();
        Assert.Equal(2.5f, GrobalVariable.TotlePrice);
        Assert.Single(GrobalVariable.F_idList);
    }

    [Fact]
    public void PayingWithEnoughBalanceEmptiesTheCartAndTheSongsBecomeDownloadable()
    {
        Shop("carol", "carol789");
        App.Run("tap ZLSongs_UI/Category/CategoryBtnList/PopBtn", "wait 1", "tap " + Rows + "2/Button/AddBtn",
            "tap ZLSongs_UI/ShoppingCartsBtn", "tap ShoppingCarts_UI/PayBtnBg/PayBtn", "wait 1");
        // Carol pays for Paper Planes Pop. The cart empties, the total reads 0.00, and row 2 now
        // offers the download.
        Assert.False(Shown("ShoppingCarts_UI/ListScrollRect/Content/Paper Planes Pop"));
        Assert.Equal("0.00", Text("ShoppingCarts_UI/GoldNum"));
        Assert.True(Shown(Rows + "2/Button/DownBtn"));

        App.Run("tap ShoppingCarts_UI/CloseBtn", "tap ZLSongs_UI/Wifi/BackBtn",
            "type ZLSongs_UI/Category/Searchbox/txtcontent Paper Planes", "tap ZLSongs_UI/Category/Searchbox/Searchbt", "wait 1");
        // A fresh search reads the purchase back from the server, where F_purchased is now "1".
        Assert.Equal("1", GameObject.Find(Found + "0").GetComponent<SerchSongButtonCallBack>().sj.F_purchased);
    }

    [Fact]
    public void PayingWithTooLittleBalanceBuysNothing()
    {
        Shop("bob", "bob456");
        App.Run("tap ZLSongs_UI/Category/CategoryBtnList/PopBtn", "wait 1", "tap " + Rows + "0/Button/AddBtn",
            "tap " + Rows + "2/Button/AddBtn", "tap ZLSongs_UI/ShoppingCartsBtn", "tap ShoppingCarts_UI/PayBtnBg/PayBtn", "wait 1");
        // The 5.50 cart is not paid. Its rows and total stay, no download button appears, and the
        // notice states the amount 5.5.
        Assert.True(Shown("ShoppingCarts_UI/ListScrollRect/Content/Summer Radio"));
        Assert.Equal("5.50", Text("ShoppingCarts_UI/GoldNum"));
        Assert.False(Shown(Rows + "0/Button/DownBtn"));
        Assert.Contains("Notice_UI/Xiaoxi/Text: 余额不足，无法支付：5.5", App.Show());

        App.Run("tap ShoppingCarts_UI/CloseBtn", "tap ZLSongs_UI/Wifi/BackBtn",
            "type ZLSongs_UI/Category/Searchbox/txtcontent Summer Radio", "tap ZLSongs_UI/Category/Searchbox/Searchbt", "wait 1");
        // The server still lists Summer Radio as unbought, with an empty F_purchased.
        Assert.Equal("", GameObject.Find(Found + "0").GetComponent<SerchSongButtonCallBack>().sj.F_purchased);
    }

    [Fact]
    public void APurchasedSongDownloadsWhereTheGamesReadIt()
    {
        Shop("alice", "alice123");
        // The server has lost Garage Thunder's accompaniment: that download fails, says so, leaves
        // the row offering the download, and the next song still downloads.
        App.Run("tap ZLSongs_UI/Category/CategoryBtnList/Rock&PunkBtn", "wait 1");
        // Store is the live server state, so turning the flag off makes this song's accompaniment
        // download fail. The finally block restores the flag, because the Store lasts the whole
        // run and every later test uses it.
        App.Store.SongById("s-rock-01").Accompaniment = false;
        try
        {
            App.Run("tap " + Rows + "0/Button/DownBtn");
            // The download runs in real time. Each loop sleeps 20 ms and runs 0.02 s of frames,
            // for up to 500 loops (about 10 s of sleep), until the tip shows the failure text.
            for (int i = 0; i < 500 && Text("DownLoad_UI/Tip") != "下载失败！"; i++)
            {
                Thread.Sleep(20);
                App.Run("wait 0.02");
            }
        }
        finally
        {
            App.Store.SongById("s-rock-01").Accompaniment = true;
        }
        Assert.Equal("下载失败！", Text("DownLoad_UI/Tip"));
        App.Run("wait 0.1");
        // After the failure the row keeps the plain download sprite, and no accompaniment file
        // exists.
        Assert.Same(Resources.Load<Sprite>("Image/DownLoad_UI/DL"), GameObject.Find(Rows + "0/Button/DownBtn").GetComponent<Image>().sprite);
        Assert.False(File.Exists(GrobalVariable.FileFolderPath + "/s-rock-01-accompany.wav"));
        App.Run("tap DownLoad_UI/CloseBtn", "tap ZLSongs_UI/Wifi/BackBtn");

        App.Run("tap ZLSongs_UI/Category/CategoryBtnList/PopBtn", "wait 1", "tap " + Rows + "0/Button/DownBtn", "wait 0.1");
        Assert.Equal("Summer Radio", Text("DownLoad_UI/Name"));
        Image icon = GameObject.Find(Rows + "0/Button/DownBtn").GetComponent<Image>();
        // Polls the same way until the row's icon turns to the finished sprite, after which the
        // chart, example audio and accompaniment are all on disk.
        for (int i = 0; i < 500 && icon.sprite != Resources.Load<Sprite>("Image/DownLoad_UI/DLFinish"); i++)
        {
            Thread.Sleep(20);
            App.Run("wait 0.02");
        }
        Assert.Same(Resources.Load<Sprite>("Image/DownLoad_UI/DLFinish"), icon.sprite);
        foreach (string file in new[] { "s-pop-01.mid", "s-pop-01.wav", "s-pop-01-accompany.wav" })
            Assert.True(File.Exists(GrobalVariable.FileFolderPath + "/" + file), file);
        // After the success the download page has closed without any tap.
        Assert.DoesNotContain("[DownLoad_UI]", App.Show());
    }

    [Fact]
    public void AnUnboughtRowOpensNoDownload()
    {
        Shop("bob", "bob456");
        // Tapping the row itself, rather than one of its buttons, for a song Bob has not bought
        // opens no download page and adds nothing to the downloading dictionary.
        App.Run("tap ZLSongs_UI/Category/CategoryBtnList/PopBtn", "wait 1", "tap " + Rows + "0/Button", "wait 0.1");
        Assert.DoesNotContain("[DownLoad_UI]", App.Show());
        Assert.Empty(GrobalVariable.ObjDownLoadingDic);
    }

    [Fact]
    public void RankingTabsShowTheServersListsPageByPage()
    {
        Shop("bob", "bob456");
        App.Run("tap ZLSongs_UI/RankingBtn", "wait 0.5");
        string Row(int i) => "Ranking_UI/RankingObj/Row" + i;
        void Expect(JsonData list, int from)
        {
            for (int i = 0; i < 3; i++)
                Assert.Equal(from + i < list.Count ? (string)list[from + i]["realname"] : null, Shown(Row(i)) ? Text(Row(i) + "/name") : null);
        }
        JsonData score = Server("/API/AfricaUser/GetUserRanking?Type=1");
        Expect(score, 0);
        Assert.Equal(score[0]["score"].ToString(), Text(Row(0) + "/score"));
        // After a little over three seconds, the board shows the next three entries.
        App.Run("wait 3.1");
        Expect(score, 3);
        App.Run("tap Ranking_UI/SongBtn");
        Expect(Server("/API/AfricaUser/GetUserRanking?Type=2"), 0);
        App.Run("tap Ranking_UI/TimeBtn");
        JsonData time = Server("/API/AfricaUser/GetUserRanking?Type=3");
        Expect(time, 0);
        // Online time is shown with two decimals; a server value of 12.5 would show as 12.50.
        Assert.Equal(double.Parse(time[0]["totleonlinetime"].ToString()).ToString("f2"), Text(Row(0) + "/timelengh"));
    }

    [Fact]
    public void NewSongsShowsTheServersNewestSongs()
    {
        Shop("bob", "bob456");
        App.Run("tap ZLSongs_UI/NewSongBtn", "wait 0.5");
        JsonData newest = Server("/API/SongInfo/GetNEWSongsArray");
        // Five items show at a time. After five seconds they hold the server's next five songs,
        // entries 5 to 9.
        string[] Shown5() => Enumerable.Range(0, 5).Select(i => Text("NewSong_UI/WindowBg/Item" + i + "/name")).ToArray();
        Assert.Equal(Enumerable.Range(0, 5).Select(i => (string)newest[i]["name"]), Shown5());
        App.Run("wait 5");
        Assert.Equal(Enumerable.Range(5, 5).Select(i => (string)newest[i]["name"]), Shown5());
    }
}
