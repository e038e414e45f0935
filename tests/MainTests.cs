/*
 * Checks the main page reached after login and the intro skip. Each test first calls MainPage for
 * a fresh start as carol, then taps controls by scene path and asserts on the show output,
 * GrobalVariable flags, components found by path, or Frames state. The Theory pairs each main-page
 * button with the page it opens and the name of that page's back control, because the back control
 * differs from page to page.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

/// <summary>Issue "Main page": sections, drum, music toggle, notices, quit.</summary>
public class MainTests
{
    /// <summary>
    /// Accepts the agreement, logs in as carol, skips the intro, then runs one second of frames so
    /// Main_UI is up before a test's first tap.
    /// </summary>
    static void MainPage()
    {
        App.Start();
        App.Run("tap Agreement_UI/AccessBtn");
        App.LogIn("carol", "carol789");
        App.Run("tap StartMovie_UI/TG_Btn", "wait 1");
    }

    [Theory]
    [InlineData("ZLSongsBtn", "ZLSongs_UI", "Wifi/BackBtn")]
    [InlineData("CategoryBtn", "Category_UI", "Wifi/BackBtn")]
    [InlineData("PKBtn", "PKCategory_UI", "Wifi/BackBtn")]
    [InlineData("StudyBtn", "StudyFol_UI", "Wifi/BackBtn")]
    [InlineData("HomeWorkBtn", "MyHomeWork_UI", "ChoseBtn")]
    [InlineData("RecordBtn", "Record_UI", "ChoseBtn")]
    [InlineData("EditInfoBtn", "EditInfo_UI", "CloseBtn")]
    public void EachButtonOpensItsSectionAndItsBackReturnsToTheMainPage(string button, string page, string back)
    {
        MainPage();
        // Half a second of frames lets a page that loads from the server appear before show is
        // read.
        App.Run("tap Main_UI/" + button, "wait 0.5");
        Assert.Contains("[" + page + "]", App.Show());
        App.Run("tap " + page + "/" + back, "wait 0.1");
        string shown = App.Show();
        Assert.DoesNotContain("[" + page + "]", shown);
        Assert.Contains("[Main_UI]", shown);
    }

    [Fact]
    public void TheDrumConnectsByItselfAndEachHitReachesTheHitList()
    {
        MainPage();
        // App.Start sets DeviceLink to false, so a true value here means the drum was linked
        // during MainPage without any tap.
        Assert.True(GrobalVariable.DeviceLink);
        Image icon = GameObject.Find("Main_UI/DeviceLink").GetComponent<Image>();
        // Sprite 0 of the DeviceLink component's list is expected on the icon while the drum is
        // linked.
        Assert.Same(icon.GetComponent<DeviceLink>().sprites[0], icon.sprite);

        // The hit list is app-wide and outlives a start, so it is emptied first; the single drum
        // command must then add exactly one entry.
        GrobalVariable.HitEventList.Clear();
        App.Run("drum", "wait 0.1");
        Assert.Single(GrobalVariable.HitEventList);
    }

    [Fact]
    public void BluetoothPageRecordsTheShopAndClosesByBackOrOnceLinked()
    {
        MainPage();
        // Application.OpenedUrls collects the URLs the app opens; the shop tap must add exactly
        // one before back closes the page.
        App.Run("tap Main_UI/BluetoothBtn", "tap Bluetooth_UI/leftbottom/shop", "tap Bluetooth_UI/topleft/back");
        Assert.Single(Application.OpenedUrls);
        Assert.DoesNotContain("[Bluetooth_UI]", App.Show());

        App.Run("tap Main_UI/BluetoothBtn");
        Assert.Contains("[Bluetooth_UI]", App.Show());
        // Opened again while the drum is already linked, the page closes itself within a tenth of
        // a second of frames.
        Frames.RunSeconds(0.1f);
        Assert.DoesNotContain("[Bluetooth_UI]", App.Show());
    }

    [Fact]
    public void MusicToggleSwitchesTheFlagAndTheBackgroundSource()
    {
        MainPage();
        // Music is on after login. The flag and the isPlaying state of AudioManager's bgMgr source
        // are checked together after each toggle.
        AudioSource background = AudioManager.Instance.bgMgr;
        Assert.True(GrobalVariable.BGM_Play);
        Assert.True(background.isPlaying);
        App.Run("tap Main_UI/BGMBtn", "wait 0.1");
        Assert.False(GrobalVariable.BGM_Play);
        Assert.False(background.isPlaying);
        App.Run("tap Main_UI/BGMBtn", "wait 0.1");
        Assert.True(GrobalVariable.BGM_Play);
        Assert.True(background.isPlaying);
    }

    [Fact]
    public void TheTickerAndTheShopsNoticeButtonShowTheServersNotices()
    {
        MainPage();
        // The ticker shows the server's notice, and the shop's notice page must show the same
        // text.
        Assert.Contains("Main_UI/Notices/TextBg/Text: New pop and metal songs are in the shop.", App.Show());

        App.Run("tap Main_UI/ZLSongsBtn", "wait 0.1", "tap ZLSongs_UI/Notice");
        Assert.Contains("Notice_UI/Tongzhi/Text: New pop and metal songs are in the shop.", App.Show());
    }

    [Fact]
    public void QuitAsksFirst_NoStays_OkEndsTheRun()
    {
        MainPage();
        // Frames.Quit records a request to quit. Choosing no must leave it false and close the
        // dialog, while ok sets it.
        App.Run("tap Main_UI/QuitBtn", "tap ApplicationQuit_UI/no");
        Assert.False(Frames.Quit);
        Assert.DoesNotContain("[ApplicationQuit_UI]", App.Show());
        App.Run("tap Main_UI/QuitBtn", "tap ApplicationQuit_UI/ok");
        Assert.True(Frames.Quit);
    }
}
