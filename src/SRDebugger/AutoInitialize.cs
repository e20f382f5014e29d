using SRDebugger.Internal;
using UnityEngine;

namespace SRDebugger
{
		public static class AutoInitialize
		{
				// RuntimeInitializeOnLoadMethod needs Unity 5.2 or higher, so skip it for other versions.
#if UNITY_5_0 || UNITY_5_1
        public static void OnLoad()
        {
#else
        [RuntimeInitializeOnLoadMethod]
        public static void OnLoad()
        {
#endif
                if (Settings.Instance.IsEnabled && Settings.Instance.AutoLoad)
                {
                        SRDebug.Init();
                }
        }
}
}
