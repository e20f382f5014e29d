using System.Collections;
using UnityEngine;

namespace SRDebugger.Internal
{
		/// <summary>
		/// Provides access to captured screenshot data.
		/// </summary>
    public class BugReportScreenshotUtil
    {
        /// <summary>
        /// Captured screenshot data. This should be passed to BugReportService or used for a custom implementation.
        /// </summary>
        public static byte[] ScreenshotData;

        public static IEnumerator ScreenshotCaptureCo()
        {
            if (ScreenshotData != null)
            {
                Debug.LogWarning("[SRDebugger] Warning, overriding existing screenshot data.");
            }

            // ReadPixels copies from the frame being drawn, so it waits for end of frame when
            // rendering is complete.
            yield return new WaitForEndOfFrame();

            var tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);

            tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            tex.Apply();

			ScreenshotData = tex.EncodeToPNG();
            // Only the PNG bytes are kept; the texture is freed right away.
            Object.Destroy(tex);
        }
    }
}
