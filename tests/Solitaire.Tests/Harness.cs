using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[CollectionDefinition("engine", DisableParallelization = true)]
public class EngineCollection { }

/// <summary>
/// Each test starts the engine stand-in from nothing, with an empty data folder. The server
/// stand-in runs in the test process on a free local port, and the game is pointed at it.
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

    public static void Fresh()
    {
        Engine.Reset();
        string dir = Path.Combine(Path.GetTempPath(), "solitaire-test-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("SOLITAIRE_DATA", dir);
        PlayerPrefs.Reload();
    }
}
