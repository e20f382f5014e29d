/*
 * Starts the Player from fresh harness data, runs 120 frames, and checks that MainScene has loaded
 * with its scMainScene component.
 */
using System.IO;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class StartTests
{
    [Fact]
    public void PlayerStartReachesMainScene()
    {
        Harness.Fresh();
        Player.Start();
        Player.Frames(120);
        Assert.Equal("MainScene", Engine.LoadedScene);
        Assert.NotNull(GameObject.Find("MainScene").GetComponent<scMainScene>());
    }
}
