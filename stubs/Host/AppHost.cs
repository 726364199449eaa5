// Part of the headless stand-in for the phone's platform: it runs the app as a phone would, shows
// each page that comes on top as text, and takes taps by name.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lottie.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Labs.Emocionario.Host
{
    public sealed class AppHost : IDisposable
    {
        private static readonly TimeSpan _tapWait = TimeSpan.FromSeconds(15);

        private readonly MainLoop _loop;
        private readonly List<Exception> _errors = new List<Exception>();
        private App _app;
        private Page _top;

        private AppHost()
        {
            _loop = new MainLoop(Settle, e =>
            {
                _errors.Add(e);
                Console.WriteLine("error: " + e);
            });
        }

        public App App
        {
            get => _app;
        }

        public IReadOnlyList<Exception> Errors
        {
            get => _errors;
        }

        /// <summary>
        /// Creates the app on its main thread and starts it, as the phone's platform does.
        /// </summary>
        public static AppHost Start()
        {
            var host = new AppHost();
            host.Run(() =>
            {
                Device.PlatformServices = new PlatformServices(host._loop);
                DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
                host._app = new App();
                var navigation = (NavigationPage)host._app.MainPage;
                navigation.PushRequested += host.Navigate;
                navigation.PopRequested += host.Navigate;
                host._app.SendStart();
            });
            return host;
        }

        /// <summary>
        /// Runs the action on the app's main thread, waits for it and for the work it queues.
        /// </summary>
        public void Run(Action action)
        {
            Run(() =>
            {
                action();
                return true;
            });
        }

        public T Run<T>(Func<T> action)
        {
            var result = _loop.Invoke(action);
            _loop.WaitIdle();
            return result;
        }

        /// <summary>
        /// The page on top once the app is idle.
        /// </summary>
        public Page TopPage
        {
            get => Run(() => _top);
        }

        /// <summary>
        /// Waits until a page of that type is on top and gives it.
        /// </summary>
        public T WaitFor<T>(TimeSpan timeout) where T : Page
        {
            var watch = Stopwatch.StartNew();
            while (!(TopPage is T) && watch.Elapsed < timeout)
            {
                Thread.Sleep(50);
            }
            return TopPage as T;
        }

        /// <summary>
        /// Taps the view of that x:Name, or the button with that text, on the page on top: waits
        /// for the app to show it when it isn't there yet. A hidden or disabled view takes no tap.
        /// </summary>
        public void Tap(string target)
        {
            var before = TopPage;
            var watch = Stopwatch.StartNew();
            while (!Run(() => TryTap(target)))
            {
                if (watch.Elapsed > _tapWait)
                {
                    Console.WriteLine($"Nothing named \"{target}\" on {TopPage.GetType().Name}");
                    return;
                }
                Thread.Sleep(50);
            }
            Run(() =>
            {
                if (_top == before)
                {
                    Print(_top);
                }
            });
        }

        public void Dispose()
        {
            Run(() => Stop(_top));
            _loop.End();
        }

        /// <summary>
        /// A push or pop ends in a later piece of work, as it does on a phone once its
        /// transition has played.
        /// </summary>
        private void Navigate(object sender, NavigationRequestedEventArgs args)
        {
            var done = new TaskCompletionSource<bool>();
            _loop.Post(() => done.SetResult(true));
            args.Task = done.Task;
        }

        private bool TryTap(string target)
        {
            var view = _top.FindByName(target) as View
                ?? Views(_top, true).OfType<Button>().FirstOrDefault(x => x.Text == target);
            if (view == null)
            {
                return false;
            }
            if (!CanTap(view))
            {
                return true;
            }
            if (view is Button button)
            {
                var controller = (IButtonController)button;
                controller.SendPressed();
                controller.SendReleased();
                controller.SendClicked();
            }
            else if (view is AnimationView animation)
            {
                animation.SendClicked();
            }
            foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>())
            {
                tap.SendTapped(view);
            }
            return true;
        }

        private static bool CanTap(Element element)
        {
            for (; element != null; element = element.Parent)
            {
                if (element is VisualElement visual && (!visual.IsVisible || !visual.IsEnabled))
                {
                    return false;
                }
            }
            return true;
        }

        private Page FindTop()
        {
            var modal = _app.MainPage.Navigation.ModalStack.LastOrDefault();
            var page = modal ?? _app.MainPage;
            while (page is NavigationPage navigation)
            {
                page = navigation.CurrentPage;
            }
            return page;
        }

        /// <summary>
        /// After each piece of work: when another page has come on top, the one below disappears
        /// and stops its animations, and the new one appears, is shown and plays its AutoPlay ones.
        /// </summary>
        private void Settle()
        {
            Page top;
            while (_app != null && (top = FindTop()) != _top)
            {
                var old = _top;
                _top = top;
                if (old != null)
                {
                    Stop(old);
                    old.SendDisappearing();
                }
                top.SendAppearing();
                Print(top);
                if (FindTop() == top)
                {
                    foreach (var animation in Views(top, false).OfType<AnimationView>().Where(x => x.AutoPlay))
                    {
                        animation.PlayAnimation();
                    }
                }
            }
        }

        private static void Stop(Page page)
        {
            foreach (var animation in Views(page, false).OfType<AnimationView>())
            {
                animation.StopAnimation();
            }
        }

        /// <summary>
        /// The page's name, then what it shows, one a line: the text of labels and buttons, the
        /// source of images and the animation of Lottie views.
        /// </summary>
        private static void Print(Page page)
        {
            Console.WriteLine("== " + page.GetType().Name);
            foreach (var view in Views(page, false))
            {
                switch (view)
                {
                    case Label label:
                        Console.WriteLine(label.Text);
                        break;
                    case Button button:
                        Console.WriteLine($"[{button.Text}]");
                        break;
                    case Image image:
                        Console.WriteLine("image: " + Source(image.Source));
                        break;
                    case AnimationView animation:
                        Console.WriteLine("animation: " + animation.Animation);
                        break;
                }
            }
        }

        private static string Source(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource file:
                    return file.File;
                case UriImageSource uri:
                    return uri.Uri.ToString();
                default:
                    return source?.ToString();
            }
        }

        /// <summary>
        /// The views under the element in order, hidden ones too or only the visible, with the
        /// cells that a list renderer would make for a ListView.
        /// </summary>
        private static IEnumerable<View> Views(Element element, bool hidden)
        {
            if (element is VisualElement visual && !visual.IsVisible && !hidden)
            {
                yield break;
            }
            if (element is View view)
            {
                yield return view;
            }
            var children = element is ListView list
                ? ((ITemplatedItemsView<Cell>)list).TemplatedItems.OfType<ViewCell>().Select(x => (Element)x.View)
                : ((IElementController)element).LogicalChildren;
            foreach (var child in children.ToList())
            {
                foreach (var descendant in Views(child, hidden))
                {
                    yield return descendant;
                }
            }
        }
    }
}
