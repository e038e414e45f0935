/*
 * Drives the app through its shown text and tap commands to check the first start: login and
 * agreement screens appear, accepting stores consent that survives a restart, and refusing quits.
 */
using UnityEngine;
using UnityStandIn;
using Xunit;

/// <summary>Issue "Build, start and CI": the first start, the agreement and its consent.</summary>
public class StartTests
{
    [Fact]
    public void FirstStartShowsLoginAndAgreement_AcceptingStoresConsent()
    {
        string folder = App.Start();
        string shown = App.Show();
        Assert.Contains("[Login_UI]", shown);
        Assert.Contains("Login_UI/ZH_btn/Text: 账号登录", shown);
        Assert.Contains("Login_UI/Phone_btn/Text: 手机登录", shown);
        Assert.Contains("[Agreement_UI]", shown);

        App.Run("tap Agreement_UI/AccessBtn");
        Assert.DoesNotContain("[Agreement_UI]", App.Show());
        Assert.Equal(1, PlayerPrefs.GetInt("_Agreement"));

        // Restarting with the folder from the first start keeps the stored consent, so the
        // agreement stays hidden.
        App.Start(folder);
        Assert.DoesNotContain("[Agreement_UI]", App.Show());
    }

    [Fact]
    public void RefusingTheAgreementEndsTheRunWithoutConsent()
    {
        App.Start();
        App.Run("tap Agreement_UI/CloseBtn");
        Assert.True(Frames.Quit);
        // Refusing must leave the key absent rather than set to zero.
        Assert.False(PlayerPrefs.HasKey("_Agreement"));
    }
}
