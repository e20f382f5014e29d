using System.Linq;
using game.define;
using UnityEngine;
using Xunit;

/// <summary>
/// Each special card on the level of option.xml that holds it (J35), played through the Player as
/// a guest. Covering cards are cleared with the hammer and a card is made to match the open card
/// with the wand, so each rule shows whatever the deck holds.
/// </summary>
[Collection("engine")]
public class SpecialCardTests : System.IDisposable
{
    public void Dispose() { Board.Leave(); }

    /// <summary>The level, with plenty of items (a guest past level 27 has all three).</summary>
    static void Level(int level)
    {
        Board.Play(level, 28);
        SHOP.INGAME_ITEM_COUNT[SHOP.HAMMER] = SHOP.INGAME_ITEM_COUNT[SHOP.WAND] = SHOP.INGAME_ITEM_COUNT[SHOP.MAGNET] = 99;
        Game.InGameItemCountSetting();
    }

    static void Hammer(params int[] cards) { foreach (int i in cards) Board.Use("item_hammer", i); }
    /// <summary>The wand makes card i one off the open card, then it is tapped (a move, a turn).</summary>
    static void Play(int i) { Board.Use("item_wand", i); Board.Tap(i); }

    [Fact]
    public void LocksOpenOnlyOnceTheirKeysAreGone()
    {
        Level(3);                                        // lock 10 (key 2) under 1 and 2, its key 7
        Hammer(1, 2);
        Board.Joker();
        Board.Tap(10);
        Assert.False(Board.Gone(10));                    // the key is still on the board
        Hammer(7);
        Board.Tap(10);
        Assert.True(Board.Gone(10));

        Level(4);                                        // double lock 16 (two keys 3: cards 2 and 6)
        Hammer(3, 4, 5, 11, 12);
        Assert.True(Board.Free(16));
        Board.Joker();
        Board.Tap(16);
        Assert.False(Board.Gone(16));
        Hammer(2);
        Board.Tap(16);
        Assert.False(Board.Gone(16));                    // one of its two keys gone
        Hammer(6);
        Assert.True(((LockCard)Board.Card(16)).isUnlock);
        Board.Tap(16);
        Assert.True(Board.Gone(16));
    }

    [Fact]
    public void AMultiLifeCardTakesTwoMatches_AMultiComboCardAStreak()
    {
        Level(5);                                        // card 4 has two lives
        int deck = Board.Deck;
        Play(4);
        Assert.False(Board.Gone(4));
        Assert.Equal(1, ((MultiLifeCard)Board.Card(4)).m_lifeNum);
        Assert.Equal(deck - 1, Board.Deck);              // the first match turns the next card
        Play(4);
        Assert.True(Board.Gone(4));

        Level(6);                                        // peak 17 needs a streak of 3
        Hammer(6, 7, 8, 13, 14);
        Board.Draw();                                    // the streak ends
        Board.Joker();
        Board.Tap(17);
        Assert.False(Board.Gone(17));
        Hammer(0, 1, 2);                                 // a streak of 3
        Assert.Equal(3, Game.C_gameData.getcombo());
        Board.Tap(17);
        Assert.True(Board.Gone(17));
    }

    [Fact]
    public void ChangeCardsStepTheirRankEveryThreeTurns()
    {
        Level(7);                                        // 8 (front) and 5 (covered) go up
        for (int n = 0; n < 3; n++) Board.Draw();
        Assert.Equal(9, Board.Card(3).m_value);
        Assert.Equal(6, Board.Card(13).m_value);
        Assert.Equal(9, Game.spCardNum[3]);

        Level(8);                                        // change-reverse: 10 and 3 go down
        for (int n = 0; n < 3; n++) Board.Draw();
        Assert.Equal(9, Board.Card(5).m_value);
        Assert.Equal(2, Board.Card(11).m_value);
    }

    [Fact]
    public void AMummyTakesThreeTapsEachTurningACard_AJokerObstacleLeavesAJokerOpen()
    {
        Level(9);                                        // card 1, three wraps
        int deck = Board.Deck;
        for (int n = 3; n > 0; n--)
        {
            Assert.Equal(n, ((MummyCard)Board.Card(1))._mummyCount);
            Board.Tap(1);
        }
        Assert.Equal(0, ((MummyCard)Board.Card(1))._mummyCount);
        Assert.Equal(deck - 3, Board.Deck);
        Assert.False(Board.Gone(1));
        Board.Joker();                                   // (an item on a mummy turns a card too)
        Board.Tap(1);
        Assert.True(Board.Gone(1));

        Level(10);                                       // card 4 is a joker obstacle
        Play(4);
        Assert.True(Board.Gone(4));
        Assert.Equal(CardCommon.CARD_NUMBER_JOKER, Board.Open);
    }

    [Fact]
    public void ABombCountsDownEachTurnAndFailsAtZero_ItIsBoughtBackWithJewels()
    {
        Level(11);                                       // card 2, 5 turns
        for (int n = 4; n > 0; n--)
        {
            Board.Draw();
            Assert.Equal(n, ((BombCard)Board.Card(2)).m_bombCount);
        }
        Board.Draw();
        Assert.True(Game.b_GameStop);
        Board.Wait(3);
        Assert.Equal(GAME_STATE.GAME_FAIL_BOMB, GAME_STATE.CURRENT_STATE);
        Assert.Equal(GameCommon.MISSION_FAIL_BOMB, Game.C_gameData.m_FailCode);
        Assert.NotNull(Game.C_messageWindow.C_messageContinue.ContinuePopup);

        Board.Run("click tk2dCamera clickIngamePopup Ingame_p_bombbuy");
        Board.Wait(2);
        Assert.Equal(10 - SHOP.INGAME_ITEM_PRICE[3], Board.Jewels);
        Assert.Equal(5, ((BombCard)Board.Card(2)).m_bombCount);
        Assert.False(Game.b_GameStop || Game.b_PopupClick || Game.b_SlidePopup);
        Board.Draw();                                    // play goes on
        Assert.Equal(4, ((BombCard)Board.Card(2)).m_bombCount);
    }

    [Fact]
    public void AGoldCardScoresAThousandPlusTheCombo_APlusCardAddsCards()
    {
        Level(12);                                       // card 3
        Board.Use("item_wand", 3);
        int score = Game.C_gameData.getscore(), combo = Game.C_gameData.getcombo();
        Board.Tap(3);
        Assert.True(Board.Gone(3));
        Assert.Equal(score + 1000 + GameCommon.CARD_COMBO_MULTI_SCORE * combo, Game.C_gameData.getscore());

        Level(16);                                       // card 2 adds 2
        int deck = Board.Deck;
        Play(2);
        Assert.True(Board.Gone(2));
        Assert.Equal(deck + 2, Board.Deck);

        Level(12);                                       // the magnet takes the gold card with the same bonus
        score = Game.C_gameData.getscore();
        combo = Game.C_gameData.getcombo();
        Board.Use("item_mag", 3);
        Assert.True(Board.Gone(3));
        Assert.Equal(score + 1000 + GameCommon.CARD_COMBO_MULTI_SCORE * combo, Game.C_gameData.getscore());
    }

    [Fact]
    public void ATurnCardPlaysOnlyAfterItsCount_ACarpetAfterFiveMoves()
    {
        Level(13);                                       // card 6, 3 turns
        Play(6);
        Assert.False(Board.Gone(6));
        for (int n = 0; n < 3; n++) Board.Draw();
        Assert.Equal(0, ((TurnCard)Board.Card(6))._turnCount);
        Play(6);
        Assert.True(Board.Gone(6));

        Level(17);                                       // carpet 7: five moves roll it up, a draw unrolls one
        CarpetCard carpet = (CarpetCard)Board.Card(7);
        Play(0);
        Play(1);
        Assert.Equal(3, carpet._count);
        Board.Draw();
        Assert.Equal(4, carpet._count);
        Play(7);
        Assert.False(Board.Gone(7));
        foreach (int i in new[] { 2, 3, 4, 5 }) Play(i);
        Assert.True(carpet._cardRemoveAble);
        Play(7);
        Assert.True(Board.Gone(7));
    }

    [Fact]
    public void ARandomCardRerollsWhileActive_ABrushPlaysOnlyAtTheEndOfItsStrokes()
    {
        Level(14);                                       // card 4 active, card 10 covered
        int covered = Board.Card(10).m_value;
        var seen = Enumerable.Range(0, 4).Select(n => { Board.Draw(); return Board.Card(4).m_value; }).ToList();
        Assert.True(seen.Distinct().Count() > 1);
        Assert.Equal(Board.Card(4).m_value, Game.spCardNum[4]);
        Assert.Equal(covered, Board.Card(10).m_value);

        Level(15);                                       // brush 5: removable one turn in four
        BrushCard brush = (BrushCard)Board.Card(5);
        while (brush._cardRemoveAble) Board.Draw();
        Play(5);
        Assert.False(Board.Gone(5));
        for (int n = 0; n < 4 && !brush._cardRemoveAble; n++) Board.Draw();
        Assert.True(brush._cardRemoveAble);
        Play(5);
        Assert.True(Board.Gone(5));
    }

    [Fact]
    public void AnInvertCardTurnsOverEachTurnAndPlaysFaceUp()
    {
        Level(18);                                       // card 1
        InvertCard invert = (InvertCard)Board.Card(1);
        Assert.True(invert._cardRemoveAble);
        Board.Draw();
        Board.Wait(1);
        Assert.False(invert._cardRemoveAble);            // face down
        Assert.Equal("Obj_card_flbackcard", Game.spMapCards[1].GetComponent<tk2dSprite>().spriteName);
        Play(1);
        Assert.False(Board.Gone(1));
        Board.Draw();
        Assert.True(invert._cardRemoveAble);
        Play(1);
        Assert.True(Board.Gone(1));
    }

    [Fact]
    public void AKnifeCutsACardFromTheDeck_AHatHidesACardForThreeTurns()
    {
        Level(19);                                       // knife 3, hat 6 (3 turns)
        int hatted = Game.m_card.FindIndex(c => c.isHat);
        Assert.True(hatted >= 0);
        Board.Joker();
        Assert.False(SolitaireUtil.CheckOneDifference(Board.Card(hatted), Game.C_shuffleCard));
        Board.Tap(hatted);
        Assert.False(Board.Gone(hatted));

        int deck = Board.Deck;
        Play(3);
        Assert.True(Board.Gone(3));
        Assert.Equal(deck - 1, Board.Deck);              // the knife cut one

        Assert.Equal(1, Game.m_card.Count(c => c.isHat && !c.m_isbRemove));   // a move was its first turn
        Board.Draw();
        Assert.Equal(1, Game.m_card.Count(c => c.isHat && !c.m_isbRemove));
        Board.Draw();
        Assert.Equal(0, Game.m_card.Count(c => c.isHat));
    }

    [Fact]
    public void EventCardsPlayAsPlainCardsWhileOff_CountWhilePlayed()
    {
        Level(20);                                       // events off: Halloween card 0 on card 1, card 9 under both
        Play(1);
        Play(0);
        Assert.True(Board.Gone(1) && Board.Gone(0));
        Board.Draw();
        Play(9);
        Assert.True(Board.Gone(9));                      // the played card 0 no longer covers it after the draw

        Level(20);                                       // Halloween 0, Thanks 4, Patrick 8
        GLOBAL_SM.Halloween_Event = GLOBAL_SM.Thanks_Event = GLOBAL_SM.Patrick_Event = true;   // as when logged in
        GLOBAL_SM.Halloween_In_Count = GLOBAL_SM.Thanks_Count = 0;
        int amount = GLOBAL_SM.Thanks_Card_Amount;
        GLOBAL_SM.Thanks_Card_Amount = 3;                // the event's card count
        try
        {
            Assert.IsType<HalloweenCard>(Board.Card(0));
            Play(0);
            Assert.Equal(1, GLOBAL_SM.Halloween_In_Count);
            Assert.True(GLOBAL_SM.bHalloween_InGame);
            Play(4);
            Assert.Equal(1, GLOBAL_SM.Thanks_Count);
            Assert.True(GLOBAL_SM.bThanks_InGame);
            Play(8);
            Assert.True(GLOBAL_SM.Get_Patrick_Card);
            Assert.True(Board.Gone(0) && Board.Gone(4) && Board.Gone(8));
        }
        finally
        {
            GLOBAL_SM.Halloween_Event = GLOBAL_SM.Thanks_Event = GLOBAL_SM.Patrick_Event = false;
            GLOBAL_SM.bHalloween_InGame = GLOBAL_SM.bThanks_InGame = GLOBAL_SM.Get_Patrick_Card = false;
            GLOBAL_SM.Halloween_In_Count = GLOBAL_SM.Thanks_Count = 0;
            GLOBAL_SM.Thanks_Card_Amount = amount;
        }
    }

    [Fact]
    public void TheComboRabbitsClockMakesATimerCard_PlayedItAddsTwoCards_ItRunsOutInTwentySeconds()
    {
        Level(1);
        Hammer(0, 1, 2, 3, 4);                           // a streak of 5: one clock
        Board.Wait(1);
        int timed = Game.m_card.FindIndex(c => c.m_isTimerCard);
        Assert.True(timed >= 0);
        Assert.InRange(Game.m_card[timed].m_TimerTime, 15f, 20f);
        Board.Wait(20);
        Assert.False(Game.m_card[timed].m_isTimerCard);  // ran out

        Hammer(5, 6, 7, 8, 9);                           // a streak of 10: two clocks
        Board.Wait(1);
        timed = Game.m_card.FindIndex(c => c.m_isTimerCard && !c.m_isbRemove && Board.Free(Game.m_card.IndexOf(c)));
        Assert.True(timed >= 0);
        int deck = Board.Deck;
        Play(timed);
        Assert.True(Board.Gone(timed));
        Assert.Equal(deck + 2, Board.Deck);
    }

    [Fact]
    public void HoldLockThiefAndShuffleChangeCardsMoveLikeNormalCardsWhenTheyMatch()
    {
        Level(1);
        int slot = 0;
        foreach (System.Func<MapDataCard> make in new System.Func<MapDataCard>[] {
            () => new MapDataCard(m => new HoldLockCard(m.x, m.y, m.z, m.value, false, false, 2)),
            () => new MapDataCard(m => new ThiefCard(m.x, m.y, m.z, m.value, false, false, 3)),
            () => new MapDataCard(m => new ShuffleChangeCard(m.x, m.y, m.z, m.value, false, false, 3)) })
        {
            CardData card = make().Put(slot);
            Board.Use("item_wand", slot);
            Board.Tap(slot);
            Assert.Equal(card.m_value, Board.Open);
            Assert.False(Game.spMapCards[slot] != null);
            slot++;
        }
    }

    /// <summary>Puts a card class that no map code makes in a board slot, as GameManager.addCard would.</summary>
    class MapDataCard
    {
        readonly System.Func<game.data.mapdata.MapData, CardData> make;
        public MapDataCard(System.Func<game.data.mapdata.MapData, CardData> make) { this.make = make; }
        public CardData Put(int slot)
        {
            game.data.mapdata.MapData m = Game.m_cardDataArr[slot];
            CardData card = make(m);
            Game.m_cardMapData[m] = card;
            Game.m_card[slot] = card;
            return card;
        }
    }
}
