// Stand-in for the phone's navigation and lifetime (System.Windows.Navigation, Microsoft.Phone):
// one frame that opens the page of a XAML file, and the lifetime events. No back stack.
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Xml.Linq;

namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs { }

    public class NavigationFailedEventArgs : EventArgs { }

    public class NavigationService
    {
        /// <summary>
        /// With no back stack, going back fails, as from the phone's first page.
        /// </summary>
        public bool CanGoBack => false;

        public void GoBack()
        {
            throw new InvalidOperationException("No page to go back to.");
        }
    }
}

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : ContentControl
    {
        public NavigationService NavigationService { get; internal set; }
    }

    public class PhoneApplicationFrame : ContentControl
    {
        public event EventHandler<NavigationEventArgs> Navigated;
        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        public void Navigate(Uri source)
        {
            Assembly app = Application.Current.GetType().Assembly;
            XElement xaml = XamlLoader.Read(app, source.OriginalString.TrimStart('/'));
            if (xaml == null)
            {
                NavigationFailed?.Invoke(this, new NavigationFailedEventArgs());
                return;
            }
            PhoneApplicationPage page = (PhoneApplicationPage)Activator.CreateInstance(app.GetType(xaml.Attribute(XamlLoader.X + "Class").Value));
            page.NavigationService = new NavigationService();
            Content = page;
            Navigated?.Invoke(this, new NavigationEventArgs());
            page.RaiseLoaded();
        }
    }
}

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode { Enabled, Disabled }

    public class LaunchingEventArgs : EventArgs { }

    public class ClosingEventArgs : EventArgs { }

    public class ActivatedEventArgs : EventArgs { }

    public class DeactivatedEventArgs : EventArgs { }

    public class PhoneApplicationService
    {
        public PhoneApplicationService()
        {
            Current = this;
        }

        public static PhoneApplicationService Current { get; private set; }
        public IdleDetectionMode UserIdleDetectionMode { get; set; }
        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ClosingEventArgs> Closing;
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;

        /// <summary>
        /// The phone raises Launching when it starts the app, and Closing when the app ends.
        /// </summary>
        public void RaiseLaunching()
        {
            Launching?.Invoke(this, new LaunchingEventArgs());
        }

        public void RaiseClosing()
        {
            Closing?.Invoke(this, new ClosingEventArgs());
        }
    }
}
