// Stand-in for the phone that InventoryMobil runs on: it does the platform's part of the start
// (main thread, storage, photo camera, the app's window) and no more.
using System.Collections.Concurrent;
using System.Reflection;
using InventoryMobil;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;

namespace PhoneHost;

public sealed class Phone
{
    public const string DefaultServer = "http://127.0.0.1:7178/api/";

    public MauiApp App { get; }
    public Window Window { get; }
    public Shell Shell => (Shell)Window.Page!;
    public PhoneCamera Camera { get; } = new();

    readonly IDispatcher mainThread;

    Phone(MauiApp app, Window window, IDispatcher mainThread)
    {
        App = app;
        Window = window;
        this.mainThread = mainThread;
    }

    /// <summary>
    /// Starts the app as the platform does, with the phone's storage pointing it at
    /// <paramref name="server"/>, and shows the Shell's first page.
    /// </summary>
    public static Phone Start(string server = DefaultServer)
    {
        var mainThread = new MainThread();
        DispatcherProvider.SetCurrent(new MainThreadProvider(mainThread));
        return mainThread.DispatchAsync(() =>
        {
            var storage = new MemoryPreferences();
            storage.Set("myCS", server, null);
            SetPlatformPart(typeof(Preferences), storage);

            var mauiApp = MauiProgram.CreateMauiApp();
            var app = mauiApp.Services.GetRequiredService<IApplication>();
            var window = (Window)app.CreateWindow(null);
            window.Handler = new WindowHandler(window, new MauiContext(mauiApp.Services));
            var phone = new Phone(mauiApp, window, mainThread);
            SetPlatformPart(typeof(MediaPicker), phone.Camera);

            var shellContent = phone.Shell.CurrentItem.CurrentItem.CurrentItem;
            var page = ((IShellContentController)shellContent).GetOrCreateContent();
            ((IPageController)page).SendAppearing();
            return phone;
        }).GetAwaiter().GetResult();
    }

    /// <summary>Runs <paramref name="work"/> on the phone's main thread, as a touch or a look at the screen does.</summary>
    public Task<T> Run<T>(Func<T> work) => mainThread.DispatchAsync(work);

    // The platform hands MAUI its storage and camera through internal setters.
    static void SetPlatformPart(Type owner, object part) =>
        owner.GetMethod("SetDefault", BindingFlags.Static | BindingFlags.NonPublic)!.Invoke(null, [part]);

    sealed class MainThreadProvider(MainThread mainThread) : IDispatcherProvider
    {
        public IDispatcher GetForCurrentThread() => mainThread;
    }

    /// <summary>
    /// The phone's main thread: the app's work, the touches and the screen run on it one at a
    /// time, and what the app awaits there goes on there.
    /// </summary>
    sealed class MainThread : SynchronizationContext, IDispatcher
    {
        readonly BlockingCollection<Action> work = [];
        readonly Thread thread;

        public MainThread()
        {
            thread = new Thread(() =>
            {
                SetSynchronizationContext(this);
                foreach (var action in work.GetConsumingEnumerable())
                    action();
            }) { IsBackground = true, Name = "Phone main thread" };
            thread.Start();
        }

        public bool IsDispatchRequired => Thread.CurrentThread != thread;

        public bool Dispatch(Action action)
        {
            work.Add(action);
            return true;
        }

        public bool DispatchDelayed(TimeSpan delay, Action action)
        {
            Task.Delay(delay).ContinueWith(_ => Dispatch(action));
            return true;
        }

        public IDispatcherTimer CreateTimer() => throw new NotSupportedException("The phone stand-in has no timers.");

        public override void Post(SendOrPostCallback callback, object? state) => Dispatch(() => callback(state));
    }

    /// <summary>The window's place on the screen: it only carries the app's services.</summary>
    sealed class WindowHandler(IElement window, IMauiContext context) : IElementHandler
    {
        public object PlatformView => this;
        public IElement VirtualView { get; private set; } = window;
        public IMauiContext MauiContext { get; private set; } = context;
        public void SetMauiContext(IMauiContext mauiContext) => MauiContext = mauiContext;
        public void SetVirtualView(IElement view) => VirtualView = view;
        public void UpdateValue(string property) { }
        public void Invoke(string command, object? args) { }
        public void DisconnectHandler() { }
    }

    /// <summary>The phone's storage, kept in memory for as long as the app runs.</summary>
    sealed class MemoryPreferences : IPreferences
    {
        readonly Dictionary<string, object?> values = [];

        static string Key(string key, string? sharedName) => sharedName + "/" + key;
        public bool ContainsKey(string key, string? sharedName) => values.ContainsKey(Key(key, sharedName));
        public void Remove(string key, string? sharedName) => values.Remove(Key(key, sharedName));
        public void Clear(string? sharedName) => values.Clear();
        public void Set<T>(string key, T value, string? sharedName) => values[Key(key, sharedName)] = value;
        public T Get<T>(string key, T defaultValue, string? sharedName) =>
            values.TryGetValue(Key(key, sharedName), out var value) ? (T)value! : defaultValue;
    }
}

/// <summary>The phone's photo camera: it returns the file that was put in front of it.</summary>
public sealed class PhoneCamera : IMediaPicker
{
    public string? NextPhoto { get; set; }

    public bool IsCaptureSupported => true;

    public Task<FileResult?> CapturePhotoAsync(MediaPickerOptions? options = null)
    {
        var photo = NextPhoto is null ? null : new FileResult(Path.GetFullPath(NextPhoto));
        NextPhoto = null;
        return Task.FromResult(photo);
    }

    public Task<FileResult?> PickPhotoAsync(MediaPickerOptions? options = null) => throw new NotSupportedException();
    public Task<List<FileResult>> PickPhotosAsync(MediaPickerOptions? options = null) => throw new NotSupportedException();
    public Task<FileResult?> PickVideoAsync(MediaPickerOptions? options = null) => throw new NotSupportedException();
    public Task<List<FileResult>> PickVideosAsync(MediaPickerOptions? options = null) => throw new NotSupportedException();
    public Task<FileResult?> CaptureVideoAsync(MediaPickerOptions? options = null) => throw new NotSupportedException();
}
