// Stand-in for a phone platform's services to Xamarin.Forms: its name, the main thread, a ticker
// whose animations end at once, and the device's theme. What the app never asks of it, it does
// not do.
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhoneDevice
{
    sealed class PlatformServices : IPlatformServices
    {
        readonly MainThread _mainThread;

        public PlatformServices(string runtimePlatform, OSAppTheme theme, MainThread mainThread)
        {
            RuntimePlatform = runtimePlatform;
            RequestedTheme = theme;
            _mainThread = mainThread;
        }

        public string RuntimePlatform { get; }

        public OSAppTheme RequestedTheme { get; set; }

        /// <summary>
        /// Always false here, unlike a phone's platform, which answers whether the caller is off
        /// its UI thread.
        /// </summary>
        public bool IsInvokeRequired => false;

        public void BeginInvokeOnMainThread(Action action)
        {
            // When the main thread is not running, the action runs at once on the caller; a
            // phone's platform always queues it to the UI thread.
            if (_mainThread.Running)
                _mainThread.Post(_ => action(), null);
            else
                action();
        }

        public Ticker CreateTicker() => new StillTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) =>
            size == NamedSize.Micro || size == NamedSize.Caption ? 12 : size == NamedSize.Small ? 14 : size == NamedSize.Large || size == NamedSize.Title ? 22 : 17;

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => throw new NotSupportedException();

        public Color GetNamedColor(string name) => throw new NotSupportedException();

        public string GetHash(string input) => throw new NotSupportedException();

        public string GetMD5Hash(string input) => throw new NotSupportedException();

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        public void OpenUriAction(Uri uri) => throw new NotSupportedException();

        public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();

        public void QuitApplication() => throw new NotSupportedException();

        class StillTicker : Ticker
        {
            public override bool SystemEnabled => false;

            protected override void EnableTimer()
            {
            }

            protected override void DisableTimer()
            {
            }
        }
    }
}
