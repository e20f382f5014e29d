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
        Assert.NotNull(SRDebugger.Internal.BugReportScreenshotUtil.ScreenshotData);
        Assert.Contains("[bugreport] screenshot", output.ToString());
    }
}
