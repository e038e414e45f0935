/*
 * Drives the login flow end to end through App. Each test starts a fresh app, accepts the
 * agreement page, taps and types on the login page, then checks the printed scene from App.Show
 * and the shared GrobalVariable.masteruser. Server-side state such as a sent SMS code is read
 * straight from App.Store, which belongs to the one server hosted for the whole run.
 * Frames.RunSeconds advances simulated frames so that timers and server replies can land before a
 * check.
 */
using UnityEngine;
using UnityStandIn;
using Xunit;

/// <summary>Issue "Backend stand-in and logging in".</summary>
public class LoginTests
{
    /// <summary>
    /// Starts a fresh app in a new temporary folder and taps the agreement's accept button, which
    /// leaves the login page up. The folder is returned so a test can start a second time on the
    /// same saved data.
    /// </summary>
    static string Accepted()
    {
        string folder = App.Start();
        App.Run("tap Agreement_UI/AccessBtn");
        return folder;
    }

    [Fact]
    public void UpdateCheckWithNoNewerVersionClosesThePopUp()
    {
        App.Start();
        // One second of frames lets the update check's reply arrive. Update_UI still exists under
        // UIRoot but must no longer appear in the show output.
        Frames.RunSeconds(1);
        // The pop-up was made at the start and is closed now.
        Assert.NotNull(GameObject.Find("UIRoot").transform.Find("Update_UI"));
        Assert.DoesNotContain("[Update_UI]", App.Show());
    }

    [Fact]
    public void AccountLoginFillsTheUserAndShowsTheIntro_NextStartLogsInWithTheSavedAccount()
    {
        string folder = Accepted();
        App.LogIn("carol", "carol789");
        Assert.Equal("carol", GrobalVariable.masteruser.Account);
        Assert.False(string.IsNullOrEmpty(GrobalVariable.masteruser.Token));
        string shown = App.Show();
        Assert.DoesNotContain("[Login_UI]", shown);
        Assert.Contains("[StartMovie_UI]", shown);
        // The account must be remembered for the next start, but the preferences file written in
        // the data folder must not contain the password text.
        Assert.DoesNotContain("carol789", File.ReadAllText(Path.Combine(folder, "PlayerPrefs.json")));

        // The token is cleared first so that the non-empty token check after the restart proves a
        // new login happened, rather than passing on the old value.
        GrobalVariable.masteruser.Token = null;
        // Restarting in the same data folder lets the saved account log in by itself, with no taps
        // on the login page.
        App.Start(folder);
        Frames.RunSeconds(1);
        Assert.Contains("[StartMovie_UI]", App.Show());
        Assert.False(string.IsNullOrEmpty(GrobalVariable.masteruser.Token));
    }

    [Fact]
    public void AccountLoginErrors_EmptyFieldsAndWrongPassword()
    {
        Accepted();
        // Taps login in account mode with both fields left empty.
        App.Run("tap Login_UI/ZH_btn", "tap Login_UI/LoginBtn");
        Assert.Contains("Prompt_UI/AlarmContent: 账号密码不能为空！", App.Show());

        App.LogIn("carol", "wrong");
        string shown = App.Show();
        Assert.Contains("Prompt_UI/AlarmContent: 用户名或密码错误", shown);
        Assert.Contains("[Login_UI]", shown);
    }

    [Fact]
    public void PhoneLoginWithTheSmsCode_ErrorsFirst()
    {
        Accepted();
        // A fresh MasterUser drops the account, phone and money left by earlier tests in this
        // process, so the checks at the end come from this phone login alone.
        GrobalVariable.masteruser = new MasterUser();
        App.Run("tap Login_UI/Phone_btn", "tap Login_UI/LoginBtn");
        Assert.Contains("Prompt_UI/AlarmContent: 手机号码不能为空", App.Show());

        App.Run("type Login_UI/Phone/PhoneNumber 13800000004", "tap Login_UI/Phone/YzmBtn", "wait 1");
        // The code reaches the user by SMS only (the server keeps it); the server checks what is typed.
        string code = App.Store.SmsCodes["13800000004"].Code;

        // Picks a code that is certain to differ from the real one: 000000, or 111111 when the
        // server's code happens to be 000000.
        App.Run("type Login_UI/Phone/Code " + (code == "000000" ? "111111" : "000000"), "tap Login_UI/LoginBtn", "wait 1");
        Assert.Contains("Prompt_UI/AlarmContent: 验证码错误", App.Show());

        App.Run("type Login_UI/Phone/Code " + code, "tap Login_UI/LoginBtn", "wait 1");
        string shown = App.Show();
        Assert.Contains("[StartMovie_UI]", shown);
        Assert.Contains("13800000004", shown);
        Assert.False(string.IsNullOrEmpty(GrobalVariable.masteruser.Token));
        Assert.Equal("13800000004", GrobalVariable.masteruser.Account);
        Assert.Equal("13800000004", GrobalVariable.masteruser.Phone);
        Assert.Equal(20, GrobalVariable.masteruser.money);
    }

    [Fact]
    public void IntroSkipAndClipEndBothOpenTheMainPage()
    {
        Accepted();
        App.LogIn("carol", "carol789");
        App.Run("tap StartMovie_UI/TG_Btn");
        string shown = App.Show();
        Assert.DoesNotContain("[StartMovie_UI]", shown);
        Assert.Contains("[Main_UI]", shown);

        // Second fresh start for the other path. There is no skip tap here, and three seconds of
        // frames let the intro clip end on its own.
        Accepted();
        App.LogIn("carol", "carol789");
        Assert.Contains("[StartMovie_UI]", App.Show());
        Frames.RunSeconds(3);
        shown = App.Show();
        Assert.DoesNotContain("[StartMovie_UI]", shown);
        Assert.Contains("[Main_UI]", shown);
    }
}
