// Stand-in for the analytics SDK (_SDK): events are kept in a list and logged to standard error.
using System;
using System.Collections.Generic;

namespace _SDK
{
    public static class AnalyticsService
    {
        public static readonly List<string> Events = new List<string>();

        public static void LogEvent(string name, params string[] values)
        {
            string e = values == null || values.Length == 0 ? name : name + ":" + string.Join(",", values);
            Events.Add(e);
            Console.Error.WriteLine("Analytics " + e);
        }
    }
}
