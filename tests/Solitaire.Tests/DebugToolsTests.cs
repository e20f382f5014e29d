using System;
using System.Buffers.Binary;
using System.IO;
using Xunit;

[Collection("engine")]
public class DebugToolsTests
{
    [Fact]
    public void SRDebuggerStartsAtLoadAndTheBugReportTakesAScreenshot()
    {
        Harness.Fresh();
        Player.Start();
        Assert.True(SRDebugger.SRDebug.IsInitialized);
        StringWriter output = new StringWriter();
        Player.Run("bugreport", output);
        // The image is read back from the static that the command filled; the printed line is then
        // checked against its length.
        byte[] png = SRDebugger.Internal.BugReportScreenshotUtil.ScreenshotData;
        Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, png[..8]);
        Assert.Equal(960, BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)));    // IHDR: the screen's size
        Assert.Equal(640, BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)));
        Assert.Contains("[bugreport] screenshot " + png.Length + " bytes", output.ToString());
    }
}
