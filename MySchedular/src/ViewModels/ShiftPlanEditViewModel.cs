/*
 * A shift-plan dialog that saves its own changes. DoSave sends the bound Item to the dispatcher as
 * a Create or an Update, depending on IsCreating. On success it keeps the returned item in
 * SavedItem, sets Saved and closes the dialog. When HasErrorWithMsg reports a failure, the dialog
 * stays open so the user can correct the input and try again.
 */
using System;
using System.ComponentModel.Composition;
using RemoteDto;
using MySchedular.Views;
using Caliburn.Micro;
using RemoteAppEvent.Event;
using MySchedular.Com;
using MySchedular.Util;
using RemoteAppEvent.Result;

namespace MySchedular.ViewModels
{
    [Export(typeof(ShiftPlanEditViewModel))]
    public class ShiftPlanEditViewModel : ManagedViewModel<ShiftPlanEditView>
    {
        private string _displayName = AppResource.SchedulerResource.Msg_Create_Edit_Shift_Plan;
        public override string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                _displayName = value;
            }
        }       
        /// <summary>
        /// The setter raises a notification so the view rebinds whenever the caller assigns a
        /// different plan.
        /// </summary>
        private ShiftPlanDto _item;
        public ShiftPlanDto Item
        {
            get
            {
                return _item;
            }
            set
            {
                _item = value;
                NotifyOfPropertyChange(() => Item);
            }
        }
        public bool Saved;
        /// <summary>
        /// Holds the item as the dispatcher returned it, so callers should read this after a save
        /// rather than Item.
        /// </summary>
        public ShiftPlanItem SavedItem { get; set; }
        /// <summary>
        /// The caller must set this before showing the dialog, because it picks the dispatcher
        /// action: true sends Create and false sends Update.
        /// </summary>
        public bool IsCreating;
        public void DoSave()
        {
            WaitCursor.Show();
            // When the account check fails, nothing is sent and Saved stays false.
            if (!CheckAccount())
            {
                return;
            }
            if (IsCreating)
            {
                ShiftPlanEventResult r = (ShiftPlanEventResult)new EventDispatcher().Dispatch(new ShiftPlanEvent(ShiftPlanEvent.Create) { Item = Item });
                if (HasErrorWithMsg(r))
                {
                    return;
                }
                SavedItem = r.Item;
            }
            else
            {
                ShiftPlanEventResult r = (ShiftPlanEventResult)new EventDispatcher().Dispatch(new ShiftPlanEvent(ShiftPlanEvent.Update) { Item = Item });
                if (HasErrorWithMsg(r))
                {
                    return;
                }
                SavedItem = r.Item;
            }
            // Saved is set only after a successful dispatch, so a caller that sees Saved true can
            // also rely on SavedItem being filled.
            Saved = true;
            TryClose();
        }
        public void DoCancel()
        {
            TryClose();
        }
        public void PreviewKeyUp(System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key.Equals(System.Windows.Input.Key.Escape))
            {
                DoCancel();
            }
            if (e.Key.Equals(System.Windows.Input.Key.Return))
            {
                DoSave();
            }
        }
        protected override void RefreshView()
        {
        }
    }
}
