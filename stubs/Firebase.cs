// Stand-in for Firebase Analytics: logging an event prints it.
using System;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name)
        {
            Console.WriteLine("[analytics] " + name);
        }
    }
}
