/*
 * Stand-in for Windows Media Center's add-in API (Microsoft.MediaCenter.UI): the model classes,
 * commands, timers and the page session that the add-in's code uses. Only the members the add-in
 * calls; the page markup (MCML) and its renderer are not part of it. As in the host, timer ticks,
 * deferred calls and the media transport's change events reach the add-in one after another on
 * one UI thread (here a background thread), after the code that caused them has returned.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace Microsoft.MediaCenter.UI
{
    public delegate void PropertyChangedEventHandler(IPropertyObject sender, string property);

    public delegate void DeferredHandler(object args);

    internal static class UiThread
    {
        private static readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();

        static UiThread()
        {
            Thread thread = new Thread(delegate()
            {
                foreach (Action action in _queue.GetConsumingEnumerable())
                {
                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        // reported; the UI thread goes on with the next event
                        Console.Error.WriteLine(e);
                    }
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }

        public static void Post(Action action)
        {
            _queue.Add(action);
        }
    }

    public interface IPropertyObject
    {
        event PropertyChangedEventHandler PropertyChanged;
    }

    public interface IModelItemOwner
    {
    }

    public class ModelItem : IModelItemOwner, IPropertyObject
    {
        public ModelItem()
        {
        }

        public ModelItem(IModelItemOwner owner)
        {
            Owner = owner;
        }

        public IModelItemOwner Owner { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void FirePropertyChanged(string property)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, property);
            }
        }
    }

    public class Command : ModelItem
    {
        public Command()
        {
        }

        public Command(IModelItemOwner owner) : base(owner)
        {
        }

        public string Description { get; set; }

        public bool Available { get; set; } = true;

        public event EventHandler Invoked;

        public void Invoke()
        {
            EventHandler handler = Invoked;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }

    public class Choice : ModelItem
    {
        public Choice()
        {
        }

        public Choice(IModelItemOwner owner, string description, IList options) : base(owner)
        {
            Options = options;
        }

        /// <summary>The very list that was handed in.</summary>
        public IList Options { get; set; }

        public int ChosenIndex { get; set; }
    }

    /// <summary>A view over the very list that was handed in as Source.</summary>
    public class ArrayListDataSet : ModelItem, IEnumerable
    {
        public ArrayListDataSet()
        {
        }

        public ArrayListDataSet(IModelItemOwner owner) : base(owner)
        {
        }

        public IList Source { get; set; }

        public int Count
        {
            get { return Source == null ? 0 : Source.Count; }
        }

        public object this[int index]
        {
            get { return Source[index]; }
        }

        public IEnumerator GetEnumerator()
        {
            return (Source ?? new object[0]).GetEnumerator();
        }
    }

    /// <summary>Raises Tick on the UI thread every Interval milliseconds while started.</summary>
    public class Timer : ModelItem
    {
        private System.Threading.Timer _timer;

        public Timer(IModelItemOwner owner) : base(owner)
        {
        }

        public int Interval { get; set; }

        public bool AutoRepeat { get; set; }

        public bool Enabled { get; private set; }

        public event EventHandler Tick;

        public void Start()
        {
            Stop();
            Enabled = true;
            _timer = new System.Threading.Timer(OnTimer, null, Interval, AutoRepeat ? Interval : Timeout.Infinite);
        }

        public void Stop()
        {
            Enabled = false;
            if (_timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }
        }

        private void OnTimer(object state)
        {
            if (!Enabled)
            {
                return;
            }
            if (!AutoRepeat)
            {
                Enabled = false;
            }
            UiThread.Post(delegate
            {
                EventHandler handler = Tick;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            });
        }
    }

    public static class Application
    {
        /// <summary>Calls the handler once, on the UI thread, after the delay.</summary>
        public static void DeferredInvoke(DeferredHandler handler, object args, TimeSpan delay)
        {
            System.Threading.Timer timer = null;
            timer = new System.Threading.Timer(delegate
            {
                timer.Dispose();
                UiThread.Post(delegate { handler(args); });
            }, null, Timeout.Infinite, Timeout.Infinite);
            timer.Change((long)delay.TotalMilliseconds, Timeout.Infinite);
        }
    }

    public class Image
    {
        public Image(string source)
        {
        }
    }

    public struct Color
    {
        public Color(byte r, byte g, byte b)
        {
        }
    }

    public struct Size
    {
        public Size(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; private set; }

        public int Height { get; private set; }

        public static bool operator ==(Size left, Size right)
        {
            return left.Width == right.Width && left.Height == right.Height;
        }

        public static bool operator !=(Size left, Size right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return obj is Size && this == (Size)obj;
        }

        public override int GetHashCode()
        {
            return Width ^ (Height << 16);
        }
    }

    /// <summary>
    /// Keeps the open page and a history of the pages before it. CurrentSource and
    /// CurrentProperties tell which page is open and what it was handed (its "Para").
    /// </summary>
    public class HistoryOrientedPageSession
    {
        private readonly Stack<KeyValuePair<string, IDictionary<string, object>>> _history = new Stack<KeyValuePair<string, IDictionary<string, object>>>();

        public string CurrentSource { get; private set; }

        public IDictionary<string, object> CurrentProperties { get; private set; }

        public void GoToPage(string source, IDictionary<string, object> uiProperties)
        {
            if (CurrentSource != null)
            {
                _history.Push(new KeyValuePair<string, IDictionary<string, object>>(CurrentSource, CurrentProperties));
            }
            CurrentSource = source;
            CurrentProperties = uiProperties;
        }

        public void LoadPage(string source, IDictionary<string, object> sourceData, IDictionary<string, object> uiProperties)
        {
            _history.Clear();
            CurrentSource = source;
            CurrentProperties = uiProperties;
        }

        public bool BackPage()
        {
            if (_history.Count == 0)
            {
                return false;
            }
            KeyValuePair<string, IDictionary<string, object>> page = _history.Pop();
            CurrentSource = page.Key;
            CurrentProperties = page.Value;
            return true;
        }
    }
}
