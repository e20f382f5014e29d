/*
 * Lobby tests driven through the Player's command lines. Each test starts a run through the title
 * helpers or Board, sets the game's statics directly where it needs a state, then runs clicks,
 * drags and waits. It checks the printed screen, the loaded scene or the statics. Tests that stop
 * the server, lower the life tick or set an environment variable put them back in finally blocks,
 * since every test in the engine collection shares them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using game.define;
using Unity.Notifications.Android;
using UnityEngine;
using Xunit;
using static Harness;
using static OnlineTests;
using static TitleTests;

/// <summary>The lobby from the title on: entering as a guest, after a level, the map, lives, intro and help, a lost connection.</summary>
[Collection("engine")]
public class LobbyTests
{
    [Fact]
    public void GuestLobbyShowsTheSaveOnTheLevelTable()
    {
        Guest();
        string s = Screen();
        Assert.Contains("UILabel label_coin: 10,000", s);
        Assert.Contains("UILabel label_life: 5", s);
        // Landmark labels carry the zone's tenth level: Board.Ball maps level 30 to
        // sm_landmark_03, because 30 / 10 = 3.
        Assert.Contains("UILabel Map_Skin/sm_landmark_03: 30", s);
        // With no stars yet, the first zone's reward tooltip asks for all 5; after the three-star
        // save below, the same reward reads 3/5.
        Assert.Contains("UILabel tooltip_0_01: Collect 5 more stars to get coins", s);

        // A save with level 1 cleared on three stars and coins spent: the next run draws it.
        GLOBAL_SM.max_level = 2;
        GLOBAL_SM.coinCnt = 1234;
        GLOBAL_SM.localGameInfo[0] = new Dictionary<string, int> { { "score", 5000 }, { "star", 3 } };
        // Writing the save is what carries these values into the next run's screen.
        c_data.saveLocalGameData();
        Guest(false);
        s = Screen();
        Assert.Contains("UILabel label_coin: 1,234", s);
        // With max_level 2, level 1 is drawn with the plain ball sprite and level 2 with the
        // enabled one.
        Assert.Contains("UISprite level_bg1: btn_LevelBall", s);
        Assert.Contains("UISprite level_bg2: btn_LevelBallEnabled", s);
        Assert.Contains("UILabel star_reward0_01: 3/5", s);
    }

    [Fact]
    public void AfterALevelTheLobbyShowsItsResult()
    {
        Guest();
        // Event reward and sync flags are turned off so that the lobby loads below act on the
        // level result alone.
        GLOBAL_SM.bHalloween_InGame = GLOBAL_SM.bThanks_InGame = GLOBAL_SM.bChristmas_InGame_Reward = false;
        GLOBAL_SM.bSync_Event_Result = GLOBAL_SM.Get_Patrick_Card = false;
        GLOBAL_SM.select_level = 1;
        GLOBAL_SM.starCnt = 2;
        GLOBAL_SM.TextComboMaxCount = 0;
        // Setting a result state before loading LobbyScene stands for coming back from a level;
        // Harness.Fresh leaves it at GAME_LOAD, where there is no result to post.
        GAME_STATE.CURRENT_STATE = GAME_STATE.GAME_CLEAR;
        Run("scene LobbyScene", "wait 1");
        Assert.Contains("UILabel PopupPlay2_txt_title: Level 1", Screen());
        Assert.Contains("UISprite star_2: clip_popup_star_1", Screen());
        Assert.Equal(2, GLOBAL_SM.max_level);   // the clear opened level 2

        // The same reload with a combo failure shows the combo-failure text.
        GAME_STATE.CURRENT_STATE = GAME_STATE.GAME_FAIL_COMBO;
        Run("scene LobbyScene", "wait 1");
        Assert.Contains("UILabel txt_youquitthegame: You did not get enough combos.", Screen());

        GAME_STATE.CURRENT_STATE = GAME_STATE.GAME_CLEAR;
        // With level 30 and a combo maximum of 12, the clear also brings up the combo popup.
        GLOBAL_SM.select_level = 30;
        GLOBAL_SM.TextComboMaxCount = 12;
        Run("scene LobbyScene", "wait 1");
        Assert.Contains("prefab Popup/combo_popup", Screen());
    }

    [Fact]
    public void TheMapScrollsFlingsAndGoesHome()
    {
        Guest();
        Transform map = GameObject.Find("Map_Skin").transform;
        // A drag from (400,400) to (400,300) leaves the map at a negative y.
        Run("drag 400 400 400 300 5");
        float dragged = map.position.y;
        Assert.True(dragged < 0);
        Run("wait 1");
        Assert.True(map.position.y < dragged);   // the fling goes on after the finger is up

        Run("click Lobby clickHome home_Btn", "wait 2");
        // The home button brings the map back to y 0, compared to three decimal places.
        Assert.Equal(0f, map.position.y, 3);
        // Past the top of the last zone: more levels are coming.
        for (int i = 0; i < 8 && !Screen().Contains("08_comingsoon"); i++) Run("drag 400 620 400 20 5", "wait 1");
        Assert.Contains("prefab Popup/08_comingsoon", Screen());
        Assert.Contains("prefab Map_Skin/lobby_stage6", Screen());

        CloseAll();
        Run("click Lobby clickRankShow btn_close", "wait 1");
        Assert.NotNull(GameObject.Find("btn_open"));
    }

    [Fact]
    public void LivesComeBackOneATickUpToTheCapAndPauseSchedulesTheFullHeartsNotice()
    {
        Guest();
        try
        {
            // A one-second life tick lets the refill be watched in real time. The finally block
            // restores the 20 * 60 = 1200 second default, because the static outlives this test.
            CONST_VALUE.life_time_tick = 1;
            // Three lives, two below the cap of 5 that is asserted at the end.
            GLOBAL_SM.lifeCnt = 3;
            AndroidNotificationCenter.Scheduled.Clear();
            // Pausing with lives missing schedules exactly one notice, and resuming removes it.
            Run("pause");
            Assert.Contains("lives are full", AndroidNotificationCenter.Scheduled.Single().Notification.Text);
            Run("resume");
            Assert.Empty(AndroidNotificationCenter.Scheduled);

            // One life a (one-second) tick while the lobby runs, then no more.
            DateTime end = DateTime.Now.AddSeconds(8);
            // The refill is awaited on the wall clock, up to eight seconds for the two ticks from
            // 3 to 5 lives, with frames run between short sleeps.
            while (GLOBAL_SM.lifeCnt < 5 && DateTime.Now < end) { Player.Frames(3); Thread.Sleep(50); }
            // More than one further tick passes after the cap is reached (1.2 s of sleep plus the
            // waits), so a sixth life would show in the count.
            Run("wait 2");
            Thread.Sleep(1200);
            Run("frames 3");
            Assert.Equal(5, GLOBAL_SM.lifeCnt);
            Assert.Contains("UILabel label_heart: FULL", Screen());
        }
        finally { CONST_VALUE.life_time_tick = 20 * 60; }
    }

    [Fact]
    public void TheFullHeartsNoticeOfOneSceneIsReplacedInTheNext()
    {
        Board.Lobby();
        AndroidNotificationCenter.Scheduled.Clear();
        Board.Ball(1);
        Board.Go();                                     // the life spent schedules it in the lobby
        Run("pause");
        // A single notice stands after both the lobby and the game scene have run, not one per
        // scene.
        Assert.Single(AndroidNotificationCenter.Scheduled);
        Run("resume");
        Assert.Empty(AndroidNotificationCenter.Scheduled);
    }

    [Fact]
    public void LevelOneShowsTheIntroCutsThenTheHelpPages()
    {
        Title();
        // The guest's first entry plays the intro cuts: the first after 2 seconds, the second 2
        // seconds later, and none after 6 more.
        Run("click MainScene onPlayBtnClick btn_guest", "wait 2");
        Assert.Contains("UITexture intro_cut: Intro_cut_01", Screen());
        Run("wait 2");
        Assert.Contains("UITexture intro_cut: Intro_cut_02", Screen());
        Run("wait 6");
        Assert.DoesNotContain("intro_cut", Screen());

        GLOBAL_SM.bShow_Tutorial[1] = false;
        GLOBAL_SM.str_Christmas_Reward_type = null;
        // Starting level 1 opens the tutorial help popup over the game scene.
        Run("click Popup gotoGame btn_play", "wait 6");
        Assert.Equal("GameScene2", Engine.LoadedScene);
        Assert.Contains("prefab Popup/18_tutorial_help", Screen());
        // Four right arrows move from page 01 to 05, and the two left arrows below bring it back
        // to 03. Logged captures the console during both batches so the last assert can check that
        // no exception was printed.
        string log = Logged("click Popup TutorialHelpClick tuto_arrow_r", "click Popup TutorialHelpClick tuto_arrow_r",
            "click Popup TutorialHelpClick tuto_arrow_r", "click Popup TutorialHelpClick tuto_arrow_r");
        Assert.Contains("UILabel help_arrow/label_page: 05/05", Screen());
        log += Logged("click Popup TutorialHelpClick tuto_arrow_l", "click Popup TutorialHelpClick tuto_arrow_l", "wait 2");
        Assert.Contains("UILabel help_arrow/label_page: 03/05", Screen());
        Assert.DoesNotContain("Exception", log);
    }

    [Fact]
    public void ALostConnectionIsRetriedByTypeOrClosedToTheTitle()
    {
        Online();
        int coin = GLOBAL_SM.coinCnt;
        // With the server stopped, the rank coin request fails and the lost-connection popup
        // opens.
        Harness.StopServer();
        try
        {
            Run("click Lobby clickRankCoin t_1", "wait 1");
            Assert.Contains("prefab Popup/15_connectionlost", Screen());
            Run("click Popup clickConn conn_retry", "wait 1");   // fails again while the popup closes
            Assert.Contains("prefab Popup/15_connectionlost", Screen());
        }
        finally { Harness.StartServer(); }
        // The retry now reaches the server: the friend bonus request is sent and pays 10 coins.
        Run("click Popup clickConn conn_retry", "wait 1");
        Assert.Contains("m_xml_collect_friend_bonus.php", Harness.Server.Requests.Select(r => r.Script));
        Assert.Equal(coin + 10, GLOBAL_SM.coinCnt);

        Harness.StopServer();
        try
        {
            Run("click Lobby clickRankCoin t_2", "wait 1");
            Assert.Contains("prefab Popup/15_connectionlost", Screen());
        }
        finally { Harness.StartServer(); }
        // Closing instead of retrying goes back to the title, signed out.
        Run("click Popup clickConn conn_close", "wait 1");
        Assert.Equal("MainScene", Engine.LoadedScene);
        Assert.False(c_FaceBook.checkFacebookLogin());
    }

    [Fact]
    public void AServerCaCommandShowsTheReloadPopup()
    {
        Online();
        // The variable is set only around the gotoGame request and cleared in finally, so later
        // runs see no command.
        Environment.SetEnvironmentVariable("SOLITAIRE_SERVER_CA_COMMAND", "reload_1");
        try { Run("click Popup gotoGame btn_play", "wait 2"); }
        finally { Environment.SetEnvironmentVariable("SOLITAIRE_SERVER_CA_COMMAND", null); }
        Assert.Contains("prefab Popup/ReloadPopup", Screen());
        Assert.Contains("on another computer.", Screen());
        // Escape does not dismiss the reload popup.
        Run("key Escape", "wait 1");
        Assert.Contains("prefab Popup/ReloadPopup", Screen());
    }
}
