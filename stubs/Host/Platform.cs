// Stand-in for the phone platform's services that Xamarin.Forms asks for: one main thread that the host
// pumps, timers, named sizes and system resources. Nothing is drawn.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Host
{
    /// <summary>
    /// The main thread's queue; whichever thread pumps it is the main thread meanwhile.
    /// </summary>
    public class MainThread : SynchronizationContext
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        public int ThreadId { get; private set; }
        public Action<Exception> Failed = e => Console.Error.WriteLine("Unhandled: " + e);

        public override void Post(SendOrPostCallback d, object state) => queue.Add(() => d(state));
        /// <summary>
        /// SynchronizationContext.Send runs the callback and returns only when it is done; this
        /// stub just queues it like Post and returns at once, so the callback runs at the next Pump
        /// instead.
        /// </summary>
        public override void Send(SendOrPostCallback d, object state) => Post(d, state);
        public void Post(Action action) => queue.Add(action);

        /// <summary>Runs what is queued, waiting up to timeout for the first action.</summary>
        public void Pump(int timeout = 0)
        {
            var previous = Current;
            SetSynchronizationContext(this);
            ThreadId = Environment.CurrentManagedThreadId;
            try
            {
                while (queue.TryTake(out var action, timeout))
                {
                    timeout = 0;
                    try { action(); }
                    catch (Exception e) { Failed(e); }
                }
            }
            finally
            {
                SetSynchronizationContext(previous);
            }
        }
    }

    class PlatformServices : IPlatformServices
    {
        readonly MainThread main;
        static readonly HttpClient http = new HttpClient();

        public PlatformServices(MainThread main) => this.main = main;

        public bool IsInvokeRequired => Environment.CurrentManagedThreadId != main.ThreadId;
        /// <summary>
        /// Always light here, whatever the system setting, unlike a real device, which reports the
        /// theme the user has chosen.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string RuntimePlatform => Device.Android;
        public void BeginInvokeOnMainThread(Action action) => main.Post(action);
        public Ticker CreateTicker() => new HostTicker(main);
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(input))).Replace("-", "");
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: case NamedSize.Caption: return 12;
                case NamedSize.Medium: case NamedSize.Body: return 16;
                case NamedSize.Large: case NamedSize.Subtitle: return 20;
                case NamedSize.Header: case NamedSize.Title: return 24;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => http.GetStreamAsync(uri);
        public IIsolatedStorageFile GetUserStoreForApplication() => new Store();
        /// <summary>
        /// Only prints the address and opens nothing, unlike Device.OpenUri on a phone, which hands
        /// the address to the system browser.
        /// </summary>
        public void OpenUriAction(Uri uri) => Console.WriteLine("[Browser] " + uri);
        public void QuitApplication() { }
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
            new SizeRequest(new Size(Math.Min(widthConstraint, 100), Math.Min(heightConstraint, 20)));

        /// <summary>Calls back on the main thread every interval while the callback answers true.</summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => main.Post(() =>
            {
                if (!callback())
                    timer.Dispose();
                else
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
            }), null, interval, Timeout.InfiniteTimeSpan);
        }
    }

    class HostTicker : Ticker
    {
        readonly MainThread main;
        Timer timer;

        public HostTicker(MainThread main) => this.main = main;
        protected override void EnableTimer() => timer = new Timer(_ => main.Post(() => SendSignals()), null, 16, 16);
        protected override void DisableTimer() => timer?.Dispose();
    }

    /// <summary>The app's own store, a folder in the temporary folder.</summary>
    class Store : IIsolatedStorageFile
    {
        readonly string root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ElnoRel.Store")).FullName;

        string Full(string path) => Path.Combine(root, path);
        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult((DateTimeOffset)File.GetLastWriteTimeUtc(Full(path)));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) =>
            Task.FromResult<Stream>(File.Open(Full(path), mode, access));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
            Task.FromResult<Stream>(File.Open(Full(path), mode, access, share));
    }

    class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
