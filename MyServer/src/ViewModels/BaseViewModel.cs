/*
 * Gives screens typed access to their attached view and calls RefreshView on every activation, so
 * subclasses can reload or refocus.
 */
using System.Linq.Expressions;
using System.Windows.Controls;
using AppEvent.Event;
using AppEventHandler.Base;
using Caliburn.Micro;

namespace MyServer.ViewModels
{
    public abstract class BaseViewModel<TView> : Screen where TView : ContentControl
    {
        protected TView ThisView
        {
            // The cast throws if the attached view is some other type, and it yields null while no
            // view is attached.
            get { return (TView) GetView(); }
        }

        protected override void OnActivate()
        {
            RefreshView();
        }

        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
        }

        protected abstract void RefreshView();
    }
}
