// Stand-in for the audio toolkit's AudioController (the sound asset): nothing sounds; each
// Play and Stop of a named audio item is printed.
using UnityEngine;

public static class AudioController
{
    public static void Play(string audioID) { Debug.Log("[sound] play " + audioID); }
    public static void Stop(string audioID) { Debug.Log("[sound] stop " + audioID); }
}
