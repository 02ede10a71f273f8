/*
 * Builds the application's navigation frame and adds debugging aids. The constructor hooks the
 * unhandled-exception handler, loads the XAML, then creates the frame, which becomes the visible
 * root only after its first navigation. The lifecycle handlers are empty, and failures only break
 * into an attached debugger.
 */
using System.Windows;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace VisualPackingList
{
    public partial class App : Application
    {
        public PhoneApplicationFrame RootFrame { get; private set; }

        public App()
        {
            // Hooked before InitializeComponent so exceptions raised while the XAML loads also
            // reach the handler.
            UnhandledException += Application_UnhandledException;
            InitializeComponent();
            InitializePhoneApplication();

            // While debugging, the frame-rate counter is shown and idle detection is off, so the
            // phone does not lock.
            if (System.Diagnostics.Debugger.IsAttached)
            {
                Application.Current.Host.Settings.EnableFrameRateCounter = true;
                PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            }
        }

        private void Application_Launching(object sender, LaunchingEventArgs e) { }

        private void Application_Activated(object sender, ActivatedEventArgs e) { }

        private void Application_Deactivated(object sender, DeactivatedEventArgs e) { }

        private void Application_Closing(object sender, ClosingEventArgs e) { }

        private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            if (System.Diagnostics.Debugger.IsAttached)
            {
                System.Diagnostics.Debugger.Break();
            }
        }

        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            if (System.Diagnostics.Debugger.IsAttached)
            {
                System.Diagnostics.Debugger.Break();
            }
        }

        #region Phone application initialization

        /// <summary>
        /// Stops a second call from building another frame.
        /// </summary>
        private bool phoneApplicationInitialized = false;

        private void InitializePhoneApplication()
        {
            if (phoneApplicationInitialized)
                return;
            
            RootFrame = new PhoneApplicationFrame();
            RootFrame.Navigated += CompleteInitializePhoneApplication;
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;

            phoneApplicationInitialized = true;
        }

        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            // Setting RootVisual here keeps the frame off screen until the first page has
            // navigated in.
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;
            // Unsubscribing means the root is set once, on the first navigation only.
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }

        #endregion
    }
}
