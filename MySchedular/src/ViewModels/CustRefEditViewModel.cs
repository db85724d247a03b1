/*
 * Backs a dialog for adding or editing a CustRefDto. Saving dispatches a merge event that carries
 * Item through EventDispatcher. On success it sets Saved and closes; on failure it shows the
 * message and stays open. The caller assigns Item and IsCreating before showing the dialog and
 * reads Saved once it closes.
 */
using MySchedular.Com;
using System;
using System.ComponentModel.Composition;
using MySchedular.Util;
using System.Windows.Input;
using MySchedular.Views;
using Dto;
using AppEvent.Event;

namespace MySchedular.ViewModels
{
    [Export(typeof(CustRefEditViewModel))]
    public class CustRefEditViewModel : ManagedViewModel<CustRefEditView>
    {
        #region Field
        
        private string _displayName = "添加/编辑推荐人信息";

        public bool Saved = false;

        private CustRefDto _item = null;

        public bool IsCreating = false;

        #endregion Field


        #region Method

        protected override void RefreshView()
        {

        }

        #endregion Method

        #region Property

        public override string DisplayName { get { return _displayName; } set { _displayName = value; } }

        public CustRefDto Item
        {
            get { return _item; }
            set
            {
                _item = value;
                NotifyOfPropertyChange(() => Item);
            }
        }

        #endregion Property


        public void LoadData()
        {
            WaitCursor.Show();
        }

        public void DoSave()
        {
            WaitCursor.Show();

            // One merge event is used for both new and existing items; IsCreating is not passed
            // along with it.
            var e = new CustRefEvent(CustRefEvent.MergeRefItem)
            {
                Item = Item
            };
            var r = new EventDispatcher().Dispatch(e, null);
            // On failure the method returns before Saved is set, so the user can correct the data
            // and save again from the still-open dialog.
            if (!r.Success)
            {
                PopUpUtil.Error(r.Msg);
                return;
            }

            // Saved is only true after a successful dispatch, so false means either a cancel or
            // nothing stored.
            Saved = true;
            TryClose();
        }

        public void DoCancel()
        {
            TryClose();
        }

        public void PreviewKeyUp(KeyEventArgs e)
        {
            // Escape cancels without saving. Enter runs the full save, so a failed save on Enter
            // leaves the dialog open with the error shown.
            if (e.Key.Equals(Key.Escape))
            {
                DoCancel();
            }
            else if (e.Key.Equals(Key.Enter))
            {
                DoSave();
            }
        }
    }
}
