// Stand-in for Tencent Bugly's crash-report agent (BuglyAgent): it takes its settings and reports
// nothing.
public static class BuglyAgent
{
    public static void ConfigDebugMode(bool enable) { }

    public static void InitWithAppId(string appId) { }

    public static void EnableExceptionHandler() { }
}
