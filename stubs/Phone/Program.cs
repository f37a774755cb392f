// Stand-in for the Android phone that runs LANRAREL: a console program. It does the Android head's part (sets Forms up,
// registers the platform services, runs new App() and shows its MainPage), runs the main thread, and reads the phone's
// commands, one a line, from standard input (README.md lists them). It prints each page shown, and the services print
// what the phone shows or does: alerts, toasts, the gallery, files written.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using LANRAREL;
using LANRAREL.classes.dataContainer;
using LANRAREL.interfaces;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;

namespace Phone
{
    // the main (UI) thread: runs posted work, timers and the continuations of awaits started on it, one at a time
    class MainThread : SynchronizationContext, IPlatformServices
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();

        /// <summary>
        /// Queues the callback onto this main thread, whereas SynchronizationContext's own Post
        /// runs it on the thread pool.
        /// </summary>
        public override void Post(SendOrPostCallback callback, object state) => BeginInvokeOnMainThread(() => callback(state));

        public void BeginInvokeOnMainThread(Action action)
        {
            try
            {
                queue.Add(action);
            }
            catch (InvalidOperationException)
            {
                // the phone is shutting down
            }
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback) =>
            Task.Delay(interval).ContinueWith(_ => BeginInvokeOnMainThread(() =>
            {
                if (callback())
                    StartTimer(interval, callback);
            }));

        public void Run(Action afterEach)
        {
            SetSynchronizationContext(this);
            foreach (var action in queue.GetConsumingEnumerable())
            {
                action();
                afterEach();
            }
        }

        public void Quit() => queue.CompleteAdding();
    }

    static class Program
    {
        static readonly MainThread mainThread = new MainThread();
        static App app;
        static Page shownPage;
        static double width = 360, height = 640;

        static int Main(string[] args)
        {
            PhoneState.Storage = args.Length > 1 && args[0] == "--storage" ? Path.GetFullPath(args[1]) : Directory.CreateTempSubdirectory("phone").FullName;
            Console.WriteLine($"phone: storage {PhoneState.Storage}");
            // The app's Device.BeginInvokeOnMainThread and Device.StartTimer land on this console
            // queue instead of Android's UI looper.
            Device.PlatformServices = mainThread;
            DependencyService.Register<IWifiConnector, WifiConnector>();
            DependencyService.Register<IGpsHandler, GpsHandler>();
            DependencyService.Register<IConnectivityService, ConnectivityService>();
            DependencyService.Register<IGalleryHandler, GalleryHandler>();
            DependencyService.Register<IStorageAccessor, StorageAccessor>();
            DependencyService.Register<IBitmapProcessor, BitmapProcessor>();
            DependencyService.Register<IFileAccessor, FileAccessor>();
            CrossPermissions.Current = new Permissions();

            new Thread(ReadCommands) { IsBackground = true }.Start();
            try
            {
                mainThread.Run(ShowCurrentPage);
            }
            catch (Exception e)
            {
                Console.WriteLine($"app crashed: {e}");
                return 1;
            }
            return 0;
        }

        // each command runs on the main thread; the next one is read when it is done
        static void ReadCommands()
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                    continue;
                if (words[0] == "quit")
                    break;
                if (words[0] == "wait")
                {
                    Thread.Sleep(TimeSpan.FromSeconds(double.Parse(words[1], CultureInfo.InvariantCulture)));
                    continue;
                }
                var done = new ManualResetEventSlim();
                mainThread.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        RunCommand(words);
                    }
                    catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
                    {
                        Console.WriteLine($"phone: can't do '{line}': {e.Message}");
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.Wait();
            }
            mainThread.Quit();
        }

        static void RunCommand(string[] words)
        {
            if (app == null && (words[0] == "show" || words[0] == "tap" || words[0] == "back"))
                throw new ArgumentException("the app isn't started");
            switch (words[0])
            {
                case "net":
                    PhoneState.Networks[words[1]] = new Network(words[1], words[2]) { Level = int.Parse(words[3]) };
                    break;
                case "wifi":
                    PhoneState.SetWifi(OnOff(words[1]));
                    break;
                case "gps":
                    PhoneState.Gps = OnOff(words[1]);
                    break;
                case "allow":
                case "deny":
                    PhoneState.Allowed[Enum.Parse<Permission>(words[1], true)] = words[0] == "allow";
                    break;
                case "storage":
                    PhoneState.FreeBytes = long.Parse(words[1]);
                    break;
                case "start":
                    app = new App();
                    break;
                case "show":
                    Show();
                    break;
                case "tap":
                    Tap(words[1]);
                    break;
                case "back":
                    // Xamarin.Forms gives false when no page handled the press, and Android's
                    // default back handling then closes the activity; here the main thread is
                    // stopped instead.
                    if (!app.MainPage.SendBackButtonPressed())
                    {
                        Console.WriteLine("app closed");
                        mainThread.Quit();
                    }
                    break;
                case "rotate":
                    (width, height) = (height, width);
                    break;
                default:
                    throw new ArgumentException("no such command");
            }
        }

        static bool OnOff(string word) => word == "on" ? true : word == "off" ? false : throw new ArgumentException("on or off");

        static Page CurrentPage => ((NavigationPage)app.MainPage).CurrentPage;

        // the page on screen gets the screen's size; a new one is printed
        static void ShowCurrentPage()
        {
            if (app == null)
                return;
            var page = CurrentPage;
            page.Layout(width, height);
            if (page != shownPage)
            {
                shownPage = page;
                Console.WriteLine($"page: {page.GetType().Name}");
            }
        }

        static void Show()
        {
            Console.WriteLine($"page {CurrentPage.GetType().Name} ({(width > height ? "landscape" : "portrait")})");
            Show(CurrentPage);
        }

        static void Show(Element element)
        {
            if (element is Grid grid && grid.RowDefinitions.Count > 0)
                Console.WriteLine($"  {grid.StyleId} rows: {string.Join(" ", grid.RowDefinitions.Select(row => row.Height))}");
            else if (element is View view && (view.StyleId != null || view.HasBindings))
            {
                var line = $"  {view.StyleId ?? view.GetType().Name}:";
                if (view is Label label)
                    line += $" text=\"{label.Text}\"";
                if (view is Button button)
                    line += button.Text != null ? $" text=\"{button.Text}\"" : $" image={Describe(button.ImageSource)}";
                if (view is Image image)
                    line += $" image={Describe(image.Source)}";
                if (view is ActivityIndicator indicator)
                    line += $" running={indicator.IsRunning}";
                line += $" visible={view.IsVisible}";
                var command = CommandOf(view);
                if (command != null)
                    line += command.CanExecute(null) ? " tappable" : " not tappable";
                Console.WriteLine(line);
            }
            foreach (var child in element.LogicalChildren)
                Show(child);
        }

        // an image's size and the start of its SHA-256
        static string Describe(ImageSource source)
        {
            if (!(source is StreamImageSource streamSource))
                return "none";
            using (var stream = streamSource.Stream(CancellationToken.None).Result)
            using (var copy = new MemoryStream())
            {
                stream.CopyTo(copy);
                return $"{copy.Length}B#{Convert.ToHexString(SHA256.HashData(copy.ToArray()))[..8]}";
            }
        }

        static System.Windows.Input.ICommand CommandOf(Element element) =>
            (element as Button)?.Command ?? element.LogicalChildren.OfType<TapGestureRecognizer>().FirstOrDefault()?.Command;

        static void Tap(string name)
        {
            var command = CommandOf(CurrentPage.FindByName<Element>(name) ?? throw new ArgumentException($"no element {name} here"));
            if (command == null || !command.CanExecute(null))
                Console.WriteLine($"phone: {name} can't be tapped now");
            else
                command.Execute(null);
        }
    }
}
