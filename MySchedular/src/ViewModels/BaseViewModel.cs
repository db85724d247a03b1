/*
 * Abstract screen that calls RefreshView on every activation and gives subclasses a typed handle
 * to the attached view.
 */
using System.Windows.Controls;
using Caliburn.Micro;

namespace MySchedular.ViewModels
{
    public abstract class BaseViewModel<TView> : Screen where TView : ContentControl
    {
        protected abstract void RefreshView();

        /// <summary>
        /// Casts the result of GetView(), so a view that is not a TView throws
        /// InvalidCastException.
        /// </summary>
        protected TView ThisView => (TView)GetView();

        protected override void OnActivate()
        {
            RefreshView();
        }

        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
        }
    }
}
