using System;
using System.Globalization;
using System.IO;
using System.Linq;
using game.define;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives a guest through the Player as a script would: title, lobby, a level ball, the play
/// popup, the board. Taps go to the screen points Game.mouseClick tests for each card.
/// </summary>
public static class Board
{
    public static void Run(string line) { Player.Run(line, TextWriter.Null); }
    public static void Wait(float seconds) { Run("wait " + seconds.ToString(CultureInfo.InvariantCulture)); }

    /// <summary>A level left unfinished is torn down (Game's statics cleared as its exit clears them).</summary>
    public static void Leave()
    {
        if (Game.C_gameData != null) { Game.m_PopupCode = 0; Game.TestQuit(); Game.m_PopupCode = -1; }
    }

    /// <summary>A new run, as a guest, in the lobby.</summary>
    public static void Lobby()
    {
        Harness.Fresh();                                // also: no booster suggestion before the first starts
        UnityEngine.Random.InitState(12345);
        Player.Start();
        Wait(5);
        Run("click MainScene onPlayBtnClick btn_guest");
        Wait(8);
        Assert.Equal("LobbyScene", Engine.LoadedScene);
    }

    /// <summary>The guest has cleared every level below maxLevel (3 stars each).</summary>
    public static void Cleared(int maxLevel)
    {
        GLOBAL_SM.max_level = maxLevel;
        GLOBAL_SM.max_levelzone = (maxLevel - 1) / 10;
        for (int i = 0; i < maxLevel - 1; i++)
            GLOBAL_SM.localGameInfo[i] = new System.Collections.Generic.Dictionary<string, int> { { "score", 5000 }, { "star", 3 } };
    }

    /// <summary>Level ball (a zone's tenth level is its landmark) -> play popup.</summary>
    public static void Ball(int level)
    {
        Run("click Lobby clickLevelBall " + (level % 10 == 0 ? "sm_landmark_" + (level / 10).ToString("00") : "level" + level));
        Wait(1);
        if (GLOBAL_SM.popup_idx == GAME_STATE.POPUP_TUTORIAL_HELP) { Run("click Popup ClosePopup"); Wait(1); }
        Assert.Equal(GAME_STATE.POPUP_PLAYPOPUP, GLOBAL_SM.popup_idx);
    }

    /// <summary>gotoGame, then the goals popup and a level help page go.</summary>
    public static void Go()
    {
        Run("click Popup gotoGame");
        Wait(6);
        Assert.Equal("GameScene2", Engine.LoadedScene);
        if (GLOBAL_SM.popup_idx == GAME_STATE.POPUP_TUTORIAL_HELP) { Run("click Popup ClosePopup"); Wait(1); }
        Assert.False(Game.b_SlidePopup || Game.b_PopupClick || GLOBAL_SM.bShowpopup);
    }

    /// <summary>A guest who has cleared the levels below maxLevel plays the level.</summary>
    public static void Play(int level, int maxLevel)
    {
        Lobby();
        Cleared(maxLevel);
        Ball(level);
        Go();
    }

    public static float X(int x) { return (x + 1) * (CardCommon.CARD_WIDTH * CONST_VALUE.SCALE_X / 2) + CardCommon.START_POS_X * CONST_VALUE.SCALE_X + CardCommon.CARD_SPACE_WIDTH * CONST_VALUE.SCALE_X * x + CONST_VALUE.FIX_X; }
    public static float Y(int y) { return (CardCommon.CARD_Y_MAX - y) * (CardCommon.CARD_HEIGHT * CONST_VALUE.SCALE_Y / 2) + CardCommon.START_POS_Y * CONST_VALUE.SCALE_Y + CardCommon.CARD_SPACE_HEIGHT * CONST_VALUE.SCALE_Y * (CardCommon.CARD_Y_MAX - y); }

    static void TapAt(float x, float y) { Run("tap " + x.ToString(CultureInfo.InvariantCulture) + " " + y.ToString(CultureInfo.InvariantCulture)); Wait(1); }
    /// <summary>Taps board card i where Game.mouseClick looks for it.</summary>
    public static void Tap(int i) { TapAt(X(Game.m_cardDataArr[i].x), Y(Game.m_cardDataArr[i].y)); }
    public static void Draw() { TapAt(Screen.width / 2, 79f * CONST_VALUE.SCALE_Y); }
    public static void Joker() { TapAt(Screen.width / 2 + 165f * CONST_VALUE.SCALE_X, 50f * CONST_VALUE.SCALE_Y); }
    public static void Hold() { TapAt(Screen.width / 2 - 164f * CONST_VALUE.SCALE_X, 50f * CONST_VALUE.SCALE_Y); }
    public static void Item(string tag) { Run("click tk2dCamera clickItem " + tag); Wait(1); }
    /// <summary>An in-game item on card i (hammer, wand, magnet).</summary>
    public static void Use(string item, int i) { Item(item); Tap(i); Wait(1); }

    public static CardData Card(int i) { return Game.m_card[i]; }
    public static bool Gone(int i) { return Game.m_card[i].m_isbRemove; }
    public static bool Free(int i) { var m = Game.m_cardDataArr[i]; return SolitaireUtil.CheckCardActivation(m.x, m.y, m.z); }
    public static int Open { get { return Game.C_shuffleCard.m_value; } }
    public static int Deck { get { return Game.C_gameData.m_cardDeck.Count; } }
    public static int Jewels { get { return EncryptedPlayerPrefs.decodingInt(GLOBAL_SM.jewelCnt); } }

    /// <summary>A free card that plays on the open card, or -1.</summary>
    public static int Playable()
    {
        for (int i = 0; i < Game.m_card.Count; i++)
            if (!Gone(i) && Free(i) && SolitaireUtil.CheckOneDifference(Card(i), Game.C_shuffleCard)) return i;
        return -1;
    }

    /// <summary>Plays greedily (a playable card, else a draw) until the level is over or stuck.</summary>
    public static void PlayOut()
    {
        int[] tried = new int[Game.m_card.Count];
        for (int n = 0; n < 200 && Engine.LoadedScene == "GameScene2" && !Game.b_finish && !Game.b_SlidePopup; n++)
        {
            int i = Playable();
            if (i >= 0 && tried[i] < 2) { tried[i]++; Tap(i); }
            else if (Deck > 0) Draw();
            else break;
        }
    }
}
