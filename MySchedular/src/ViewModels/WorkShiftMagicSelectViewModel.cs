/*
 * Backs a dialog of actions for one work shift: publish, unpublish, move to next week or month,
 * and copy to a week or month. Each action sends a WorkShiftEvent with Item.Id through
 * EventDispatcher. When HasErrorWithMsg reports no error, it clears IsCancelled and closes.
 * Publish, unpublish and the moves also store the returned shift in UpdatedItem, while the two
 * copy actions leave UpdatedItem untouched. The two Visibility properties follow Item.IsApplied,
 * so the view shows one set of controls or the other.
 */
using AppResource;
using Common.Util;
using MySchedular.Util;
using MySchedular.Views;
using RemoteAppEvent.Event;
using RemoteAppEvent.Result;
using RemoteDto;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Input;

namespace MySchedular.ViewModels
{
    [Export(typeof(WorkShiftMagicSelectViewModel))]
    public class WorkShiftMagicSelectViewModel : ManagedViewModel<WorkShiftMagicSelectView>
    {
        private string _displayName = SchedulerResource.Msg_Please_Select;

        private WorkShiftDto _item;

        /// <summary>
        /// True until an action succeeds, so closing with Escape or DoClose alone reports a cancel.
        /// </summary>
        public bool IsCancelled = true;

        public override string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        /// <summary>
        /// The setter raises notifications for the two visibility properties derived from Item, so
        /// the view re-evaluates them whenever a new shift is assigned.
        /// </summary>
        public WorkShiftDto Item
        {
            get { return _item; }
            set
            {
                _item = value;
                NotifyOfPropertyChange(() => VisibleWhenApplied);
                NotifyOfPropertyChange(() => VisibleWhenUnApplied);
            }
        }

        /// <summary>
        /// Visible only for a non-null, applied shift; null counts as not applied. With Item null,
        /// this gives Collapsed and VisibleWhenUnApplied gives Visible.
        /// </summary>
        public Visibility VisibleWhenApplied
        {
            get
            {
                if (Item == null || !Item.IsApplied) return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }

        /// <summary>
        /// Exact inverse of VisibleWhenApplied, so exactly one of the two is Visible at any time.
        /// </summary>
        public Visibility VisibleWhenUnApplied
        {
            get
            {
                if (Item == null || !Item.IsApplied) return Visibility.Visible;
                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Shift returned by publish, unpublish or a move. It starts null, and the copy actions do
        /// not change it.
        /// </summary>
        public WorkShiftDto UpdatedItem { get; set; }

        public void DoPublish()
        {
            WaitCursor.Show();
            if (Item == null) return;
            if (!CheckAccount()) return;
            // The request is keyed by Item.Id only. Item itself is never changed by the actions;
            // the returned Dto goes to UpdatedItem.
            WorkShiftEventResult result = (WorkShiftEventResult)new EventDispatcher().Dispatch(new WorkShiftEvent(WorkShiftEvent.PublishItem)
            {
                ItemId = Item.Id
            });
            if (!HasErrorWithMsg(result))
            {
                UpdatedItem = result.Dto;
                IsCancelled = false;
                DoClose();
            }
        }

        public void DoUnPublish()
        {
            WaitCursor.Show();
            if (Item == null) return;
            if (!CheckAccount()) return;
            WorkShiftEventResult result = (WorkShiftEventResult)new EventDispatcher().Dispatch(new WorkShiftEvent(WorkShiftEvent.UnPublishItem)
            {
                ItemId = Item.Id
            });
            if (HasErrorWithMsg(result))
            {
                return;
            }
            else
            {
                UpdatedItem = result.Dto;
                IsCancelled = false;
                DoClose();
            }
        }

        public void MoveToNextWeek()
        {
            WaitCursor.Show();
            if (Item == null) return;
            if (!CheckAccount()) return;
            WorkShiftEventResult result = (WorkShiftEventResult)new EventDispatcher().Dispatch(new WorkShiftEvent(WorkShiftEvent.MoveToNextWeek)
            {
                ItemId = Item.Id
            });
            if (!HasErrorWithMsg(result))
            {
                IsCancelled = false;
                UpdatedItem = result.Dto;
                DoClose();
            }
        }

        public void MoveToNextMonth()
        {
            WaitCursor.Show();
            if (Item == null) return;
            if (!CheckAccount()) return;
            WorkShiftEventResult result = (WorkShiftEventResult)new EventDispatcher().Dispatch(new WorkShiftEvent(WorkShiftEvent.MoveToNextMonth)
            {
                ItemId = Item.Id
            });
            if (!HasErrorWithMsg(result))
            {
                IsCancelled = false;
                UpdatedItem = result.Dto;
                DoClose();
            }
        }

        /// <summary>
        /// Unlike the other actions, a successful copy stores no result, so the dialog closes with
        /// IsCancelled false and UpdatedItem unchanged.
        /// </summary>
        public void CopyToWeek()
        {
            WaitCursor.Show();
            if (Item == null) return;
            if (!CheckAccount()) return;
            WorkShiftEventResult result = (WorkShiftEventResult)new EventDispatcher().Dispatch(new WorkShiftEvent(WorkShiftEvent.CopyToWeek)
            {
                ItemId = Item.Id
            });
            if (!HasErrorWithMsg(result))
            {
                IsCancelled = false;
                DoClose();
            }
        }

        public void CopyToMonth()
        {
            WaitCursor.Show();
            if (Item == null) return;
            if (!CheckAccount()) return;
            WorkShiftEventResult result = (WorkShiftEventResult)new EventDispatcher().Dispatch(new WorkShiftEvent(WorkShiftEvent.CopyToMonth)
            {
                ItemId = Item.Id
            });
            if (!HasErrorWithMsg(result))
            {
                IsCancelled = false;
                DoClose();
            }
        }


        public void DoClose()
        {
            TryClose();
        }

        public void PreviewKeyUp(KeyEventArgs e)
        {
            // Escape closes without touching IsCancelled, so it counts as a cancel unless an
            // action has already succeeded.
            if (e.Key.Equals(Key.Escape)) DoClose();
        }

        protected override void RefreshView()
        {
        }
    }
}
