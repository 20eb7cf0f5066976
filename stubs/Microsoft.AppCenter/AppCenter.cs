// Stand-in for Microsoft.AppCenter (+Analytics, +Crashes): no reporting service; tracked errors are written to stderr.
using System;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static void Start(string appSecret, params Type[] services) { }

        public static void SetUserId(string userId) { }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public class Analytics { }
}

namespace Microsoft.AppCenter.Crashes
{
    public class Crashes
    {
        public static void TrackError(Exception exception)
            => Console.Error.WriteLine($"[Crashes.TrackError] {exception}");
    }
}
