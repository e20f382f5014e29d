// Stand-in for Google Universal Analytics (the analytics asset): nothing is sent.
public class GoogleUniversalAnalytics
{
    public static GoogleUniversalAnalytics Instance { get; } = new GoogleUniversalAnalytics();
    public bool analyticsDisabled;
}
