// Stand-in for SRDebugger's settings and start (the in-game debug console asset): its settings
// answer as shipped (enabled, loaded at start); Init only prints, there is no console.
using UnityEngine;

namespace SRDebugger
{
    public class Settings
    {
        public static Settings Instance { get; } = new Settings();
        public bool IsEnabled = true;
        public bool AutoLoad = true;
    }

    public static class SRDebug
    {
        public static bool IsInitialized { get; private set; }
        public static void Init() { IsInitialized = true; Debug.Log("[SRDebugger] Init"); }
    }
}
