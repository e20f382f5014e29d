/*
 * Plays single levels from start to result through the shared Board helpers, then checks the
 * game's statics (GAME_STATE, GLOBAL_SM, SHOP) and the live Game objects. Most tests call
 * Board.Play or Board.Lobby first, act with taps, draws and item uses, and advance time with
 * Board.Wait or a sleep command before asserting, since fail and clear states only appear after
 * their popups run. All classes share the "engine" collection, so xUnit runs them one at a time.
 * Dispose calls Board.Leave after each test so the next one starts from a fresh level.
 */
using game.define;
using UnityEngine;
using Xunit;

/// <summary>A level from the lobby to its result, as a guest (J12, J22-J31, J7), and the board's rules.</summary>
[Collection("engine")]
public class LevelTests : System.IDisposable
{
    /// <summary>
    /// xUnit builds a new instance per test and disposes it afterwards, so Board.Leave runs after
    /// every test, including failed ones.
    /// </summary>
    public void Dispose() { Board.Leave(); }

    [Fact]
    public void J12_LevelBallBoostersAndGotoGameSpendALife()
    {
        Board.Lobby();
        Board.Cleared(24);                              // three boosters open, two chosen:
        GLOBAL_SM.bSuggestion_cnt1 = 2;                 // the third start goes through the suggestion step
        Board.Ball(1);
        Board.Run("click Popup LevelClick level_item0");
        Board.Run("click Popup LevelClick level_item1");
        // The first two booster slots hold the two chosen booster ids and the unused slots stay 0.
        Assert.Equal(new[] { 1, 2, 0, 0 }, GAME_STATE.MAGIC_TOOL_IID);
        Board.Go();
        // A guest starts with 10000 coins, and the two chosen boosters cost 2000 and 3000, leaving
        // 5000.
        Assert.Equal(10000 - 2000 - 3000, GLOBAL_SM.coinCnt);
        // Starting a level spends one life of five; the won-level test shows it coming back as 5.
        Assert.Equal(4, GLOBAL_SM.lifeCnt);
        Assert.Equal(1, Game.C_gameData.m_currLevel);
        // Level 1's deck is 20 on a plain start, as J22 computes, so the booster's five extra
        // cards give 25.
        Assert.Equal(25, Board.Deck);                  // +5 cards
        Assert.True(Game.spJoker2.activeSelf);          // a second joker
    }

    [Fact]
    public void J22_BoardIsBuiltFromTheMapStringWhereTapsLookForIt()
    {
        Board.Play(1, 1);
        Assert.Equal(18, Game.m_card.Count);
        // Board values run in rank order and wrap from 13 back to 1, so the board checks its cards
        // against this fixed layout.
        Assert.Equal(new[] { 5, 6, 7, 8, 9, 10, 11, 12, 13, 1, 2, 3, 4, 5, 6, 7, 8, 9 }, Game.m_card.ConvertAll(c => c.m_value).ToArray());
        Assert.Equal(3, Game.m_card.FindAll(c => c.m_isMissionCard).Count);
        Assert.Equal(7, Board.Open);                    // a first play of level 1 opens on 7
        // Worked: 39 cards in three suits, less 18 on the board and 1 open, leaves 20 in the deck.
        Assert.Equal(3 * 13 - 18 - 1, Board.Deck);       // three suits less the fixed board values and the open card
        for (int i = 0; i < 18; i++)
        {
            Vector3 p = Game.spMapCards[i].transform.localPosition;
            // Each sprite's position must equal the map entry's x and y converted by Board.X and
            // Board.Y, to three decimal places.
            Assert.Equal(Board.X(Game.m_cardDataArr[i].x), p.x, 3);
            Assert.Equal(Board.Y(Game.m_cardDataArr[i].y), p.y, 3);
        }
        // Slot 0 sits in the front row and is free, while slots 9 and 15 are still covered.
        Assert.True(Board.Free(0) && !Board.Free(9) && !Board.Free(15));
    }

    [Fact]
    public void J23_J24_AMatchMovesScoresAndCombos_AMissShakes_ADrawEndsTheCombo()
    {
        Board.Play(1, 1);
        Board.Tap(3);                                   // 8 on 7
        Assert.True(Board.Gone(3));
        Assert.Equal(8, Board.Open);
        Assert.Equal(100, Game.C_gameData.getscore());
        Board.Tap(4);                                   // 9 on 8: 100 + 50 x combo 1
        // The second match adds 100 + 50 × 1 = 150 onto the first 100, and the combo count rises
        // to 2.
        Assert.Equal(250, Game.C_gameData.getscore());
        Assert.Equal(2, Game.C_gameData.getcombo());
        // 5 and 9 are four ranks apart, so the tap is refused: the card shakes and the score stays
        // at 250.
        Board.Tap(0);                                   // 5 on 9: a miss
        Assert.False(Board.Gone(0));
        Assert.True(Board.Card(0).IS_PLAYING_SWING_MOTION);
        Assert.Equal(250, Game.C_gameData.getscore());
        Board.Tap(9);                                   // a covered card
        Assert.False(Board.Gone(9));
        int deck = Board.Deck;
        Board.Draw();
        Assert.Equal(deck - 1, Board.Deck);
        // A draw resets the running combo to 0, but m_bestCombo keeps the peak of 2.
        Assert.Equal(0, Game.C_gameData.getcombo());
        Assert.Equal(2, Game.C_gameData.m_bestCombo);

        // The static flag is restored in finally, because later tests in the same collection
        // expect the next-card skill to be on.
        CONST_VALUE.NEXT_CARD_SKILL = false;            // a build without the next-card skill has no NextCard
        Game.m_NextCard = null;
        try
        {
            Board.Play(1, 1);
            deck = Board.Deck;
            Board.Draw();
            Assert.Equal(deck - 1, Board.Deck);
        }
        finally { CONST_VALUE.NEXT_CARD_SKILL = true; }
    }

    [Fact]
    public void J25_TheJokerMakesTheOpenCardWild_AnotherIsBoughtWithJewels()
    {
        Board.Play(1, 1);
        Board.Joker();
        Assert.Equal(CardCommon.CARD_NUMBER_JOKER, Board.Open);
        Assert.False(Game.spJoker.activeSelf);
        Board.Tap(0);                                   // 5 on the joker
        Assert.True(Board.Gone(0));
        Assert.True(Game.C_jokerWindow.btn_buyjoker.activeSelf);
        Board.Item("Ingame_joker");
        // A guest starts with 10 jewels, and the in-game joker is priced at INGAME_ITEM_PRICE[3].
        Assert.Equal(10 - SHOP.INGAME_ITEM_PRICE[3], Board.Jewels);
        Assert.True(Game.spJoker.activeSelf);
        Board.Joker();
        Assert.Equal(CardCommon.CARD_NUMBER_JOKER, Board.Open);
    }

    [Fact]
    public void J26_AHoldSlotParksTheOpenCardAndPlaysItBack()
    {
        Board.Play(1, 1);
        Board.Tap(3);                                   // 8 on 7
        Board.Hold();                                   // 8 parked, 7 open again
        Assert.Equal(7, Board.Open);
        Assert.Equal(8, Game.C_holdCardWindow.m_holdAreaArr[0].m_holdCard.m_value);
        Board.Tap(1);                                   // 6 on 7
        Board.Hold();                                   // 8 back on top
        Assert.Equal(8, Board.Open);
        Assert.True(Game.spHoldLock.activeSelf);         // the slot is spent
    }

    [Fact]
    public void J27_HammerWandAndMagnet_AGuestsAreLocalAndBoughtWithJewels()
    {
        Board.Play(1, 28);
        Board.Use("item_hammer", 0);                    // 5 goes, whatever the open card
        Assert.True(Board.Gone(0));
        Board.Use("item_wand", 1);                      // 6 becomes one off the open card
        Assert.True(SolitaireUtil.CheckOneDifference(Board.Card(1), Game.C_shuffleCard));
        Board.Use("item_mag", 8);                       // 13 goes onto the open pile
        Assert.True(Board.Gone(8));
        Assert.Equal(13, Board.Open);
        // Each item was used once, and all three counts now read 2.
        Assert.Equal(new[] { 2, 2, 2 }, SHOP.INGAME_ITEM_COUNT);

        SHOP.INGAME_ITEM_COUNT[SHOP.HAMMER] = 0;
        // InGameItemCountSetting is called after the count changes, so that the in-game item
        // display and tap handling see zero hammers.
        Game.InGameItemCountSetting();
        // jewelCnt holds an encoded value, so it is set through encryptionInt; Board.Jewels reads
        // the plain number back.
        GLOBAL_SM.jewelCnt = EncryptedPlayerPrefs.encryptionInt(50);
        Board.Item("item_hammer");                      // none left: the buy popup
        Assert.Equal(GAME_STATE.POPUP_ITEMBUYPOPUP, GLOBAL_SM.popup_idx);
        Board.Run("click Popup clickInGameItem");
        Board.Wait(1);
        Assert.Equal(50 - SHOP.INGAME_ITEM_PRICE[0], Board.Jewels);
        // One purchase adds three hammers to the empty count, and 50 jewels less the hammer price
        // remain.
        Assert.Equal(3, SHOP.INGAME_ITEM_COUNT[SHOP.HAMMER]);
    }

    [Fact]
    public void J28_UndoTakesBackTheLastMoveForJewels()
    {
        Board.Play(1, 1);
        Board.Tap(3);                                   // 8 on 7
        Board.Tap(4);                                   // 9 on 8
        Assert.True(Game.C_undoWindow.m_flUndo.activeSelf);
        Board.Item("Ingame_undo");
        Assert.False(Board.Gone(4));
        Assert.Equal(8, Board.Open);
        // Undo is priced at INGAME_ITEM_PRICE[5], taken from the guest's 10 jewels.
        Assert.Equal(10 - SHOP.INGAME_ITEM_PRICE[5], Board.Jewels);
        Board.Tap(4);                                   // and it plays again
        Assert.True(Board.Gone(4));
    }

    /// <summary>Level 1 played into a dead end: every card drawn, the joker on 13, the front row down, the middle left down to 1.</summary>
    static void RunOutOfCards()
    {
        Board.Play(1, 1);
        while (Board.Deck > 0) Board.Draw();
        Board.Joker();
        Board.Tap(8);
        Board.PlayOut();
        Board.Wait(2);
        // The empty-deck fail state is only checked after waiting, and the continue popup must
        // exist before the callers click its buttons.
        Assert.Equal(GAME_STATE.GAME_FAIL_CARD_EMPTY, GAME_STATE.CURRENT_STATE);
        Assert.NotNull(Game.C_messageWindow.C_messageContinue.ContinuePopup);
    }

    [Fact]
    public void J29_ContinueBuysTenCards()
    {
        RunOutOfCards();
        Board.Run("click tk2dCamera clickIngamePopup Ingame_pluscard");
        Board.Wait(2);
        // Continuing refills the empty deck with exactly 10 cards for INGAME_ITEM_PRICE[4] jewels.
        Assert.Equal(10, Board.Deck);
        Assert.Equal(10 - SHOP.INGAME_ITEM_PRICE[4], Board.Jewels);
        // The continue popup is gone and the slide flag is cleared, so the draw that follows is
        // accepted and the deck drops from 10 to 9.
        Assert.True(Game.C_messageWindow.C_messageContinue.ContinuePopup == null);
        Assert.False(Game.b_SlidePopup);
        Board.Draw();
        Assert.Equal(9, Board.Deck);
    }

    [Fact]
    public void J29_J30_J7_GivingUpLosesTheLevel_TheLobbyShowsTheFail()
    {
        RunOutOfCards();
        Board.Run("click tk2dCamera clickIngamePopup Ingame_p_giveup");
        Board.Wait(3);
        Assert.Equal("LobbyScene", Engine.LoadedScene);
        Assert.Null(Game.C_gameData);                    // the level torn down
        Assert.Equal(GAME_STATE.POPUP_FAIL, GLOBAL_SM.popup_idx);
        // Giving up leaves max_level at 1 and coins at 10000, and the life spent on the start is
        // not returned (4).
        Assert.Equal(1, GLOBAL_SM.max_level);
        Assert.Equal(4, GLOBAL_SM.lifeCnt);
        Assert.Equal(10000, GLOBAL_SM.coinCnt);
    }

    [Fact]
    public void J30_TheTimeGoalCountsDownInRealSeconds_AtZeroTheLevelFails_ClearedInTimeItWins()
    {
        Board.Lobby();
        Board.Cleared(28);                               // the in-game items open
        // gameInfoObj is indexed from zero, so index 3 holds level 4; its goal is a string of
        // seconds, here 2.
        c_xmlLoad.gameInfoObj[3]["mission_time"] = "2";  // level 4's goal, made short
        Board.Ball(4);
        Board.Go();
        // Sleeping 3 real seconds outruns the 2-second goal, so the timer label shows 0:00 and the
        // fail code is the time fail.
        Board.Run("sleep 3");
        Assert.Contains("UILabel board_mission/02/label_time: 0:00", Harness.Screen());
        Assert.Equal(GameCommon.MISSION_FAIL_TIME, Game.C_gameData.m_FailCode);
        Assert.Contains("prefab ingame_popup/02_02_gameover", Harness.Screen());
        Board.Wait(6);
        Assert.Equal("LobbyScene", Engine.LoadedScene);
        Assert.Equal(GAME_STATE.POPUP_FAIL, GLOBAL_SM.popup_idx);
        Assert.Equal(4, GLOBAL_SM.lifeCnt);

        Harness.ClosePopups();
        c_xmlLoad.gameInfoObj[3]["mission_time"] = "20";   // 18 hammer uses take up to 12 real seconds here
        Board.Ball(4);
        Board.Go();
        // With 99 hammers the count cannot run out over the 18 uses in the loop below.
        SHOP.INGAME_ITEM_COUNT[SHOP.HAMMER] = 99;
        Game.InGameItemCountSetting();
        for (int i = 0; i < 18; i++) Board.Use("item_hammer", i);    // the target cards too, in time
        Assert.True(Game.b_finish);
        // Sleeping past the 20-second goal after b_finish is set must still end on the clear
        // popup, not a time fail.
        Board.Run("sleep 20");                           // the end of the level outlasts the goal
        Board.Wait(12);
        Assert.Equal(GAME_STATE.POPUP_CLEARPOPUP, GLOBAL_SM.popup_idx);
    }

    [Fact]
    public void J30_J7_AWonLevelGivesStarsBySuccessPopupAndTheGuestSave()
    {
        Board.Play(1, 1);
        Board.PlayOut();
        Assert.True(Game.b_finish);
        Board.Wait(6);                                   // the deck and jokers left score, the success popup
        Assert.Equal(GAME_STATE.GAME_CLEAR, GAME_STATE.CURRENT_STATE);
        int score = GAME_STATE.CURRENT_SCORE;
        // The asserted bound of at least 4500 comes with the full three stars on the score gauge.
        Assert.True(score >= 4500);
        Assert.Equal(3, Game.C_scoreGaugeWindow.m_currStarPoint);
        Board.Wait(6);
        Assert.Equal("LobbyScene", Engine.LoadedScene);
        Assert.Equal(GAME_STATE.POPUP_CLEARPOPUP, GLOBAL_SM.popup_idx);
        Assert.Equal(2, GLOBAL_SM.max_level);
        Assert.Equal(5, GLOBAL_SM.lifeCnt);              // the life spent comes back
        // Reaching three new stars adds 200 coins to the guest's 10000.
        Assert.Equal(10000 + 200, GLOBAL_SM.coinCnt);    // three new stars
        // localGameInfo is indexed from zero, so entry 0 is level 1; the guest save also writes
        // its "1star" and "max_level" keys.
        Assert.Equal(3, GLOBAL_SM.localGameInfo[0]["star"]);
        Assert.Equal(score, GLOBAL_SM.localGameInfo[0]["score"]);
        Assert.Equal(3, EncryptedPlayerPrefs.GetInt("1star"));
        Assert.Equal(2, EncryptedPlayerPrefs.GetInt("max_level"));
    }

    [Fact]
    public void J31_TheCheatsWinTheLevel()
    {
        Board.Play(1, 1);
        Board.Run("click Popup TouchCheat");
        // The cheat sets the score to 12345 and wins the level after the wait.
        Assert.Equal(12345, Game.C_gameData.getscore());
        Board.Wait(8);
        Assert.Equal("LobbyScene", Engine.LoadedScene);
        Assert.Equal(2, GLOBAL_SM.max_level);
        // Closing the clear popup is followed by the play popup with select_level moved on to 2.
        Board.Run("click Popup ClosePopup");          // the clear popup; the next level's play popup follows
        Board.Wait(4);
        Assert.Equal(GAME_STATE.POPUP_PLAYPOPUP, GLOBAL_SM.popup_idx);
        Assert.Equal(2, GLOBAL_SM.select_level);
        Board.Go();
        // This speed click clears level 2 at once, as GAME_CLEAR is checked straight away, with no
        // wait first.
        Board.Run("click tk2dCamera clickSpeed level2");
        Assert.Equal(GAME_STATE.GAME_CLEAR, GAME_STATE.CURRENT_STATE);
        Board.Wait(8);
        Assert.Equal(3, GLOBAL_SM.max_level);
        Assert.Equal(3, GLOBAL_SM.localGameInfo[1]["star"]);
    }

    [Fact]
    public void ARankOneAboveOrBelowMatches_13And1Wrap_TheJokerMatchesAll()
    {
        CardData open = new CardData { m_value = 13 };
        // Ranks one apart match, and 13 and 1 count as neighbours in both directions; equal ranks
        // (13 on 13) and ranks two apart (11 on 13) do not.
        Assert.True(SolitaireUtil.CheckOneDifference(new CardData { m_value = 12 }, open));
        Assert.True(SolitaireUtil.CheckOneDifference(new CardData { m_value = 1 }, open));
        Assert.False(SolitaireUtil.CheckOneDifference(new CardData { m_value = 13 }, open));
        Assert.False(SolitaireUtil.CheckOneDifference(new CardData { m_value = 11 }, open));
        open.m_value = 1;
        Assert.True(SolitaireUtil.CheckOneDifference(new CardData { m_value = 13 }, open));
        Assert.True(SolitaireUtil.CheckOneDifference(new CardData { m_value = 2 }, open));
        open.m_value = CardCommon.CARD_NUMBER_JOKER;
        Assert.True(SolitaireUtil.CheckOneDifference(new CardData { m_value = 6 }, open));
        // The joker matches any plain rank, but a card under a hat does not match even the joker.
        Assert.False(SolitaireUtil.CheckOneDifference(new CardData { m_value = 6, isHat = true }, open));
    }

    [Fact]
    public void ACardIsFreeOnceNoHigherCardTouchesIt_TheComboRaisesTheScore()
    {
        Board.Play(1, 28);
        // Card 9 stays covered until both covering cards, 0 and 1, are hammered.
        Assert.False(Board.Free(9));                     // 1 under the 5 and the 6
        Board.Use("item_hammer", 0);
        Assert.False(Board.Free(9));
        Board.Use("item_hammer", 1);
        Assert.True(Board.Free(9));
        Assert.False(Board.Free(15));                    // the peak still under the 2

        Game.C_gameData.addCombo(true);
        int before = Game.C_gameData.getscore();
        // With one combo added, successive addScore calls return 100, 150 and 200.
        Assert.Equal(100, Game.C_gameData.addScore());
        Assert.Equal(150, Game.C_gameData.addScore());
        Assert.Equal(200, Game.C_gameData.addScore());
        Game.C_gameData.m_IsMultiply = true;
        // With m_IsMultiply set, the next value of 250 becomes 300; the total gained is 100 + 150
        // + 200 + 300 = 750.
        Assert.Equal(300, Game.C_gameData.addScore());   // 250 x 1.2
        Assert.Equal(before + 750, Game.C_gameData.getscore());
    }

    [Fact]
    public void AllTargetCardsWithoutTheComboMissionFailTheLevel()
    {
        Board.Play(3, 3);                                // 3 target cards, a 5 streak to make
        foreach (int i in new[] { 15, 16, 17 }) Game.m_card[i].saveremoveable(false);
        // A best combo of 4 is one short of the level's 5-streak goal, so the mission check fails
        // even with the target cards dealt with.
        Game.C_gameData.m_bestCombo = 4;
        Assert.False(Game.C_missionInfoWindow.checkMissionSuccess());
        Game.s_util.CheckMissonClear();
        // The combo fail state and its game over popup only appear after the wait; the lobby then
        // shows the fail popup.
        Board.Wait(1.5f);
        Assert.Equal(GAME_STATE.GAME_FAIL_COMBO, GAME_STATE.CURRENT_STATE);
        Assert.Equal(GameCommon.MISSION_FAIL_COMBO, Game.C_gameData.m_FailCode);
        Assert.NotNull(Game.C_messageWindow.StartPopup);  // the game over popup
        Board.Wait(4);
        Assert.Equal("LobbyScene", Engine.LoadedScene);
        Assert.Equal(GAME_STATE.POPUP_FAIL, GLOBAL_SM.popup_idx);
    }
}
