// Stand-in for Plugin.GoogleAnalytics (not served here): the tracker records the views and events it is sent
// and prints them.
using System;
using System.Collections.Generic;

namespace Plugin.GoogleAnalytics
{
    public class GoogleAnalytics
    {
        public static GoogleAnalytics Current { get; } = new GoogleAnalytics();

        public Tracker Tracker { get; } = new Tracker();
    }

    public class Tracker
    {
        /// <summary>What the service was sent, oldest first.</summary>
        public readonly List<string> Sent = new List<string>();

        public void SendView(string screenName)
        {
            Record("View " + screenName);
        }

        public void SendEvent(string category, string action, string label = null, long value = 0)
        {
            Record("Event " + category + "/" + action + (label == null ? "" : "/" + label) + (value == 0 ? "" : "/" + value));
        }

        void Record(string text)
        {
            lock (Sent)
                Sent.Add(text);
            Console.WriteLine("[GoogleAnalytics] " + text);
        }
    }
}
