// Stand-in for Silverlight's System.Windows as the phone has it: the application, its UI thread and
// the message box. Nothing is drawn: the screen here is standard output.
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace System.Windows
{
    public class Application
    {
        private readonly UiThread _uiThread = new UiThread();

        public Application()
        {
            Current = this;
            SynchronizationContext.SetSynchronizationContext(_uiThread);
        }

        public static Application Current { get; private set; }
        public FrameworkElement RootVisual { get; set; }
        public SilverlightHost Host { get; } = new SilverlightHost();
        public IList ApplicationLifetimeObjects { get; } = new List<object>();
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        /// <summary>
        /// Ends the app; the host hears of it through Closing.
        /// </summary>
        public void Terminate()
        {
            Microsoft.Phone.Shell.PhoneApplicationService.Current.RaiseClosing();
        }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            XamlLoader.Load(component, resourceLocator);
        }

        /// <summary>
        /// Runs the work posted to the UI thread until no async operation is pending. An exception
        /// there raises UnhandledException and then ends the app, as on the phone.
        /// </summary>
        public void RunUiThread()
        {
            try
            {
                _uiThread.Run();
            }
            catch
            {
                UnhandledException?.Invoke(this, new ApplicationUnhandledExceptionEventArgs());
                throw;
            }
        }
    }

    /// <summary>
    /// The phone's UI thread: posted work runs in order on the thread that calls Run.
    /// </summary>
    internal class UiThread : SynchronizationContext
    {
        private readonly BlockingCollection<Action> _posted = new BlockingCollection<Action>();
        private int _pending;

        public override void Post(SendOrPostCallback d, object state)
        {
            _posted.Add(() => d(state));
        }

        public override void OperationStarted()
        {
            Interlocked.Increment(ref _pending);
        }

        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref _pending);
            _posted.Add(() => { });
        }

        public void Run()
        {
            while (_pending > 0 || _posted.Count > 0)
                _posted.Take()();
        }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs { }

    public class SilverlightHost
    {
        public Settings Settings { get; } = new Settings();
    }

    public class Settings
    {
        public bool EnableFrameRateCounter { get; set; }
    }

    public static class MessageBox
    {
        public static void Show(string messageBoxText)
        {
            Console.WriteLine(messageBoxText);
        }
    }
}
