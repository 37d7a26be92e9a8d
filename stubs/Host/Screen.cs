// Stand-in for the phone's screen: shows the current page as text, numbers what can be touched,
// and passes touches, typing and camera reads on to the real controls.
using System.Collections;
using System.Reflection;
using System.Text;
using BarcodeScanning;

namespace PhoneHost;

public sealed class Screen(Phone phone)
{
    // What a number on the screen stands for: a touch, an entry to type into, a row to select.
    readonly Dictionary<int, Action> touches = [];
    readonly Dictionary<int, Entry> entries = [];
    readonly Dictionary<int, (SelectableItemsView List, object Item)> rows = [];
    CameraView? camera;
    StringBuilder text = new();

    public static Page Page => Shell.Current.CurrentPage;

    /// <summary>The current page as text; each thing that can be touched gets a number.</summary>
    public string Render()
    {
        for (int attempt = 0; ; attempt++)
        {
            try
            {
                touches.Clear();
                entries.Clear();
                rows.Clear();
                camera = null;
                text = new StringBuilder();
                var page = Page;
                text.AppendLine($"=== {page.Title} ({page.GetType().Name}) ===");
                Show(page, 0);
                return text.ToString();
            }
            catch (InvalidOperationException) when (attempt < 10)
            {
                // The app changed a list while it was being shown: look again.
                Thread.Sleep(50);
            }
        }
    }

    /// <summary>Carries out one line of input on the phone's main thread; false once the user quits.</summary>
    public Task<bool> Handle(string line) => phone.Run(() => HandleOnMainThread(line)).Unwrap();

    async Task<bool> HandleOnMainThread(string line)
    {
        var parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0)
            return true;
        Render();
        switch (parts[0])
        {
            case "quit":
                return false;
            case "back":
                // The phone's back button.
                await Shell.Current.Navigation.PopAsync();
                break;
            case "type" when parts.Length >= 2 && int.TryParse(parts[1], out int n) && entries.TryGetValue(n, out var entry):
                entry.Text = parts.Length == 3 ? parts[2] : string.Empty;
                break;
            case "select" when parts.Length == 2 && int.TryParse(parts[1], out int n) && rows.TryGetValue(n, out var row):
                row.List.SelectedItem = row.Item;
                break;
            case "scan" when parts.Length >= 2:
                if (camera?.Detect(line.Trim()[5..]) != true)
                    Console.WriteLine("camera off");
                break;
            case "photo" when parts.Length >= 2:
                phone.Camera.NextPhoto = line.Trim()[6..];
                break;
            default:
                if (int.TryParse(parts[0], out int t) && touches.TryGetValue(t, out var touch))
                    touch();
                else
                    Console.WriteLine("? " + line);
                break;
        }
        return true;
    }

    /// <summary>Waits until the app's work has ended: the screen stays the same for a moment.</summary>
    public async Task<string> Settle(int quietMilliseconds = 800, int maxMilliseconds = 20000)
    {
        string last = await phone.Run(Render);
        int quiet = 0;
        for (int waited = 0; quiet < quietMilliseconds && waited < maxMilliseconds; waited += 100)
        {
            await Task.Delay(100);
            string now = await phone.Run(Render);
            quiet = now == last ? quiet + 100 : 0;
            last = now;
        }
        return last;
    }

    int Next => touches.Count + entries.Count + rows.Count + 1;

    int Number(Action touch)
    {
        int n = Next;
        touches[n] = touch;
        return n;
    }

    void Line(int depth, string line) => text.Append(' ', depth * 2).AppendLine(line);

    void Show(Element element, int depth)
    {
        if (element is VisualElement { IsVisible: false })
            return;
        string? taps = Taps(element);
        switch (element)
        {
            case Label label when !string.IsNullOrWhiteSpace(label.Text ?? label.FormattedText?.ToString()):
                Line(depth, (taps ?? "") + (label.Text ?? label.FormattedText!.ToString()));
                return;
            case Entry entry:
                int e = Next;
                entries[e] = entry;
                Line(depth, $"{e} entry [{entry.Placeholder}]: {entry.Text}");
                return;
            case Button button:
                string name = string.IsNullOrEmpty(button.Text) ? (button.ImageSource as FileImageSource)?.File ?? "" : button.Text;
                IButton touch = button;
                Line(depth, $"{Number(() => { touch.Pressed(); touch.Released(); touch.Clicked(); })} button <{name}>");
                return;
            case ActivityIndicator indicator:
                if (indicator.IsRunning)
                    Line(depth, "(busy…)");
                return;
            case CameraView cameraView:
                camera = cameraView;
                Line(depth, cameraView.CameraEnabled ? "[camera on]" : "[camera off]");
                return;
            case Image image:
                Line(depth, (taps ?? "") + (image.Source is null ? "[no image]" : "[image]"));
                return;
            case RefreshView refresh:
                Line(depth, $"{Number(() => refresh.IsRefreshing = true)} pull to refresh");
                break;
            case ItemsView list:
                ShowRows(list, depth);
                return;
            case SwipeView swipe:
                // The row first, then what a swipe on it offers.
                Show(swipe.Content, depth);
                foreach (var item in swipe.LeftItems.Concat(swipe.RightItems).OfType<MenuItem>())
                    Line(depth, $"{Number(() => ((IMenuItemController)item).Activate())} swipe <{item.Text}>");
                return;
            default:
                if (taps != null)
                    Line(depth, taps);
                break;
        }
        foreach (var child in ((IVisualTreeElement)element).GetVisualChildren().OfType<Element>())
            Show(child, depth + (taps != null ? 1 : 0));
    }

    // An element with a tap gesture: its number and "tap".
    string? Taps(Element element)
    {
        if (element is not View view || view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is not { } tap)
            return null;
        var sendTapped = typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.Instance | BindingFlags.NonPublic)!;
        return $"{Number(() => sendTapped.Invoke(tap, [view, null]))} tap: ";
    }

    void ShowRows(ItemsView list, int depth)
    {
        var items = (list.ItemsSource as IEnumerable)?.Cast<object>().ToList() ?? [];
        Line(depth, items.Count == 0 ? "list: (empty)" : "list:");
        foreach (var item in items)
        {
            var row = list.ItemTemplate?.CreateContent() as View ?? new Label { Text = item.ToString() };
            row.BindingContext = item;
            row.Parent = list;
            if (list is SelectableItemsView { SelectionMode: not SelectionMode.None } selectable)
            {
                int n = Next;
                rows[n] = (selectable, item);
                Line(depth + 1, $"{n} row{(Equals(selectable.SelectedItem, item) ? " (selected)" : "")}:");
            }
            else
            {
                Line(depth + 1, "row:");
            }
            Show(row, depth + 2);
        }
    }
}
