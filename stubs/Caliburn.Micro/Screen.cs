// Stand-in for Caliburn.Micro's WPF part, written from this repository's callers: the 1.x
// synchronous screen lifecycle (activate when its window is shown, deactivate with close=true when
// the window closes; a tab host activates and deactivates through IActivate/IDeactivate), its
// attached view, and TryClose.
using System;
using System.Windows;

namespace Caliburn.Micro
{
    /// <summary>Raised by Screen.Activated. WasInitialized is true on the first activation.</summary>
    public class ActivationEventArgs : EventArgs
    {
        public bool WasInitialized { get; set; }
    }

    /// <summary>Raised by Screen.Deactivated. WasClosed is true when the screen's window closed.</summary>
    public class DeactivationEventArgs : EventArgs
    {
        public bool WasClosed { get; set; }
    }

    /// <summary>A screen its caller activates (the tab host that shows it, a conductor).</summary>
    public interface IActivate
    {
        void Activate();
    }

    /// <summary>A screen its caller deactivates; close is true when it is closed for good.</summary>
    public interface IDeactivate
    {
        void Deactivate(bool close);
    }

    public class Screen : PropertyChangedBase, IActivate, IDeactivate
    {
        private string displayName;
        private bool isActive;
        private bool isInitialized;
        private object view;
        // The window WindowManager opened for this screen; TryClose closes it. Typed object so the
        // class loads without WPF (models are used in tests on Linux).
        internal object HostWindow;

        public Screen()
        {
            displayName = GetType().FullName;
        }

        public event EventHandler<ActivationEventArgs> Activated;

        public event EventHandler<DeactivationEventArgs> Deactivated;

        /// <summary>The title of the window WindowManager opens for this screen (bound one-way to
        /// Window.Title unless the view sets its own title).</summary>
        public virtual string DisplayName
        {
            get { return displayName; }
            set
            {
                displayName = value;
                NotifyOfPropertyChange("DisplayName");
            }
        }

        public bool IsActive
        {
            get { return isActive; }
            private set
            {
                isActive = value;
                NotifyOfPropertyChange("IsActive");
            }
        }

        /// <summary>Runs each time the screen is activated, after its view is bound and before its
        /// window is shown.</summary>
        protected virtual void OnActivate()
        {
        }

        /// <summary>Runs when the screen is deactivated; close is true when its window closed.</summary>
        protected virtual void OnDeactivate(bool close)
        {
        }

        /// <summary>Runs once the attached view has loaded.</summary>
        protected virtual void OnViewLoaded(object view)
        {
        }

        /// <summary>The view ViewModelBinder last bound to this screen (the view itself, not a
        /// window made around it), or null before binding.</summary>
        public object GetView(object context = null)
        {
            return view;
        }

        /// <summary>Closes the window this screen is shown in, if any.</summary>
        public void TryClose()
        {
            TryClose(null);
        }

        /// <summary>Closes the window this screen is shown in. For a dialog a non-null
        /// dialogResult becomes the window's DialogResult, which ShowDialog returns.</summary>
        public void TryClose(bool? dialogResult)
        {
            UIThread.Run(() =>
            {
                Window window = HostWindow as Window ?? view as Window;
                if (window == null) return;
                if (dialogResult.HasValue)
                {
                    try
                    {
                        window.DialogResult = dialogResult;
                        return;
                    }
                    catch (InvalidOperationException)
                    {
                        // Not shown as a dialog: a plain close follows.
                    }
                }
                window.Close();
            });
        }

        void IActivate.Activate()
        {
            Activate();
        }

        void IDeactivate.Deactivate(bool close)
        {
            Deactivate(close);
        }

        internal void Activate()
        {
            if (isActive) return;
            bool initializing = !isInitialized;
            isInitialized = true;
            IsActive = true;
            OnActivate();
            EventHandler<ActivationEventArgs> handler = Activated;
            if (handler != null) handler(this, new ActivationEventArgs { WasInitialized = initializing });
        }

        internal void Deactivate(bool close)
        {
            if (!isActive) return;
            IsActive = false;
            OnDeactivate(close);
            EventHandler<DeactivationEventArgs> handler = Deactivated;
            if (handler != null) handler(this, new DeactivationEventArgs { WasClosed = close });
        }

        internal void AttachView(object newView)
        {
            view = newView;
            FrameworkElement element = newView as FrameworkElement;
            if (element == null) return;
            if (element.IsLoaded)
            {
                OnViewLoaded(element);
                return;
            }
            RoutedEventHandler loaded = null;
            loaded = (s, e) =>
            {
                element.Loaded -= loaded;
                OnViewLoaded(element);
            };
            element.Loaded += loaded;
        }
    }
}
