using System;
using System.IO;
using UnityEngine;
using Xunit;

[CollectionDefinition("engine", DisableParallelization = true)]
public class EngineCollection { }

/// <summary>Each test starts the engine stand-in from nothing, with an empty data folder.</summary>
public static class Harness
{
    public static void Fresh()
    {
        Engine.Reset();
        string dir = Path.Combine(Path.GetTempPath(), "solitaire-test-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("SOLITAIRE_DATA", dir);
        PlayerPrefs.Reload();
    }
}
