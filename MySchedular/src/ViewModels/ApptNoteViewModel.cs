/*
 * Backs a dialog that shows a TreatmentDto and records how it was closed in public flags that the
 * caller reads after the dialog returns. Save sets isSaved, skip sets isSkipped, and cancel or
 * Escape closes with both left false. Enter is mapped to save.
 */
using Caliburn.Micro;
using MySchedular.Com;
using System;
using System.ComponentModel.Composition;
using MySchedular.Util;
using MySchedular.Views;
using Dto.Treat;
using System.Windows.Input;
using AppEvent.Event;
using AppResource;

namespace MySchedular.ViewModels
{
    [Export(typeof(ApptNoteViewModel))]
    public class ApptNoteViewModel : ManagedViewModel<ApptNoteView>
    {
        #region Field
        
        private string _displayName = "治疗记录摘要和备注";

        /// <summary>
        /// This class only ever sets these flags to true and never resets them, so a reused
        /// instance keeps an earlier result.
        /// </summary>
        public bool isSaved = false;
        public bool isSkipped = false;

        private TreatmentDto _item = null;

        #endregion Field


        #region Method

        protected override void RefreshView()
        {
        }

        #endregion Method

        #region Property

        public override string DisplayName { get { return _displayName; } set { _displayName = value; } }

        public TreatmentDto Item
        {
            get { return _item; }
            set {
                _item = value;
                NotifyOfPropertyChange(() => Item);
            }
        }

        #endregion Property

        public void DoSave()
        {
            // With no Item bound, save does nothing and the dialog stays open, so Enter has no
            // effect until an item is set.
            if (Item != null)
            {
                isSaved = true;
                TryClose();
            }
        }

        public void DoCancel()
        {
            TryClose();
        }

        public void DoSkip()
        {
            isSkipped = true;
            TryClose();
        }

        public void PreviewKeyUp(KeyEventArgs e)
        {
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
