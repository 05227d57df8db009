// Stands in for an Android phone: its main thread (a loop that runs posted work and async
// continuations), its screen (the page on top printed as text whenever the main thread has been
// idle for a moment after work) and its finger (commands read as lines of text, each once the app
// has nothing left to do by itself).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Android.App;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Android
{
    public sealed class Phone
    {
        const int IdleMilliseconds = 100;

        readonly BlockingCollection<Action> _work = new BlockingCollection<Action>();
        readonly TextWriter _screen;
        readonly object _gate = new object();
        readonly List<Action<string>> _targets = new List<Action<string>>();
        readonly HashSet<Picker> _pickers = new HashSet<Picker>();
        readonly List<string> _notes = new List<string>();
        Thread _thread;
        AlertArguments _alert;
        Picker _picker;
        bool _acted;
        long _sent;
        long _handled;
        long _shown;
        int _operations;
        int _pending;
        volatile bool _idle;

        public Phone(TextWriter screen) => _screen = screen;

        public static Phone Current { get; private set; }

        public string Screen { get; private set; } = string.Empty;

        public bool IsMainThread => Thread.CurrentThread == _thread;

        /// <summary>Starts the main thread and the activity on it, as Android does: OnCreate with no saved state.</summary>
        public void Start(Activity activity)
        {
            Current = this;
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) => _alert = alert);
            _thread = new Thread(Loop) { Name = "main", IsBackground = true };
            _thread.Start();
            Post(() => activity.PerformCreate(null));
        }

        /// <summary>The phone program: starts the activity, then takes one command a line until quit or the end of input.</summary>
        public static void Run(Activity activity, TextReader input, TextWriter output)
        {
            var phone = new Phone(output);
            phone.Start(activity);
            string line;
            while (phone._thread.IsAlive && (line = input.ReadLine()) != null)
            {
                phone.WaitQuiet();
                phone.Send(line);
            }
            phone.WaitQuiet();
            phone.Stop();
        }

        public void Post(Action work)
        {
            if (!_work.IsAddingCompleted)
            {
                Interlocked.Increment(ref _pending);
                _work.Add(work);
            }
        }

        /// <summary>Hands a command to the finger, on the main thread.</summary>
        public void Send(string command)
        {
            var id = Interlocked.Increment(ref _sent);
            Post(() =>
            {
                _handled = id;
                Act(command);
            });
        }

        /// <summary>Waits for a screen, printed after the last command, that fits the condition.</summary>
        public string WaitFor(Func<string, bool> condition, int timeoutMilliseconds = 20000)
        {
            var deadline = DateTime.UtcNow.AddMilliseconds(timeoutMilliseconds);
            lock (_gate)
            {
                while (!(_shown >= Interlocked.Read(ref _sent) && condition(Screen)))
                {
                    var left = deadline - DateTime.UtcNow;
                    if (left <= TimeSpan.Zero)
                    {
                        throw new TimeoutException("The screen never fit. Last screen:\n" + Screen);
                    }
                    Monitor.Wait(_gate, left);
                }
                return Screen;
            }
        }

        public string WaitFor(string text, int timeoutMilliseconds = 20000) => WaitFor(screen => screen.Contains(text), timeoutMilliseconds);

        public void Stop()
        {
            if (_thread != Thread.CurrentThread)
            {
                Post(Stop);
                _thread?.Join(5000);
                return;
            }
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            _work.CompleteAdding();
        }

        /// <summary>
        /// Unlike Xamarin.Forms on Android, which starts another app through an intent, opening a
        /// link here only records a note. The note is printed with later screens and cleared by the
        /// next command.
        /// </summary>
        internal void Open(Uri uri)
        {
            var subject = uri.Query.StartsWith("?subject=") ? Uri.UnescapeDataString(uri.Query.Substring(9)) : string.Empty;
            var line = uri.Scheme == "mailto" ? $"[mail] to: {Uri.UnescapeDataString(uri.OriginalString.Substring(7).Split('?')[0])} subject: {subject}" : $"[browser] {uri.OriginalString}";
            _notes.Add(line);
        }

        /// <summary>Waits until the screen printed after the last command is shown and the app has nothing
        /// left to do by itself: no work queued or running, no async operation pending unless an alert waits.</summary>
        void WaitQuiet()
        {
            lock (_gate)
            {
                while (_thread.IsAlive && !(Volatile.Read(ref _pending) == 0 && _idle && _shown >= Interlocked.Read(ref _sent) && (Volatile.Read(ref _operations) == 0 || _alert != null)))
                {
                    Monitor.Wait(_gate, IdleMilliseconds);
                }
            }
        }

        void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new MainThreadContext(this));
            while (!_work.IsCompleted)
            {
                if (_work.TryTake(out var work, _idle ? 1000 : IdleMilliseconds))
                {
                    _idle = false;
                    // An exception from posted work is only printed, and the loop goes on. On
                    // Android, an unhandled exception on the main thread ends the app.
                    try
                    {
                        work();
                    }
                    catch (Exception ex)
                    {
                        Console.Error.WriteLine($"[crash] {ex}");
                    }
                    Interlocked.Decrement(ref _pending);
                }
                else if (!_idle)
                {
                    Render();
                    _idle = true;
                }
            }
        }

        void Show(string text)
        {
            lock (_gate)
            {
                Screen = text;
                _shown = _handled;
                _screen.WriteLine(text);
                _screen.Flush();
                Monitor.PulseAll(_gate);
            }
        }

        void Render()
        {
            var main = Application.Current?.MainPage;
            if (main == null)
            {
                return;
            }
            EnablePlatform(main);
            var page = TopPage(main, out var navigationPage);
            foreach (var picker in Descendants(page).OfType<Picker>().Where(_pickers.Add))
            {
                picker.FocusChangeRequested += (sender, request) =>
                {
                    _picker = (Picker)sender;
                    request.Result = true;
                };
            }
            _targets.Clear();
            var text = new StringBuilder($"== {page.Title} ==");
            if (navigationPage != null)
            {
                text.Append($" (bar {navigationPage.BarBackgroundColor.ToHex()} text {navigationPage.BarTextColor.ToHex()})");
            }
            text.AppendLine();
            foreach (var line in Lines(page))
            {
                text.AppendLine(line);
            }
            if (_picker != null)
            {
                var picker = _picker;
                text.AppendLine($"-- picker: {picker.Title} --");
                for (var i = 0; i < picker.Items.Count; i++)
                {
                    text.AppendLine($"  pick {i + 1}: {picker.Items[i]}{(i == picker.SelectedIndex ? " (chosen)" : string.Empty)}");
                }
            }
            foreach (var note in _notes)
            {
                text.AppendLine(note);
            }
            if (_alert != null)
            {
                text.AppendLine($"!! alert: {_alert.Title}: {_alert.Message} [ok: {_alert.Cancel}]");
            }
            var screen = text.ToString().TrimEnd();
            if (screen != Screen || _acted)
            {
                _acted = false;
                Show(screen);
            }
        }

        static void EnablePlatform(Page page)
        {
            page.IsPlatformEnabled = true;
            foreach (var child in ChildPages(page))
            {
                EnablePlatform(child);
            }
        }

        static IEnumerable<Page> ChildPages(Page page)
        {
            switch (page)
            {
                case MasterDetailPage masterDetail:
                    return new[] { masterDetail.Master, masterDetail.Detail }.Where(child => child != null);
                case NavigationPage navigationPage:
                    return navigationPage.Pages;
                default:
                    return Enumerable.Empty<Page>();
            }
        }

        static Page TopPage(Page page, out NavigationPage navigationPage)
        {
            navigationPage = null;
            while (true)
            {
                switch (page)
                {
                    case MasterDetailPage masterDetail:
                        page = masterDetail.IsPresented ? masterDetail.Master : masterDetail.Detail;
                        break;
                    case NavigationPage navigation:
                        navigationPage = navigation;
                        page = navigation.CurrentPage;
                        break;
                    default:
                        return page;
                }
            }
        }

        static IEnumerable<Element> Descendants(Element element) =>
            ((IElementController)element).LogicalChildren.SelectMany(child => new[] { child }.Concat(Descendants(child)));

        int Target(Action<string> action)
        {
            _targets.Add(action);
            return _targets.Count;
        }

        static Action<string> Taps(IList<IGestureRecognizer> recognizers, View sender) =>
            _ => { foreach (var tap in recognizers.OfType<TapGestureRecognizer>().ToList()) tap.SendTapped(sender); };

        /// <summary>The visible elements' text in tree order, with a number before each thing a finger can act on.</summary>
        List<string> Lines(Element element)
        {
            var lines = new List<string>();
            if (element is VisualElement visual && !visual.IsVisible)
            {
                return lines;
            }
            var tappable = element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any() ? Target(Taps(view.GestureRecognizers, view)) : 0;
            switch (element)
            {
                case Label label:
                    var text = label.FormattedText == null
                        ? label.Text
                        : string.Concat(label.FormattedText.Spans.Select(span =>
                            (span.GestureRecognizers.OfType<TapGestureRecognizer>().Any() ? $"[{Target(Taps(span.GestureRecognizers, label))}]" : string.Empty) + span.Text));
                    if (!string.IsNullOrEmpty(text))
                    {
                        lines.Add(text);
                    }
                    break;
                case Entry entry:
                    lines.Add($"[{Target(typed => entry.Text = typed)}] [{entry.Text}] {entry.BackgroundColor.ToHex()}");
                    break;
                case Button button:
                    lines.Add($"[{Target(_ => button.SendClicked())}] ({button.Text})");
                    break;
                case RadioButton radio:
                    lines.Add($"[{Target(_ => radio.IsChecked = true)}] ({(radio.IsChecked ? "x" : " ")}) {radio.Content} {radio.TextColor.ToHex()}");
                    break;
                case Image image when image.Source is FileImageSource file:
                    lines.Add($"({file.File})");
                    break;
                case StackLayout row when row.Orientation == StackOrientation.Horizontal:
                    var cells = ((IElementController)row).LogicalChildren.SelectMany(Lines).ToList();
                    if (cells.Count > 0)
                    {
                        lines.Add(string.Join(" ", cells.Select(cell => cell.Trim())));
                    }
                    break;
                default:
                    foreach (var child in ((IElementController)element).LogicalChildren)
                    {
                        lines.AddRange(Lines(child));
                    }
                    break;
            }
            if (tappable > 0)
            {
                lines = new List<string> { $"[{tappable}] " + (lines.Count > 0 ? string.Join(" ", lines) : $"<{element.GetType().Name}>") };
            }
            return lines;
        }

        void Act(string command)
        {
            _acted = true;
            _notes.Clear();
            var parts = command.Trim().Split(' ', 3);
            var number = parts.Length > 1 && int.TryParse(parts[1], out var n) ? n : 0;
            var main = Application.Current?.MainPage;
            switch (parts[0])
            {
                case "tap" when number > 0 && number <= _targets.Count:
                    _targets[number - 1](null);
                    break;
                case "type" when number > 0 && number <= _targets.Count:
                    _targets[number - 1](parts.Length > 2 ? parts[2] : string.Empty);
                    break;
                case "pick" when _picker != null && number > 0 && number <= _picker.Items.Count:
                    _picker.SelectedIndex = number - 1;
                    _picker = null;
                    break;
                case "ok" when _alert != null:
                    var alert = _alert;
                    _alert = null;
                    alert.SetResult(false);
                    break;
                case "menu" when main is MasterDetailPage masterDetail:
                    masterDetail.IsPresented = !masterDetail.IsPresented;
                    break;
                case "back":
                    main?.SendBackButtonPressed();
                    break;
                case "quit":
                    Stop();
                    break;
                default:
                    Show($"? can't do \"{command}\" here");
                    break;
            }
        }

        sealed class MainThreadContext : SynchronizationContext
        {
            readonly Phone _phone;

            public MainThreadContext(Phone phone) => _phone = phone;

            public override void Post(SendOrPostCallback callback, object state) => _phone.Post(() => callback(state));

            public override void Send(SendOrPostCallback callback, object state)
            {
                if (_phone.IsMainThread)
                {
                    callback(state);
                    return;
                }
                using (var done = new ManualResetEventSlim())
                {
                    _phone.Post(() =>
                    {
                        try
                        {
                            callback(state);
                        }
                        finally
                        {
                            done.Set();
                        }
                    });
                    done.Wait();
                }
            }

            public override SynchronizationContext CreateCopy() => this;

            public override void OperationStarted() => Interlocked.Increment(ref _phone._operations);

            public override void OperationCompleted() => Interlocked.Decrement(ref _phone._operations);
        }
    }
}
