// Stand-in for the phone: the Xamarin.Forms platform services (main thread, timers, animations that end at
// once, named sizes), alerts (printed, kept, answered with the accept button unless told otherwise), opening
// URIs (recorded), the push service, the phone-side IAppManager and IYoutubeHelper, and a screen that lays
// out each page it shows. The thread that calls Launch is the main thread; Pump and WaitFor run its work.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Synolin.Dependencies;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace FormsPlatform
{
    public static class Phone
    {
        static MainThread mainThread = new MainThread();
        static readonly HashSet<Page> shown = new HashSet<Page>();
        static bool cancelNextAlert;

        public static string RuntimePlatform { get; set; } = Device.Android;
        public static Size Screen { get; } = new Size(360, 640);
        public static List<string> Alerts { get; } = new List<string>();
        public static List<Uri> OpenedUris { get; } = new List<Uri>();
        public static Dictionary<string, object> SavedProperties { get; set; } = new Dictionary<string, object>();

        /// <summary>Makes this thread the main thread and readies Xamarin.Forms; the phone starts fresh.</summary>
        public static void Init(string runtimePlatform = Device.Android)
        {
            RuntimePlatform = runtimePlatform;
            Alerts.Clear();
            OpenedUris.Clear();
            SavedProperties.Clear();
            shown.Clear();
            cancelNextAlert = false;
            // A new phone has a new main thread: work the last one left behind never runs here.
            mainThread = new MainThread();
            mainThread.Attach();
            Device.PlatformServices = new PlatformServices();
            Device.Info = new PhoneInfo();
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            DependencyService.Register<IDeserializer, PropertiesStore>();
            DependencyService.Register<IAppManager, AppManager>();
            DependencyService.Register<IYoutubeHelper, YoutubeHelper>();
            MessagingCenter.Unsubscribe<Page, AlertArguments>(typeof(Phone), Page.AlertSignalName);
            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(Phone), Page.AlertSignalName, (page, alert) => Answer(alert));
        }

        /// <summary>Starts the app as the phone does, and runs until its first page shows.</summary>
        public static T Launch<T>(Func<T> createApp, string runtimePlatform = Device.Android) where T : Application
        {
            Init(runtimePlatform);
            return Restart(createApp);
        }

        /// <summary>Starts the app again on the same phone, with what it saved.</summary>
        public static T Restart<T>(Func<T> createApp) where T : Application
        {
            shown.Clear();
            var app = createApp();
            WaitFor(() => app.MainPage != null);
            return app;
        }

        /// <summary>The answer to the next alert is its cancel button.</summary>
        public static void CancelNextAlert() => cancelNextAlert = true;

        /// <summary>The push service hands the app a device token, as the phone's push callback does.</summary>
        public static void Push(string token)
        {
            Application.Current.Properties["deviceToken"] = token;
            Application.Current.Properties["isTokenRegistered"] = false;
        }

        /// <summary>The page on top: the last modal page, else the main page.</summary>
        public static Page CurrentPage =>
            Application.Current?.MainPage?.Navigation.ModalStack.LastOrDefault() ?? Application.Current?.MainPage;

        /// <summary>Runs the main thread's work until the condition holds; false after the timeout.</summary>
        public static bool WaitFor(Func<bool> condition, int timeoutMilliseconds = 10000)
        {
            var deadline = DateTime.UtcNow.AddMilliseconds(timeoutMilliseconds);
            while (true)
            {
                mainThread.RunPending();
                Render();
                if (condition()) return true;
                if (DateTime.UtcNow > deadline) return false;
                mainThread.WaitForWork(10);
            }
        }

        /// <summary>Runs the main thread's work for a while, so that work in flight ends.</summary>
        public static void Pump(int milliseconds = 300) => WaitFor(() => false, milliseconds);

        internal static void Post(Action action) => mainThread.Post(_ => action(), null);

        static void Render()
        {
            var app = Application.Current;
            if (app?.MainPage == null) return;
            foreach (var page in new[] { app.MainPage }.Concat(app.MainPage.Navigation.ModalStack))
            {
                if (!shown.Add(page)) continue;
                page.IsPlatformEnabled = true;
                page.Layout(new Rectangle(Point.Zero, Screen));
                ((IPageController)page).SendAppearing();
            }
        }

        static void Answer(AlertArguments alert)
        {
            Alerts.Add($"{alert.Title}: {alert.Message}");
            Console.WriteLine($"[alert] {alert.Title}: {alert.Message}");
            alert.SetResult(alert.Accept != null && !cancelNextAlert);
            cancelNextAlert = false;
        }

        internal static void OpenUri(Uri uri)
        {
            OpenedUris.Add(uri);
            Console.WriteLine($"[open] {uri}");
        }
    }

    /// <summary>The main thread's queue of work, run by the thread that attached it.</summary>
    class MainThread : SynchronizationContext
    {
        readonly BlockingCollection<(SendOrPostCallback, object)> work = new BlockingCollection<(SendOrPostCallback, object)>();
        public Thread Thread { get; private set; }

        public void Attach()
        {
            Thread = Thread.CurrentThread;
            SetSynchronizationContext(this);
        }

        public override void Post(SendOrPostCallback d, object state) => work.Add((d, state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread == Thread) d(state);
            else base.Send(d, state);
        }

        public void RunPending()
        {
            while (work.TryTake(out var item)) item.Item1(item.Item2);
        }

        public void WaitForWork(int milliseconds)
        {
            if (work.TryTake(out var item, milliseconds)) item.Item1(item.Item2);
        }
    }

    class PlatformServices : IPlatformServices
    {
        static readonly HttpClient client = new HttpClient();

        public bool IsInvokeRequired => false;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string RuntimePlatform => Phone.RuntimePlatform;

        public void BeginInvokeOnMainThread(Action action) => Phone.Post(action);
        public Ticker CreateTicker() => new InstantTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: case NamedSize.Caption: return 12;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Title: return 24;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) =>
            await client.GetStreamAsync(uri);

        public IIsolatedStorageFile GetUserStoreForApplication() => new AppStorage();

        public void OpenUriAction(Uri uri) => Phone.OpenUri(uri);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => Phone.Post(() =>
            {
                if (!callback()) timer.Dispose();
            }), null, interval, interval);
        }

        public void QuitApplication() => Console.WriteLine("[quit]");

        /// <summary>Every native view asks for one line of the width it is offered.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
            new SizeRequest(new Size(double.IsInfinity(widthConstraint) ? 100 : widthConstraint, 20));
    }

    /// <summary>Animations end at the first tick.</summary>
    class InstantTicker : Ticker
    {
        bool enabled;

        protected override void EnableTimer()
        {
            enabled = true;
            Phone.Post(Tick);
        }

        protected override void DisableTimer() => enabled = false;

        void Tick()
        {
            if (!enabled) return;
            SendFinish();
            if (enabled) Phone.Post(Tick);
        }
    }

    /// <summary>The app's own storage: a folder under the temporary directory.</summary>
    class AppStorage : IIsolatedStorageFile
    {
        static readonly string root = Path.Combine(Path.GetTempPath(), "synolin-phone");

        static string Full(string path) => Path.Combine(root, path);

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
            Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }

    class PhoneInfo : Xamarin.Forms.Internals.DeviceInfo
    {
        public override Size PixelScreenSize => Phone.Screen;
        public override Size ScaledScreenSize => Phone.Screen;
        public override double ScalingFactor => 1;
    }

    class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>Application.Properties, kept for the life of the phone.</summary>
    class PropertiesStore : IDeserializer
    {
        public Task<IDictionary<string, object>> DeserializePropertiesAsync() =>
            Task.FromResult<IDictionary<string, object>>(new Dictionary<string, object>(Phone.SavedProperties));

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            Phone.SavedProperties = new Dictionary<string, object>(properties);
            return Task.CompletedTask;
        }
    }

    class AppManager : IAppManager
    {
        public bool IsGoogleMapAvailable() => false;
    }

    class YoutubeHelper : IYoutubeHelper
    {
        public void OpenYoutube(string videoId) => Device.OpenUri(new Uri($"https://www.youtube.com/watch?v={videoId}"));
    }
}
