// Stand-in for Microsoft.AppCenter, Microsoft.AppCenter.Analytics and Microsoft.AppCenter.Crashes (not served
// here): the analytics service records what it is sent and prints it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        /// <summary>
        /// The app secret is ignored and nothing is sent anywhere, unlike App Center's Start, which
        /// starts the given services for that app.
        /// </summary>
        public static void Start(string appSecret, params Type[] services)
        {
            Analytics.Analytics.Record("AppCenter started: " + string.Join(", ", services.Select(s => s.Name)));
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public class Analytics
    {
        /// <summary>What the service was sent, oldest first.</summary>
        public static readonly List<string> Sent = new List<string>();

        public static bool Enabled { get; private set; }

        public static Task SetEnabledAsync(bool enabled)
        {
            Enabled = enabled;
            Record("Analytics enabled: " + enabled);
            return Task.CompletedTask;
        }

        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            Record("Event " + name + (properties == null ? "" : " " + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value))));
        }

        internal static void Record(string text)
        {
            lock (Sent)
                Sent.Add(text);
            Console.WriteLine("[AppCenter] " + text);
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public class Crashes
    {
    }
}
