using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using game.define;
using UnityEngine;
using Xunit;

[CollectionDefinition("engine", DisableParallelization = true)]
public class EngineCollection { }

/// <summary>
/// Each test starts the engine stand-in from nothing, with an empty data folder and the game's
/// statics as at a new start. The server stand-in runs in the test process on a free local port,
/// and the game is pointed at it.
/// </summary>
public static class Harness
{
    public static readonly int Port = FreePort();
    public static SolitaireServer.Server Server;

    static Harness()
    {
        Environment.SetEnvironmentVariable("SOLITAIRE_SERVER", "http://127.0.0.1:" + Port + "/");
        StartServer();
    }

    static int FreePort()
    {
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    public static void StartServer()
    {
        Server = new SolitaireServer.Server(SolitaireServer.Server.FindOptionXml());
        Server.Start(Port);
    }

    public static void StopServer() { Server.Stop(); }

    /// <summary>A new run: newData false keeps the save of the run before (the next run of the program).</summary>
    public static void Fresh(bool newData = true)
    {
        Board.Leave();
        Engine.Reset();
        if (newData)
            Environment.SetEnvironmentVariable("SOLITAIRE_DATA", Path.Combine(Path.GetTempPath(), "solitaire-test-" + Guid.NewGuid().ToString("N")));
        PlayerPrefs.Reload();
        // What a test before this one left in the game's statics, the sign-in and the server.
        Facebook.Unity.FB.Reset();
        c_FaceBook.s_userAccessToken = string.Empty;    // signed out; a kept save keeps its login
        c_FaceBook.isPermissionUserFriends = false;
        GLOBAL_SM.bLogin = false;
        Server.Player = new SolitaireServer.Player();
        while (Server.Requests.TryDequeue(out _)) { }
        GLOBAL_SM.bVersionCheck = true;
        GLOBAL_SM.nVersionChekCount = 0;
        GLOBAL_SM.bSuggestion_cnt1 = GLOBAL_SM.bSuggestion_cnt2 = 0;
        GLOBAL_SM.bSnd_load = false;                    // so c_net (c_synchronize) is kept again
        GLOBAL_SM.blifeTimeChk = false;
        GLOBAL_SM.isParsingEnd = false;
        GLOBAL_SM.bNetConn = true;
        GLOBAL_SM.levelzone_tbox_opned = null;
        GLOBAL_SM.bShowpopup = false;                   // no popup left open or closing
        GLOBAL_SM.popup_idx = GAME_STATE.POPUP_NULL;
        GAME_STATE.CURRENT_STATE = GAME_STATE.GAME_LOAD;    // as at a start: no level result to post
    }

    /// <summary>Sends a request and runs frames until it has finished (BestHTTP answers on the frame loop).</summary>
    public static BestHTTP.HTTPRequest Send(BestHTTP.HTTPRequest r)
    {
        r.Send();
        for (int i = 0; i < 300 && r.State < BestHTTP.HTTPRequestStates.Finished; i++) Engine.Step();
        return r;
    }

    public static void Run(params string[] lines) { foreach (string l in lines) Player.Run(l, TextWriter.Null); }

    /// <summary>Runs the lines and returns what the game printed meanwhile (its log, exceptions included).</summary>
    public static string Logged(params string[] lines)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try { Run(lines); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }
    public static string Screen() { return string.Join("\n", Player.Screen()); }
    public static SolitaireServer.Request Sent(string script) { return Server.Requests.LastOrDefault(r => r.Script == script); }

    /// <summary>Closes the popups shown and queued one after another, as a player taps them away.</summary>
    public static void ClosePopups()
    {
        for (int i = 0; i < 20 && (GLOBAL_SM.bShowpopup || GLOBAL_SM.popupSequence.Count > 0); i++) Run("click Popup ClosePopup", "wait 1");
        Assert.False(GLOBAL_SM.bShowpopup);
    }
}
