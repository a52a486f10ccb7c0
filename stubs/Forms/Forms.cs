// Stand-in for Xamarin.Forms.Forms (Xamarin.Forms.Platform.Android): Forms.Init wires the real Xamarin.Forms core
// to this machine: platform services, device info, system styles and the DependencyService scan.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    /// <summary>Starts Xamarin.Forms on the device stand-in.</summary>
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        public static global::Android.Content.Context Context { get; private set; }

        public static void Init(global::Android.Content.Context activity, global::Android.OS.Bundle bundle)
        {
            Context = activity;
            if (IsInitialized)
            {
                return;
            }
            Device.PlatformServices = new DevicePlatformServices();
            Device.Info = new ScreenDeviceInfo();
            // This is always a phone. Xamarin.Forms on Android picks Tablet from the screen's
            // smallest width.
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlags(new string[0]);
            Ticker.SetDefault(new UiTicker());
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            // The first Get scans [assembly: Dependency] of every loaded assembly (GetAssemblies below).
            DependencyService.Get<ISystemResourcesProvider>();
            IsInitialized = true;
        }
    }

    /// <summary>Names the renderer of a Forms element type; kept for Platform.CreateRendererWithContext.</summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
            ViewType = handler;
            RendererType = target;
        }

        /// <summary>The Forms element type (the first argument).</summary>
        public Type ViewType { get; }

        /// <summary>The renderer type (the second argument).</summary>
        public Type RendererType { get; }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>Device.PlatformServices of the device stand-in: the UI thread, timers, sizes and URIs.</summary>
    class DevicePlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired => !UiThread.IsUiThread;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// This is always Light. Xamarin.Forms on Android reports Dark when the system's night mode
        /// is on.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) { UiThread.Post(action); }

        public Ticker CreateTicker() { return new UiTicker(); }

        public Assembly[] GetAssemblies() { return AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).ToArray(); }

        public string GetHash(string input) { return GetMD5Hash(input); }

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
            }
        }

        /// <summary>Android's sizes in dp for the named font sizes.</summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                default: return 14;
            }
        }

        /// <summary>
        /// Every name gives Color.Default. Xamarin.Forms on Android resolves its named platform
        /// colors from the system theme.
        /// </summary>
        public Color GetNamedColor(string name) { return Color.Default; }

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            using (var client = new HttpClient())
            {
                var response = await client.GetAsync(uri, cancellationToken);
                response.EnsureSuccessStatusCode();
                return new MemoryStream(await response.Content.ReadAsByteArrayAsync());
            }
        }

        public IIsolatedStorageFile GetUserStoreForApplication() { return new FolderStorage(); }

        /// <summary>
        /// This only prints a notice. Xamarin.Forms on Android starts an activity to view the URI.
        /// </summary>
        public void OpenUriAction(Uri uri) { TextScreen.Notice("opened " + uri); }

        public void StartTimer(TimeSpan interval, Func<bool> callback) { UiThread.StartTimer(interval, callback); }

        public void QuitApplication() { TextScreen.Quit(); }

        /// <summary>No native views: a text-sized guess, so measuring never fails.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            var text = (view as Label)?.Text ?? (view as Button)?.Text ?? string.Empty;
            // Height is fixed at 40, and width is 8 per character, at least 40 and at most the
            // constraint. For example, a 12-character Label with 300 available gives 96 by 40.
            return new SizeRequest(new Size(Math.Min(widthConstraint, Math.Max(40, text.Length * 8)), 40));
        }
    }

    /// <summary>A phone screen of 1080x1920 pixels at 2.625 density.</summary>
    class ScreenDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);

        /// <summary>
        /// This is fixed whatever the real display or rotation: 1080/2.625 and 1920/2.625 give
        /// about 411.4 by 731.4.
        /// </summary>
        public override Size ScaledScreenSize => new Size(1080 / ScalingFactor, 1920 / ScalingFactor);

        public override double ScalingFactor => 2.625;
    }

    /// <summary>Animation ticks, about 60 a second, delivered on the UI thread.</summary>
    class UiTicker : Ticker
    {
        Timer timer;

        protected override void EnableTimer()
        {
            timer = new Timer(_ => UiThread.Post(() => SendSignals()), null, 16, 16);
        }

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }
    }

    /// <summary>The styles Device.Styles names, in Android's sizes.</summary>
    class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var dictionary = new ResourceDictionary();
            void Add(string key, double size) => dictionary[key] = new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = size } } };
            Add(Device.Styles.TitleStyleKey, 24);
            Add(Device.Styles.SubtitleStyleKey, 16);
            Add(Device.Styles.BodyStyleKey, 16);
            Add(Device.Styles.CaptionStyleKey, 12);
            Add(Device.Styles.ListItemTextStyleKey, 16);
            Add(Device.Styles.ListItemDetailTextStyleKey, 14);
            return dictionary;
        }
    }

    /// <summary>Application storage in a folder of the device's data directory.</summary>
    class FolderStorage : IIsolatedStorageFile
    {
        static string Root
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("PRIVIMEX_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                {
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".privimex-device", "files");
                }
                return Directory.CreateDirectory(Path.Combine(dir, "isolated")).FullName;
            }
        }

        static string Full(string path) { return Path.Combine(Root, path); }

        public Task CreateDirectoryAsync(string path) { Directory.CreateDirectory(Full(path)); return Task.CompletedTask; }

        public Task<bool> GetDirectoryExistsAsync(string path) { return Task.FromResult(Directory.Exists(Full(path))); }

        public Task<bool> GetFileExistsAsync(string path) { return Task.FromResult(File.Exists(Full(path))); }

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) { return Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path)))); }

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) { return OpenFileAsync(path, mode, access, FileShare.Read); }

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
        {
            return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }
    }
}
