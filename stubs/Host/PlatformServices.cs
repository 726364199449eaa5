// Part of the headless stand-in for the phone's platform: what Xamarin.Forms asks of a platform.
// It draws nothing, so sizes are nominal, and it has no network, files or browser.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Labs.Emocionario.Host
{
    public class PlatformServices : IPlatformServices
    {
        private readonly MainLoop _loop;

        public PlatformServices(MainLoop loop)
        {
            _loop = loop;
        }

        public bool IsInvokeRequired
        {
            get => !_loop.IsMainThread;
        }

        public OSAppTheme RequestedTheme
        {
            // This stub always reports Light, while a device reports the theme the user has set.
            get => OSAppTheme.Light;
        }

        public string RuntimePlatform
        {
            get => Device.Android;
        }

        public void BeginInvokeOnMainThread(Action action)
        {
            _loop.Post(action);
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Task.Delay(interval).ContinueWith(_ => _loop.Post(() =>
            {
                if (callback())
                {
                    StartTimer(interval, callback);
                }
            }));
        }

        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        public string GetHash(string input)
        {
            return GetMD5Hash(input);
        }

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
            }
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            // This stub gives 14 for every named size. On Android, Small, Medium and Large give
            // different sizes.
            return 14;
        }

        public Color GetNamedColor(string name)
        {
            return Color.Default;
        }

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            // This stub measures every view as zero, while a device measures the native view.
            return new SizeRequest(Size.Zero);
        }

        public Ticker CreateTicker()
        {
            throw new NotSupportedException("This platform draws nothing, so it runs no view animations.");
        }

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            throw new NotSupportedException("This platform has no network.");
        }

        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            throw new NotSupportedException("This platform has no storage.");
        }

        public void OpenUriAction(Uri uri)
        {
            throw new NotSupportedException("This platform has no browser.");
        }

        public void QuitApplication()
        {
        }
    }

    public class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            return new ResourceDictionary();
        }
    }
}
