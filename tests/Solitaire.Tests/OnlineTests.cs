using System;
using System.IO;
using System.Linq;
using Facebook.Unity;
using game.define;
using UnityEngine;
using Xunit;
using static Harness;

/// <summary>
/// Online play through the sign-in stand-in and the in-process server stand-in: login from the
/// title (J3) and from the lobby (J8), logout (J9), a level started (J12/J22), an item used (J27)
/// and its result posted (J7) online, the offline sync (J32) and the Open Graph share (J33).
/// </summary>
[Collection("engine")]
public class OnlineTests : IDisposable
{
    /// <summary>
    /// xUnit disposes the test class after each test, so a level left open or a network flag left
    /// false does not carry into the next test.
    /// </summary>
    public void Dispose() { Board.Leave(); GLOBAL_SM.bNetConn = true; }

    /// <summary>A new run at the title, signed out; the server's player is new, at the given level.</summary>
    static void Title(int level = 1, bool fresh = true)
    {
        // Passing fresh as false keeps the earlier run's save, standing for the program's next
        // start.
        Harness.Fresh(fresh);
        // The level is set before Player.Start, so the login is answered with the server player at
        // that level.
        Harness.Server.Player.Level = level;
        GLOBAL_SM.bIntroIdx = 5;                        // level 1's intro (J20) skipped
        Player.Start();
        Run("wait 5");
    }

    /// <summary>Signed in from the title, in the lobby with its entry popups closed.</summary>
    internal static void Online(int level = 1)
    {
        Title(level);
        Run("click MainScene onLoginBtnClick btn_facebooklogin", "wait 6");
        // The lobby's entry popups are closed so that later clicks reach the lobby itself.
        ClosePopups();
        Assert.True(GLOBAL_SM.bLogin);
    }

    [Fact]
    public void J3_LoginFromTheTitleLoadsTheServersProfileIntoTheLobby()
    {
        Title();
        // These values are set before the login, so the profile the lobby shows must come from the
        // server's reply.
        Harness.Server.Player.Coin = 4321;
        Harness.Server.Player.Jewel = 77;
        Run("click MainScene onLoginBtnClick btn_facebooklogin", "wait 6");
        Assert.Equal("TEST_ACCESS_TOKEN", Sent("m_xml_gameinfo.php")["access_token"]);
        Assert.Equal("LobbyScene", Engine.LoadedScene);
        Assert.True(GLOBAL_SM.bLogin);
        Assert.Equal("1001", GLOBAL_SM.myUID);
        string s = Screen();
        Assert.Contains("UILabel label_coin: 4,321", s);
        Assert.Contains("UILabel JewelDisplay: 77", s);
        Assert.Equal(3, s.Split('\n').Count(l => l == "prefab RankGrid/robby_frd_list_cell"));   // the player and two friends
        Assert.Contains("UILabel label_message: 2", s);
        Assert.Contains("prefab Popup/09_messagecenter", s);
    }

    [Fact]
    public void J3_AReturningPlayerIsLoggedInByItselfOnTheNextRun()
    {
        Online();
        // A second run keeps the save and has no login click; the game has to sign in by itself
        // within the waits.
        Title(1, false);
        Run("wait 5");
        Assert.NotNull(Sent("m_xml_gameinfo.php"));
        Assert.Equal("LobbyScene", Engine.LoadedScene);
        // 5,000 is a new server player's coin count, since Fresh creates the server's player anew.
        Assert.Contains("UILabel label_coin: 5,000", Screen());
    }

    [Fact]
    public void J3_J21_ATitleLoginThatFailedIsSentAgainOnRetry()
    {
        Title();
        Harness.StopServer();
        try
        {
            // The login request fails while the server is stopped.
            Run("click MainScene onLoginBtnClick btn_facebooklogin", "wait 2");
            Assert.Contains("prefab Popup/15_connectionlost", Screen());
        }
        finally { Harness.StartServer(); }
        // Retrying after the restart sends the login again and reaches the lobby.
        Run("click Popup clickConn conn_retry", "wait 6");
        Assert.NotNull(Sent("m_xml_gameinfo.php"));
        Assert.Equal("LobbyScene", Engine.LoadedScene);
        Assert.Contains("UILabel label_coin: 5,000", Screen());
    }

    [Fact]
    public void J12_J22_ALevelStartedOnlineIsBuiltFromGameStartsMapAndPaysTheServersPrice()
    {
        // The server's level table is a copy, changed after the login: GAME_START's level 1 then
        // opens with a 12 where the level table the client holds has a 5.
        string option = Path.Combine(Path.GetTempPath(), "option-" + Guid.NewGuid().ToString("N") + ".xml");
        // The copy lets the level table be edited without touching the shared option file. The
        // server is restarted on the same port, so the game, already pointed at that port, uses
        // the copy.
        File.Copy(SolitaireServer.Server.FindOptionXml(), option);
        Harness.StopServer();
        Harness.Server = new SolitaireServer.Server(option);
        Harness.Server.Start(Harness.Port);
        try
        {
            Online(5);
            // The file is rewritten after the login, so the client keeps the old level table: the
            // fourth map value of level 1 goes from 5 to 12.
            File.WriteAllText(option, File.ReadAllText(option).Replace("level=\"1\" map_data=\"1^3^3^5^", "level=\"1\" map_data=\"1^3^3^12^"));
            Board.Ball(1);
            // The chosen booster shows up in the start request as special_ball_1 equal to 1.
            Run("click Popup LevelClick level_item0");      // a booster (2000 coins)
            Board.Go();
            SolitaireServer.Request start = Sent("m_xml_game_start.php");
            Assert.Equal("1", start["gid"]);
            Assert.Equal("1", start["special_ball_1"]);
            // A value of 12 shows that the board came from the start reply's map and not from the
            // client's table, where the value is 5.
            Assert.Equal(12, Board.Card(0).m_value);
            Assert.Equal(18, Game.m_card.Count);
            Assert.Equal("session-1", GLOBAL_SM.session_key);
            // 5000 coins from the server, less 2000 for the booster.
            Assert.Equal(5000 - 2000, GLOBAL_SM.coinCnt);
            Assert.Equal(4, GLOBAL_SM.lifeCnt);
            Assert.Equal(4, Harness.Server.Player.Life);
        }
        finally { Harness.StopServer(); Harness.StartServer(); File.Delete(option); }
    }

    [Fact]
    public void J27_AnItemUsedOnlineIsCountedByTheServer()
    {
        Online(28);
        Board.Ball(1);
        Board.Go();
        Harness.Server.Player.Items[5] = 7;             // the server's count, not the 3 the level began with
        Board.Use("item_hammer", 0);
        Assert.True(Board.Gone(0));
        // The use request names item 5, the slot whose server count is set above.
        Assert.Equal("5", Sent("m_xml_use_item.php")["target_id"]);
        Assert.Equal(6, Harness.Server.Player.Items[5]);
        // Using the hammer takes the server's count from 7 to 6, and the client's in-game count
        // follows the server's.
        Assert.Equal(6, SHOP.INGAME_ITEM_COUNT[SHOP.HAMMER]);
    }

    [Fact]
    public void J7_AResultPostedOnlineTakesJewelsCoinsStarsAndRankFromTheReply()
    {
        Online();
        Board.Ball(1);
        Board.Go();
        Harness.Server.Player.Jewel = 77;               // spent elsewhere meanwhile
        // TouchCheat clears the level; the wait covers the result post and the return to the
        // lobby.
        Run("click Popup TouchCheat", "wait 10");
        SolitaireServer.Request end = Sent("m_xml_game_end.php");
        Assert.Equal("success", end["result"]);
        Assert.Equal("session-1", end["session_key"]);
        Assert.Equal("LobbyScene", Engine.LoadedScene);
        Assert.Equal(GAME_STATE.POPUP_CLEARPOPUP, GLOBAL_SM.popup_idx);
        // Jewels come from the reply (77), not from the count the client held.
        Assert.Equal(77, Board.Jewels);
        Assert.Equal(5000 + 200, GLOBAL_SM.coinCnt);    // three new stars
        Assert.Equal(200, GLOBAL_SM.rewardCnt);
        Assert.Equal(3, GLOBAL_SM.myInfo.star);
        Assert.Equal(2, GLOBAL_SM.max_level);
        Assert.Equal(GLOBAL_SM.myUID, c_xmlLoad.rankInfoObj[0][0]["uid"]);   // first on level 1, above the friends
        // The best score in the ranking is the score that was posted.
        Assert.Equal(end["score"], c_xmlLoad.rankInfoObj[0][0]["best_score"]);
        Assert.Contains("UILabel label_coin: 5,200", Screen());
    }

    [Fact]
    public void J7_J21_AResultWhosePostFailedIsSentAgainAndGivesOneLifeBack()
    {
        Online();
        Board.Ball(1);
        Board.Go();
        // Lives are noted after the level start has spent one.
        int lives = GLOBAL_SM.lifeCnt;
        StopServer();
        // The result post fails while the server is down; the restart and the wait that follows
        // let it be sent again.
        try { Run("click Popup TouchCheat", "wait 10"); }
        finally { StartServer(); }
        Run("wait 6");
        Assert.Equal("LobbyScene", Engine.LoadedScene);
        Assert.Equal(lives + 1, GLOBAL_SM.lifeCnt);      // one life back, however often the post was sent again
    }

    [Fact]
    public void J8_AGuestLogsInFromTheLevelsResultIntoTheServersLobby()
    {
        Title();
        Run("click MainScene onPlayBtnClick btn_guest", "wait 5");
        Board.Ball(1);
        Board.Go();
        Run("click Popup TouchCheat", "wait 10");
        Assert.Equal(GAME_STATE.POPUP_CLEARPOPUP, GLOBAL_SM.popup_idx);
        // As a guest, the clear pays 200 on top of the guest's 10000 coins.
        Assert.Equal(10000 + 200, GLOBAL_SM.coinCnt);
        Run("click Popup SettingClick lobby_login", "wait 6");
        Assert.NotNull(Sent("m_xml_gameinfo.php"));
        Assert.Equal("LobbyScene", Engine.LoadedScene);
        Assert.True(GLOBAL_SM.bLogin);
        // Logging in replaces the guest's coins and level with the server profile's 5000 and 1.
        Assert.Equal(5000, GLOBAL_SM.coinCnt);
        Assert.Equal(1, GLOBAL_SM.max_level);
        Assert.Contains("UILabel label_coin: 5,000", Screen());
        Assert.Contains("prefab Popup/09_messagecenter", Screen());
    }

    [Fact]
    public void J8_J21_ALoginFromTheLobbyThatFailsWhileTheOptionsCloseShowsTheLostConnectionThenRetries()
    {
        Title();
        Run("click MainScene onPlayBtnClick btn_guest", "wait 5");
        ClosePopups();
        Harness.StopServer();
        try
        {
            // Opens the options and logs in from there; the request fails while the options are
            // closing.
            Run("click Lobby clickOption btn_option", "wait 1", "click Popup SettingClick setting_login", "wait 2");
            Assert.Contains("prefab Popup/15_connectionlost", Screen());
        }
        finally { Harness.StartServer(); }
        Run("click Popup clickConn conn_retry", "wait 6");
        Assert.Equal("LobbyScene", Engine.LoadedScene);
        Assert.True(GLOBAL_SM.bLogin);
        Assert.Equal(5000, GLOBAL_SM.coinCnt);
    }

    [Fact]
    public void J9_LogoutBringsBackTheGuestsOwnSave()
    {
        Title();
        Run("click MainScene onPlayBtnClick btn_guest", "wait 5");
        // A guest save with level 3 and 1,234 coins is written, then the next run logs in over it.
        GLOBAL_SM.max_level = 3;
        GLOBAL_SM.coinCnt = 1234;
        GLOBAL_SM.localGameInfo[0] = new System.Collections.Generic.Dictionary<string, int> { { "score", 5000 }, { "star", 3 } };
        c_data.saveLocalGameData();
        Title(1, false);
        Run("click MainScene onLoginBtnClick btn_facebooklogin", "wait 6");
        ClosePopups();
        // While signed in, the server's coins replace the save's.
        Assert.Equal(5000, GLOBAL_SM.coinCnt);
        Run("click Lobby clickOption btn_option", "wait 1", "click Popup SettingClick setting_logout", "wait 4");
        Assert.Equal("LobbyScene", Engine.LoadedScene);
        Assert.False(GLOBAL_SM.bLogin);
        Assert.False(c_FaceBook.checkFacebookLogin());
        // After logout the guest's own save is back: level 3, 1,234 coins, a three-star level 1
        // and no friend list.
        Assert.Equal(3, GLOBAL_SM.max_level);
        string s = Screen();
        Assert.Contains("UILabel label_coin: 1,234", s);
        Assert.Contains("UISprite level_bg1: btn_LevelBall", s);
        Assert.Contains("UILabel star_reward0_01: 3/5", s);
        Assert.DoesNotContain("robby_frd_list_cell", s);
    }

    [Fact]
    public void J32_WithTheServerDownALevelIsQueuedAndSyncedOnceARequestIsAnsweredAgain()
    {
        Online();
        Harness.StopServer();
        try
        {
            Run("click Lobby clickRankCoin t_1", "wait 1");
            Assert.Contains("prefab Popup/15_connectionlost", Screen());
            // The failed request marks the game offline.
            Assert.False(GLOBAL_SM.bNetConn);
            // Escape closes the lost-connection popup without a retry.
            Run("key Escape", "wait 1");                // play goes on offline
            Board.Ball(1);
            Board.Go();                                 // the start is queued: no GAME_START, the level table's map
            // The value 5 comes from the level table, since no start reply supplied a map.
            Assert.Equal(5, Board.Card(0).m_value);
            Run("click Popup TouchCheat", "wait 10");   // the result is queued too
            Assert.Equal("LobbyScene", Engine.LoadedScene);
            Assert.Equal(2, GLOBAL_SM.max_level);
        }
        finally { Harness.StartServer(); }
        // The restarted Server is a new object, so an empty log shows that nothing has been sent
        // since the restart.
        Assert.Empty(Harness.Server.Requests);
        // Closes the result popups so that the lobby takes the next click.
        Run("click Popup ClosePopup", "wait 4", "click Popup ClosePopup", "wait 1");
        // The first request answered after the outage also sends the queued sync.
        Run("click Lobby clickRankCoin t_2", "wait 2");
        Assert.True(GLOBAL_SM.bNetConn);
        SolitaireServer.Request sync = Sent("m_game_sync.php");
        // The sync carries the queued start and end as JSON fields alongside the common login
        // data.
        Assert.Contains("\"access_token\":\"TEST_ACCESS_TOKEN\"", sync["COMMON"]);
        Assert.Contains("\"gid\":1", sync["GAME_START"]);
        Assert.Contains("\"result\":\"success\"", sync["GAME_END"]);
        // The server has applied the synced clear: level 2 reached and a best of 3 stars on level
        // 1.
        Assert.Equal(2, Harness.Server.Player.Level);
        Assert.Equal(3, Harness.Server.Player.Best[1].stars);
    }

    [Fact]
    public void J33_TheCoinCardShareIsPostedAsAnOpenGraphStory()
    {
        Online();
        // Takes the free coin card and then shares it; the share reaches the server with the login
        // token.
        Run("click Lobby clickCoinCard", "wait 1", "click Popup CoinCardClick coincard_free_1", "wait 4");
        Run("click Popup CoinCardClick coincard_share", "wait 1");
        Assert.Equal("TEST_ACCESS_TOKEN", Sent("opengraph.php")["access_token"]);
    }
}
