/*
 * Drives the lobby popups through the Player by named clicks, either as a guest or signed in
 * against the in-process server. Each test calls Lobby first, which resets everything, sets the
 * server player's starting level, skips the intro and clicks through the title. Click runs one
 * command and then advances frames so the popup's effects settle. The checks read GLOBAL_SM, the
 * screen dump via Shown, the server player's record, and the requests captured by Sent. Dispose
 * puts back the intro index, the event flags and the pending in-app purchases for the next test.
 */
using System;
using System.IO;
using System.Linq;
using Facebook.Unity;
using game.define;
using UnityEngine;
using Xunit;
using static Harness;

/// <summary>
/// The lobby popups (J13-J17, J19), each opened by its click from the Player, as a guest (local
/// data) or online (sign-in stand-in and the in-process server stand-in).
/// </summary>
[Collection("engine")]
public class LobbyPopupTests : IDisposable
{
    /// <summary>
    /// Field initializers run once per test instance, so this holds the intro index as it was
    /// before this test changed it.
    /// </summary>
    readonly int introIdx = GLOBAL_SM.bIntroIdx;

    // What these tests turn on is turned off again for the next test.
    public void Dispose()
    {
        GLOBAL_SM.bIntroIdx = introIdx;
        GLOBAL_SM.Halloween_Event = GLOBAL_SM.Thanks_Event = GLOBAL_SM.Christmas_Event = GLOBAL_SM.Valentineday_Event = false;
        GLOBAL_SM.Sync_Event = GLOBAL_SM.Patrick_Event = GLOBAL_SM.Jewel_Event = false;
        InAppManager.Pending.Clear();
    }

    // The title, then the lobby with its entry popups closed. Level 1's intro (J20) is skipped.
    static void Lobby(bool online, int level = 5, bool closeEntryPopups = true)
    {
        Harness.Fresh();
        Harness.Server.Player.StartAt(level);
        // An intro index of 5 skips level 1's intro, so the first lobby click is not caught by it.
        GLOBAL_SM.bIntroIdx = 5;
        Player.Start();
        Player.Frames(150);
        // The 300 frames let the lobby scene load before the sign-in state and the scene name are
        // checked.
        Click(online ? "MainScene onLoginBtnClick btn_facebooklogin" : "MainScene onPlayBtnClick btn_guest", 300);
        Assert.Equal(online, GLOBAL_SM.bLogin);
        Assert.Equal("LobbyScene", Engine.LoadedScene);
        if (closeEntryPopups) ClosePopups();
    }

    static void Click(string line, int frames = 30)
    {
        // The command's output is discarded, and the frames that follow let the click's popups and
        // requests finish.
        Player.Run("click " + line, TextWriter.Null);
        Player.Frames(frames);
    }

    /// <summary>
    /// Reads the text screen dump and looks for the popup's prefab line.
    /// </summary>
    static bool Shown(string popup) { return Player.Screen().Contains("prefab Popup/" + popup); }


    // A level played from the play popup and won (the in-game cheat), back to the lobby's clear popup.
    static void WinLevel()
    {
        Click("Popup DrawPlaypopup");
        Click("Popup gotoGame", 300);
        Assert.Equal("GameScene2", Engine.LoadedScene);
        // The cheat wins the level, and after 300 frames the lobby must show the clear popup.
        Click("Popup TouchCheat", 300);
        Assert.Equal("LobbyScene", Engine.LoadedScene);
        Assert.True(Shown("Playpopup2"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void J13_TheClearThatReachesFiveStarsOpensTheCoinBox(bool online)
    {
        Lobby(online, 1);
        WinLevel();
        Click("Popup ClosePopup", 150);
        WinLevel();
        // Two wins of three stars give 6 stars, which passes the zone's five, so the coin box
        // animation is flagged.
        Assert.True(GLOBAL_SM.bTboxAni);
        int coins = GLOBAL_SM.coinCnt;

        Click("Popup ClosePopup", 150);
        Assert.Equal(coins + 500, GLOBAL_SM.coinCnt);
        Assert.True(GLOBAL_SM.levelzone_tbox_opned[0][0]);
        // Only the signed-in run sends the star-key request; for a guest Sent returns null and the
        // ?[] lookup yields null.
        Assert.Equal(online ? "1" : null, Sent("m_xml_starkey.php")?["kid"]);
        if (online) Assert.Equal(GLOBAL_SM.coinCnt, Harness.Server.Player.Coin);
    }

    [Fact]
    public void J14_TheGateAfterLevelSixtyAsksFriendsBuysKeysWithJewelsAndOpens()
    {
        Lobby(true, 55);
        Harness.Server.Player.KeysOf(Harness.Server.Player.Zone).Add("1002");   // a friend's key for this zone's gate
        WinLevel();
        // The friend's key, added before the clear, is counted once in the key total.
        Assert.Equal(1, GLOBAL_SM.currentKeyCnt);       // the clear's reply counts it once

        Lobby(true, 61);
        Click("Lobby clickLock");
        Assert.True(Shown("07_Unlocknextstage"));           // past level 51 the keys are not free
        // From level 61 the gate asks for 3 keys at a price of 3.
        Assert.Contains("UILabel unlock_label_price: 3", Player.Screen());

        Click("Popup UnlockClick unlock_ask");
        Assert.Contains("to 1002,1003", FB.Calls.Last());
        // Asking friends sends an app request to both friends and a key request naming gate 6.
        Assert.Equal("6", Sent("m_key_request.php")["tid"]);

        GLOBAL_SM.jewelCnt = EncryptedPlayerPrefs.encryptionInt(2);
        Click("Lobby clickLock");
        Click("Popup UnlockClick unlock_buy");
        // With 2 jewels against a price of 3, buying is refused and the need-more-jewels popup
        // opens.
        Assert.Equal(GAME_STATE.POPUP_NEEDMOREJEWELS, GLOBAL_SM.popup_idx);
        ClosePopups();

        GLOBAL_SM.jewelCnt = EncryptedPlayerPrefs.encryptionInt(50);
        Click("Lobby clickLock");
        Click("Popup UnlockClick unlock_buy", 60);
        Assert.Equal("3", Sent("m_xml_exchange_jewel.php")["target_count"]);
        // 50 jewels less 3 leaves 47, both on the server and locally, and the key count reaches
        // the 3 needed.
        Assert.Equal(47, Harness.Server.Player.Jewel);
        Assert.Equal(47, Board.Jewels);
        Assert.Equal(3, GLOBAL_SM.currentKeyCnt);
        Assert.True(Shown("07_Unlocknextstage2"));

        Click("Popup ClosePopup");
        Board.Ball(53);                             // a level of a zone before, chosen last
        Click("Popup ClosePopup");
        Click("Lobby clickLock");
        Click("Popup UnlockClick unlock_open", 90);
        // Opening records gate 5 on the server, marks tBoxObj[5] as opened, and the server holds
        // 6000 coins.
        Assert.Contains(5, Harness.Server.Player.Gates);
        Assert.Equal("true", c_xmlLoad.tBoxObj[5]["opened"]);
        Assert.Equal(6000, Harness.Server.Player.Coin);
        Assert.True(Shown("03_congratulation"));
    }

    [Fact]
    public void J15_TheRankingCoinCollectsTheFriendBonusOnce()
    {
        Lobby(true);
        Click("Lobby clickRankCoin t_1", 60);
        Assert.Equal("1002", Sent("m_xml_collect_friend_bonus.php")["target_uid"]);
        Assert.Equal(5010, GLOBAL_SM.coinCnt);
        Assert.Equal(5010, Harness.Server.Player.Coin);
        Assert.Equal("normal", Sent("m_send_gift.php")["sendtype"]);

        Click("Lobby clickRankCoin t_1", 60);
        // A second collect leaves the server's coins unchanged, so the friend bonus pays only
        // once.
        Assert.Equal(5010, Harness.Server.Player.Coin);
    }

    [Fact]
    public void J16_TheMessageCenterAnswersMailThroughAppRequests()
    {
        // The entry popups are left open so the message center can be checked.
        Lobby(true, closeEntryPopups: false);
        Assert.True(Shown("09_messagecenter"));

        Click("Popup MessageClick mc_life_gave");
        Assert.Equal(6, GLOBAL_SM.lifeCnt);
        Assert.EndsWith("&to=1002", Sent("m_send_gift.php")["recvURL"]);
        Click("Popup MessageClick mc_key_send");
        Assert.Contains("1003=", Sent("m_key_send2.php")["serialized"]);
        Click("Popup MessageClick mc_invite", 60);
        Assert.EndsWith("&to=2001", Sent("m_invite.php")["recvURL"]);
        // After the life, the key and the invite are answered, no mail is left and the message
        // center closes.
        Assert.Equal(0, GLOBAL_SM.s_numOfMail);
        Assert.False(Shown("09_messagecenter"));

        ClosePopups();
        Click("Popup DrawPlaypopup");
        Click("Popup LevelClick level_item3");
        // Choosing the fourth booster slot opens the ask-cards popup rather than selecting it.
        Assert.True(Shown("22_askcards"));
        Click("Popup MessageClick ask_card");
        Assert.EndsWith("&to=1002,1003", Sent("m_xml_booster_send.php")["recvURL"]);
    }

    [Fact]
    public void J17_ShopsSpendJewelsAndTheJewelStoreStaysUnpaid()
    {
        Lobby(true);
        Click("Lobby clickCoinStore");
        Click("Popup ShopClick coinstore_0");
        // The first coin pack costs jewels and adds coins; the next purchase, lives, takes the
        // jewels from 41 to 33.
        Assert.Equal(41, Board.Jewels);
        Assert.Equal(15500, GLOBAL_SM.coinCnt);
        Click("Popup ClosePopup");

        Click("Lobby clickLifeStore");
        Click("Popup ShopClick lifestore_6");
        Assert.Equal(33, Board.Jewels);
        Assert.Equal(10, GLOBAL_SM.lifeCnt);
        Click("Popup ClosePopup");

        Click("Lobby clickMagicShop");
        Click("Popup ShopClick magicshop_0");      // 199 jewels: refused, "need more jewels" first
        Assert.True(Shown("06_youareoutof2"));
        Click("Popup NeedMoreClick gotoshop");
        Assert.True(Shown("12_jewelshop_event") || Shown("12_jewelshop"));

        int pending = InAppManager.Pending.Count;
        Click("Popup ShopClick jewelstore_0", 90);
        // The jewel store only queues an in-app purchase under its product key; jewels stay at 33
        // on both sides and no buy request is sent.
        Assert.Equal(pending + 1, InAppManager.Pending.Count);
        Assert.Equal("solitaire_jewel_01", InAppManager.Pending.Last().Key);
        Assert.Equal(33, Board.Jewels);
        Assert.Equal(33, Harness.Server.Player.Jewel);
        Assert.Null(Sent("m_xml_buy_jewel.php"));
    }

    [Fact]
    public void SpendingWithoutEnoughJewelsOrCoinsIsRefused()
    {
        Lobby(false);
        Assert.Equal(10, Board.Jewels);
        Click("Lobby clickCoinStore");
        // At 59 jewels against the guest's 10, the purchase is refused and both counts stay the
        // same.
        Click("Popup ShopClick coinstore_1");      // 59 jewels
        Assert.Equal(10, Board.Jewels);
        Assert.Equal(10000, GLOBAL_SM.coinCnt);
        Assert.True(Shown("06_youareoutof2"));
        // popupSequence keeps the coin shop queued behind the need-more popup.
        Assert.Equal(new[] { GAME_STATE.POPUP_COINSHOP }, GLOBAL_SM.popupSequence);
        ClosePopups();

        GLOBAL_SM.max_level = GLOBAL_SM.s_level = 61;    // at the gate after level 60, zones 0-5 open
        GLOBAL_SM.max_levelzone = 5;
        Click("Lobby clickLock");
        Assert.True(Shown("07_Unlocknextstage"));
        GLOBAL_SM.jewelCnt = EncryptedPlayerPrefs.encryptionInt(2);
        // Two jewels cannot pay for three keys, so nothing is spent and no key is added.
        Click("Popup UnlockClick unlock_buy");     // 3 keys, 3 jewels
        Assert.Equal(2, Board.Jewels);
        Assert.Equal(0, GLOBAL_SM.currentKeyCnt);
        Assert.Equal(GAME_STATE.POPUP_NEEDMOREJEWELS, GLOBAL_SM.popup_idx);
        ClosePopups();

        GLOBAL_SM.max_level = 5;
        GLOBAL_SM.coinCnt = 1000;
        GLOBAL_SM.bSuggestion_cnt1 = 2;
        Click("Popup DrawPlaypopup");
        Click("Popup gotoGame");
        Assert.True(Shown("01_suggestion01"));
        // With 1000 coins the suggested booster cannot be bought: no coins are taken, no booster
        // slot is filled, and the game does not start.
        Click("Popup SuggestionClick suggestion_tryit");
        Assert.Equal(1000, GLOBAL_SM.coinCnt);
        Assert.Equal(0, GAME_STATE.MAGIC_TOOL_IID[0]);
        Assert.Equal(GAME_STATE.POPUP_NEEDMORECOINS, GLOBAL_SM.popup_idx);
        Assert.Equal("LobbyScene", Engine.LoadedScene);
    }

    [Fact]
    public void J19_EventsOpenFromTheLobbyWhenTheServerTurnsThemOn()
    {
        // The variable is cleared in finally, so later tests start with the events off.
        Environment.SetEnvironmentVariable("SOLITAIRE_SERVER_EVENTS", "1");
        try
        {
            Lobby(true);
            foreach (var e in new[] { ("clickHalloween", "halloween_popup_02"), ("clickChristmas", "christmas_popup_01"),
                                      ("clickValentine", "valentine_popup_01"), ("clickSyncEvent", "sync_popup_01"),
                                      ("clickPatrickEvent", "patrick_popup_01") })
            {
                Click("Lobby " + e.Item1);
                Assert.True(Shown(e.Item2), e.Item2);
                Click("Popup ClosePopup");
            }

            // The thanksgiving popup acts on the server player's card count.
            Harness.Server.Player.ThanksCards = 5;
            Click("Lobby clickThanks");
            Assert.True(Shown("thanksgiving_popup_01"));
            Click("Popup Thanks_EventClick thanks_normalbox_open", 60);
            Assert.Equal("normal", Sent("m_xml_event_thanksgiving.php")["type"]);
            Assert.True(Shown("thanksgiving_popup_03"));
            Assert.Equal(5500, GLOBAL_SM.coinCnt);
            Click("Popup Thanks_EventClick thanks_finish_card", 60);
            Assert.NotNull(Sent("m_xml_event_thanksgiving_finish.php"));
            ClosePopups();

            Click("Lobby clickCoinCard");
            Assert.True(Shown("20_dailycoin"));
            Click("Popup CoinCardClick coincard_free_1", 60);
            Assert.Equal("1", Sent("m_xml_daily_card.php")["spin_type"]);
            // The coin card shows 200, and the total rises by 250 from 5500.
            Assert.Equal(5500 + 200 + 50, GLOBAL_SM.coinCnt);
            Assert.Contains("UILabel Popup/20_dailycoin/coincard_1/txt_coin: 200", Player.Screen());
            ClosePopups();

            // The Valentine popup from the queue: unchecked, "share" lets it show again (its own time).
            DateTime mobileEvent = GLOBAL_SM.m_eventTime = new DateTime(2000, 1, 1);
            Click("Popup DrawValentineDayInfo");
            Click("Popup ValentineDay_EventClick valentine_reward_check");
            Click("Popup ValentineDay_EventClick valentine_event_share");
            // Sharing sets the Valentine popup's own time to no later than now and leaves
            // m_eventTime at its earlier value.
            Assert.True(GLOBAL_SM.m_valentineTime <= DateTime.Now);
            Assert.Equal(mobileEvent, GLOBAL_SM.m_eventTime);

            GLOBAL_SM.bSetRating = false;
            // The rating flag is saved as false first, so the rating popup can open and rating_ok
            // can set it again.
            c_data.saveRating();
            Click("Popup DrawRating");
            Assert.True(Shown("Rating_popup"));
            Click("Popup RatingClick rating_ok");
            Assert.True(GLOBAL_SM.bSetRating);
            // Confirming opens the app's store page URL.
            Assert.Contains("details?id=com.dorteria.solitaire", Application.openedUrls.Last());
        }
        finally { Environment.SetEnvironmentVariable("SOLITAIRE_SERVER_EVENTS", null); }
    }
}
