// Stand-in for Caliburn.Micro's WPF part, written from this repository's callers: an
// ObservableCollection whose changes are made on the UI thread, so a bound view never sees a
// change raised from a worker thread.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Caliburn.Micro
{
    public class BindableCollection<T> : ObservableCollection<T>
    {
        public BindableCollection()
        {
        }

        public BindableCollection(IEnumerable<T> collection) : base(collection)
        {
        }

        protected override void InsertItem(int index, T item)
        {
            UIThread.Run(() => base.InsertItem(index, item));
        }

        protected override void SetItem(int index, T item)
        {
            UIThread.Run(() => base.SetItem(index, item));
        }

        protected override void RemoveItem(int index)
        {
            UIThread.Run(() => base.RemoveItem(index));
        }

        protected override void MoveItem(int oldIndex, int newIndex)
        {
            UIThread.Run(() => base.MoveItem(oldIndex, newIndex));
        }

        protected override void ClearItems()
        {
            UIThread.Run(() => base.ClearItems());
        }
    }
}
