/*
 * Backs a small dialog that moves or copies one shift plan by a week or a month, or copies it in
 * place. Each action sends a ShiftPlanEvent carrying Item.Id through EventDispatcher. On success
 * it clears IsCancelled, stores the returned plan and closes the dialog. Move actions replace Item
 * with the returned plan, while copy actions leave Item as it was and put the new plan in NewItem.
 */
using AppResource;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Input;
using MySchedular.Util;
using MySchedular.Views;
using RemoteDto;
using RemoteAppEvent.Event;
using RemoteAppEvent.Result;

namespace MySchedular.ViewModels
{
    [Export(typeof(ShiftPlanMagicSelectViewModel))]
    public class ShiftPlanMagicSelectViewModel : ManagedViewModel<ShiftPlanMagicSelectView>
    {
        private string _displayName = SchedulerResource.Msg_Please_Select;
        /// <summary>
        /// Starts true, so closing with Escape or DoClose, or after a failed or skipped action,
        /// reports a cancel. Only a successful action sets it to false.
        /// </summary>
        public bool IsCancelled = true;
        public override string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        /// <summary>
        /// The plan the actions work on; every action returns without a request while it is null.
        /// </summary>
        public ShiftPlanItem Item { get; set; }
        /// <summary>
        /// Set only by the copy actions, to the plan returned by the dispatcher; moves leave it at
        /// its earlier value.
        /// </summary>
        public ShiftPlanItem NewItem { get; set; }

        /// <summary>
        /// Checks run in order: wait cursor, null Item, then CheckAccount, and only then the remote
        /// request. This action reads result.Success and shows result.Msg itself instead of calling
        /// HasErrorWithMsg; a failure keeps the dialog open with Item unchanged.
        /// </summary>
        public void MoveToPreMonth()
        {
            WaitCursor.Show();
            if (Item == null) return;
            if (!CheckAccount()) return;
            var result = (ShiftPlanEventResult)new EventDispatcher().Dispatch(new ShiftPlanEvent(ShiftPlanEvent.MoveToPreMonth)
            {
                PlanId = Item.Id
            });

            if (!result.Success)
            {
                PopUpUtil.Error(result.Msg);
                return;
            }
            else
            {
                IsCancelled = false;
                // Item is replaced, so the plan returned by the move is what Item holds when the
                // dialog closes.
                Item = result.Item;
                DoClose();
            }
        }

        public void MoveToPreWeek()
        {
            WaitCursor.Show();
            if (Item == null) return;
            if (!CheckAccount()) return;
            var result = (ShiftPlanEventResult)new EventDispatcher().Dispatch(new ShiftPlanEvent(ShiftPlanEvent.MoveToPreWeek)
            {
                PlanId = Item.Id
            });
            // When HasErrorWithMsg reports an error, the method returns with IsCancelled still
            // true and the dialog still open.
            if (HasErrorWithMsg(result)) return;
            IsCancelled = false;
            Item = result.Item;
            DoClose();
        }

        public void MoveToNextWeek()
        {
            WaitCursor.Show();
            if (Item == null) return;
            if (!CheckAccount()) return;
            var result = (ShiftPlanEventResult)new EventDispatcher().Dispatch(new ShiftPlanEvent(ShiftPlanEvent.MoveToNextWeek)
            {
                PlanId = Item.Id
            });
            if (HasErrorWithMsg(result)) return;
            IsCancelled = false;
            Item = result.Item;
            DoClose();
        }

        public void MoveToNextMonth()
        {
            WaitCursor.Show();
            if (Item == null) return;
            if (!CheckAccount()) return;
            var result = (ShiftPlanEventResult)new EventDispatcher().Dispatch(new ShiftPlanEvent(ShiftPlanEvent.MoveToNextMonth)
            {
                PlanId = Item.Id
            });
            if (HasErrorWithMsg(result)) return;
            IsCancelled = false;
            Item = result.Item;
            DoClose();
        }

        public void CopyToPreMonth()
        {
            WaitCursor.Show();
            if (Item == null) return;
            if (!CheckAccount()) return;
            var result = (ShiftPlanEventResult)new EventDispatcher().Dispatch(new ShiftPlanEvent(ShiftPlanEvent.CopyToPreMonth)
            {
                PlanId = Item.Id
            });
            if (HasErrorWithMsg(result)) return;
            IsCancelled = false;
            // Copies keep Item pointing at the source plan; the created plan goes to NewItem.
            NewItem = result.Item;
            DoClose();
        }

        public void CopyToPreWeek()
        {
            WaitCursor.Show();
            if (Item == null) return;
            if (!CheckAccount()) return;
            var result = (ShiftPlanEventResult)new EventDispatcher().Dispatch(new ShiftPlanEvent(ShiftPlanEvent.CopyToPreWeek)
            {
                PlanId = Item.Id
            });
            if (HasErrorWithMsg(result)) return;
            IsCancelled = false;
            NewItem = result.Item;
            DoClose();
        }

        public void Copy()
        {
            WaitCursor.Show();
            if (Item == null) return;
            if (!CheckAccount()) return;
            // Sends ShiftPlanEvent.Copy with only the plan id and no week or month offset; the
            // result is handled like the other copies.
            var result = (ShiftPlanEventResult)new EventDispatcher().Dispatch(new ShiftPlanEvent(ShiftPlanEvent.Copy)
            {
                PlanId = Item.Id
            });
            if (HasErrorWithMsg(result)) return;
            IsCancelled = false;
            NewItem = result.Item;
            DoClose();
        }

        public void CopyToNextWeek()
        {
            WaitCursor.Show();
            if (Item == null) return;
            if (!CheckAccount()) return;
            var result = (ShiftPlanEventResult)new EventDispatcher().Dispatch(new ShiftPlanEvent(ShiftPlanEvent.CopyToNextWeek)
            {
                PlanId = Item.Id
            });
            if (HasErrorWithMsg(result)) return;
            IsCancelled = false;
            NewItem = result.Item;
            DoClose();
        }

        public void CopyToNextMonth()
        {
            WaitCursor.Show();
            if (Item == null) return;
            if (!CheckAccount()) return;
            var result = (ShiftPlanEventResult)new EventDispatcher().Dispatch(new ShiftPlanEvent(ShiftPlanEvent.CopyToNextMonth)
            {
                PlanId = Item.Id
            });
            if (HasErrorWithMsg(result)) return;
            IsCancelled = false;
            NewItem = result.Item;
            DoClose();
        }

        public void DoClose()
        {
            // Closes the screen through Caliburn.Micro's TryClose. Every successful action and the
            // Escape key close the dialog this way.
            TryClose();
        }

        public void PreviewKeyUp(KeyEventArgs e)
        {
            // Only Escape closes the dialog; other keys are ignored, and IsCancelled is left as it
            // is.
            if (e.Key.Equals(Key.Escape)) DoClose();
        }
        protected override void RefreshView()
        {
        }
    }
}
