using System;
using System.IO;
using System.Linq;
using Facebook.Unity;
using game.define;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

[Collection("engine")]
public class OnlineTests : IDisposable
{
    readonly ITestOutputHelper log;
    public OnlineTests(ITestOutputHelper log) { this.log = log; }
    public void Dispose() { Board.Leave(); }

    static void Run(params string[] lines) { foreach (string l in lines) Player.Run(l, TextWriter.Null); }
    static string Screen() { return string.Join("\n", Player.Screen()); }

    static void Online(int level = 1)
    {
        Board.Leave();
        Harness.Fresh();
        FB.Reset();
        Harness.Server.Player = new SolitaireServer.Player { Level = level };
        while (Harness.Server.Requests.TryDequeue(out _)) { }
        GLOBAL_SM.bIntroIdx = 5;
        GLOBAL_SM.bSuggestion_cnt1 = GLOBAL_SM.bSuggestion_cnt2 = 0;
        GLOBAL_SM.blifeTimeChk = false;
        GLOBAL_SM.bSnd_load = false;
        GLOBAL_SM.bVersionCheck = true;
        GLOBAL_SM.nVersionChekCount = 0;
        GAME_STATE.CURRENT_STATE = GAME_STATE.GAME_LOAD;
        GLOBAL_SM.bLogin = GLOBAL_SM.isParsingEnd = false;
        GLOBAL_SM.bNetConn = true;
        Player.Start();
        Run("wait 5", "click MainScene onLoginBtnClick btn_facebooklogin", "wait 10");
        for (int i = 0; i < 20 && (GLOBAL_SM.bShowpopup || GLOBAL_SM.popupSequence.Count > 0); i++) Run("click Popup ClosePopup", "wait 1");
    }

    [Fact]
    public void Explore()
    {
        TextWriter console = Console.Out;
        StringWriter w = new StringWriter();
        Console.SetOut(w);
        try
        {
            Online();
            w.WriteLine(Screen());
            Harness.StopServer();
            try
            {
                Run("click Lobby clickRankCoin t_1", "wait 1");
                w.WriteLine(Screen());
                Run("key Escape", "wait 1");
                w.WriteLine("bNetConn=" + GLOBAL_SM.bNetConn + " popup=" + GLOBAL_SM.bShowpopup);
                Run("click Lobby clickLevelBall level1", "wait 1");
                w.WriteLine(Screen());
                Run("click Popup gotoGame btn_play", "wait 6");
                w.WriteLine(Screen());
                Run("click Popup TouchCheat", "wait 10");
                w.WriteLine(Screen());
            }
            finally { Harness.StartServer(); }
            w.WriteLine("AFTER");
            Run("click Popup ClosePopup", "wait 4", "click Popup ClosePopup", "wait 1");
            w.WriteLine("popup " + GLOBAL_SM.bShowpopup + " " + GLOBAL_SM.popupSequence.Count);
            Run("click Lobby clickRankCoin t_1", "wait 2");
            w.WriteLine(Screen());
            w.WriteLine(string.Join("\n", Harness.Server.Requests.Select(r => r.Script + " " + r.Body)));
        }
        finally { Console.SetOut(console); File.WriteAllText("/tmp/online/explore.txt", w.ToString()); }
    }

    [Fact]
    public void Explore2()
    {
        TextWriter console = Console.Out;
        StringWriter w = new StringWriter();
        Console.SetOut(w);
        try
        {
            Online(28);
            w.WriteLine("LOBBY " + GLOBAL_SM.max_level + " coin " + GLOBAL_SM.coinCnt);
            Board.Ball(1);
            Board.Go();
            w.WriteLine("SESSION " + GLOBAL_SM.session_key + " items " + string.Join(",", SHOP.INGAME_ITEM_COUNT));
            Board.Use("item_hammer", 0);
            w.WriteLine("HAMMER gone=" + Board.Gone(0) + " items " + string.Join(",", SHOP.INGAME_ITEM_COUNT) + " server " + string.Join(",", Harness.Server.Player.Items.Select(kv => kv.Key + ":" + kv.Value)));
            Run("click Popup TouchCheat", "wait 10");
            w.WriteLine("END " + Engine.LoadedScene + " coin " + GLOBAL_SM.coinCnt + " jewel " + Board.Jewels + " star " + GLOBAL_SM.myInfo.star + " max " + GLOBAL_SM.max_level + " reward " + GLOBAL_SM.rewardCnt);
            w.WriteLine(Screen());
            w.WriteLine(string.Join("\n", Harness.Server.Requests.Select(r => r.Script)));
        }
        finally { Console.SetOut(console); File.WriteAllText("/tmp/online/explore2.txt", w.ToString()); }
    }

    [Fact]
    public void Explore3()
    {
        TextWriter console = Console.Out;
        StringWriter w = new StringWriter();
        Console.SetOut(w);
        try
        {
            Board.Play(1, 1);
            Run("click Popup TouchCheat", "wait 10");
            w.WriteLine("GUEST " + Engine.LoadedScene + " coin " + GLOBAL_SM.coinCnt + " max " + GLOBAL_SM.max_level + " popup " + GLOBAL_SM.popup_idx);
            w.WriteLine(Screen());
            Run("click Popup SettingClick lobby_login", "wait 6");
            w.WriteLine("LOGIN " + Engine.LoadedScene + " login " + GLOBAL_SM.bLogin + " coin " + GLOBAL_SM.coinCnt + " max " + GLOBAL_SM.max_level + " popup " + GLOBAL_SM.popup_idx + " state " + GAME_STATE.CURRENT_STATE);
            w.WriteLine(Screen());
            for (int i = 0; i < 20 && (GLOBAL_SM.bShowpopup || GLOBAL_SM.popupSequence.Count > 0); i++) Run("click Popup ClosePopup", "wait 1");
            Run("click Lobby clickOption btn_option", "wait 1", "click Popup SettingClick setting_logout", "wait 4");
            w.WriteLine("LOGOUT " + Engine.LoadedScene + " login " + GLOBAL_SM.bLogin + " coin " + GLOBAL_SM.coinCnt + " max " + GLOBAL_SM.max_level + " popup " + GLOBAL_SM.popup_idx + " state " + GAME_STATE.CURRENT_STATE);
            w.WriteLine(Screen());
        }
        finally { Console.SetOut(console); File.WriteAllText("/tmp/online/explore3.txt", w.ToString()); }
    }
}
