/*
 * Wraps a tax item so it can sit in a bindable, selectable list. Setting Data raises change
 * notices for both Data and the derived Display text. Setting IsSelected notifies bindings and
 * then raises SelectEventHandler, with the model as sender and null event args, so listeners read
 * IsSelected themselves.
 */
using Caliburn.Micro;
using RemoteDto;

namespace MySchedular.Other
{
    public class TaxSelectModel : PropertyChangedBase
    {
        public TaxItemDto _data;

        public TaxItemDto Data
        {
            get { return _data; }
            set
            {
                _data = value;
                NotifyOfPropertyChange(() => Data);
                NotifyOfPropertyChange(() => Display);
            }
        }

        private bool _isSelected;

        public event System.EventHandler<System.EventArgs> SelectEventHandler;

        public string Display
        {
            get
            {
                // Display is null while no item is set.
                return _data != null ? _data.Display : null;
            }
        }

        public bool IsSelected
        {
            get {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                NotifyOfPropertyChange(() => IsSelected);
                // Fires on every assignment, even when the value is unchanged.
                OnSelect();
            }
        }

        public void OnSelect()
        {
            if (SelectEventHandler != null)
            {
                SelectEventHandler.Invoke(this, null);
            }
        }
    }
}
