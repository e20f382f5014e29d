using System;
using System.IO;
using System.Linq;
using game.define;
using UnityEngine;
using Xunit;
using static Harness;

/// <summary>From the Player's start to the title's ways on: version check, level data, guest play, options, exit.</summary>
[Collection("engine")]
public class TitleTests
{
    /// <summary>A new run at the title: fresh data, signed out, the version check still to do.</summary>
    internal static void Title(bool fresh = true)
    {
        Harness.Fresh(fresh);
        GLOBAL_SM.bIntroIdx = 0;
        Player.Start();
        Player.Frames(30);
    }

    /// <summary>The title, then guest play into the lobby with the level-1 intro skipped.</summary>
    internal static void Guest(bool fresh = true)
    {
        Title(fresh);
        Run("click MainScene onPlayBtnClick btn_guest", "wait 2", "click Lobby clickIntroSkip intro_skip", "wait 1");
    }

    /// <summary>Closes the popups shown one after another (back key), as a player taps them away.</summary>
    internal static void CloseAll() { for (int i = 0; i < 10 && GLOBAL_SM.bShowpopup; i++) Run("key Escape", "wait 1"); }

    [Fact]
    public void VersionCheckZeroShowsTheUpdatePopup()
    {
        Environment.SetEnvironmentVariable("SOLITAIRE_SERVER_VERSION_CHECK", "0");
        try { Title(); }
        finally { Environment.SetEnvironmentVariable("SOLITAIRE_SERVER_VERSION_CHECK", null); }
        Assert.Contains("prefab Popup/AlarmPopup", Screen());
        Assert.Contains("A new version is available.", Screen());

        Application.openedUrls.Clear();
        Run("click MainScene onVersionUpdateClick btn_version_check", "click MainScene onVersionUpdateCloseClick btn_version_check_close", "wait 1");
        Assert.Contains("play.google.com", Application.openedUrls.Single());
        Assert.DoesNotContain("AlarmPopup", Screen());
        Assert.False(GLOBAL_SM.bVersionCheck);
    }

    [Fact]
    public void VersionCheckGivesUpAfterTwoFailedSendsAndGuestPlayGoesOn()
    {
        CONST_VALUE.MAX_STAGE = 800;
        CONST_VALUE.MAX_LEVEL_ZONE = 79;
        Harness.StopServer();
        try
        {
            Title();
            Assert.Contains("prefab Popup/15_connectionlost", Screen());
            Run("click Popup clickConn conn_retry", "wait 1");
            Assert.Contains("prefab Popup/15_connectionlost", Screen());
            Run("click Popup clickConn conn_retry", "wait 1");
            Assert.False(GLOBAL_SM.bVersionCheck);
            Assert.DoesNotContain("connectionlost", Screen());

            // No level data came in: the lobby is drawn on the game's own stage count, up to the intro.
            Run("click MainScene onPlayBtnClick btn_guest", "wait 2");
            Assert.Equal("LobbyScene", Engine.LoadedScene);
            Assert.Equal(800, CONST_VALUE.MAX_STAGE);
            Assert.Contains("UITexture intro_cut: Intro_cut_0", Screen());

            // The map drawn up to its top reads a treasure-box row for each of those 80 zones.
            string drag = "drag 400 620 400 20 5";
            string log = Logged("click Lobby clickIntroSkip", "wait 1", drag, "wait 1", drag, "wait 1", drag, "wait 1", drag, "wait 1");
            Assert.DoesNotContain("Exception", log);
            Assert.Contains("UILabel Map_Skin/landmark_num800: 800", Screen());
        }
        finally { Harness.StartServer(); }
    }

    [Fact]
    public void LevelUpdateStoresMaxStage()
    {
        CONST_VALUE.MAX_STAGE = 800;
        Title();
        Assert.Equal(70, CONST_VALUE.MAX_STAGE);
        Assert.Equal(6, CONST_VALUE.MAX_LEVEL_ZONE);
        Assert.Equal(70, EncryptedPlayerPrefs.GetInt("MAX_STAGE"));
    }

    [Fact]
    public void GuestPlayGoesThroughLoadingToTheLobby()
    {
        Title();
        Run("click MainScene onPlayBtnClick btn_guest");
        Assert.Equal("LoadingScene", Engine.LoadedScene);
        Run("wait 2");
        Assert.Equal("LobbyScene", Engine.LoadedScene);
        Assert.False(GLOBAL_SM.bLogin);
        Assert.Contains("UILabel label_life: 5", Screen());
    }

    [Fact]
    public void OptionsAreKeptForTheNextRunAndLoginLogoutFanPageDoWhatTheySay()
    {
        Title();
        Run("click MainScene onSettingBtnClick btn_setting", "wait 1");
        Assert.Contains("prefab Popup/Settingpopup", Screen());
        Application.openedUrls.Clear();
        Run("click Popup SettingClick setting_bgon", "click Popup SettingClick setting_effon",
            "click Popup SettingClick setting_notion", "click Popup SettingClick setting_fanpage");
        Assert.Contains("support.example", Application.openedUrls.Single());

        // The next run reads them back.
        GLOBAL_SM.BG_ON = GLOBAL_SM.EFF_ON = GLOBAL_SM.NOTI_ON = true;
        Title(false);
        Assert.False(GLOBAL_SM.BG_ON);
        Assert.False(GLOBAL_SM.EFF_ON);
        Assert.False(GLOBAL_SM.NOTI_ON);

        // Login from the options: the signed-in lobby, its mail first.
        Run("click MainScene onSettingBtnClick btn_setting", "wait 1", "click Popup SettingClick setting_login", "wait 4");
        Assert.Equal("LobbyScene", Engine.LoadedScene);
        Assert.True(GLOBAL_SM.bLogin);
        Assert.Contains("prefab Popup/09_messagecenter", Screen());
        // Logout from the lobby's options: the guest lobby again.
        CloseAll();
        Run("click Lobby clickOption btn_option", "wait 1", "click Popup SettingClick setting_logout", "wait 4");
        Assert.False(GLOBAL_SM.bLogin);
        Assert.Equal("LobbyScene", Engine.LoadedScene);
        Assert.Contains("UILabel label_coin: 10,000", Screen());
    }

    [Fact]
    public void EscapeAsksAndClickEndQuits()
    {
        Title();
        Run("key Escape", "wait 1");
        Assert.Contains("prefab Popup/21_exit", Screen());
        Run("key Escape", "wait 1");
        Assert.DoesNotContain("21_exit", Screen());
        Run("key Escape", "wait 1");
        Assert.False(Player.Run("click Popup clickEnd btn_end", TextWriter.Null));
        Assert.True(Engine.QuitRequested);
    }
}
