/*
 * Backs an export-options dialog in which the user chooses a CSV destination, optionally turns on
 * a date range, then confirms or cancels. Browse and typed input both land in SaveFileTo, whose
 * setter raises change notifications so the view stays in sync. DoOk checks that a path was given
 * and, only when date selection is enabled, that the start is not after the end. Either check
 * failing shows an error popup and keeps the dialog open. CanContinue is set true only by a
 * successful OK, just before closing, so it can be read after the dialog closes.
 */
using System;
using System.Windows.Controls;
using AppResource;
using Caliburn.Micro;

namespace MySchedular.ViewModels
{
    using System.ComponentModel.Composition;
    using System.IO;
    using System.Windows.Input;
    using Microsoft.Win32;
    using Util;

    [Export(typeof(ExportOptionViewModel))]
    public class ExportOptionViewModel : Screen
    {
        private string           _displayName    = AppResource.SchedulerResource.Msg_Export_Option;
        public override string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        /// <summary>
        /// A plain public field, so changes to it raise no notification; it starts false, and
        /// cancel or Escape reset it to false.
        /// </summary>
        public bool      CanContinue     = false;
        private string   _saveFileTo;
        private bool     _dateSelectEnabled = false;
        private DateTime _startDate;
        private DateTime _endDate;


        public String SaveFileTo
        {
            get { return _saveFileTo; }
            set
            {
                _saveFileTo = value;
                NotifyOfPropertyChange(() => SaveFileTo);
            }
        }

        public DateTime StartDate
        {
            get { return _startDate; }
            set { 
                _startDate = value; 
                NotifyOfPropertyChange(() => StartDate);
            }
        }

        public DateTime EndDate
        {
            get { return _endDate; }
            set { 
                _endDate = value; 
                NotifyOfPropertyChange(() => EndDate);
            }
        }


        public bool DateSelectEnabled
        {
            get { return _dateSelectEnabled; }
            set
            {
                _dateSelectEnabled = value;
                NotifyOfPropertyChange(() => DateSelectEnabled);
            }
        }


        public void DoClose()
        {
            CanContinue = false;
            TryClose();
        }


        public void PreviewKeyUp(KeyEventArgs e)
        {
            // Escape takes the same path as the Cancel button.
            if (e.Key.Equals(Key.Escape))
                DoClose();
        }

        public void Browse()
        {
            var sfd = new SaveFileDialog
            {
                Title   = AppResource.SchedulerResource.Msg_App_SaveFileTo + "...",
                FileName = SaveFileTo,
                Filter = "Csv File|*.csv"
            };

            var result = sfd.ShowDialog();
            // ShowDialog returns a nullable bool, and only an explicit true replaces SaveFileTo,
            // so cancelling the save dialog keeps the previous path.
            if (result != null && result.Value)
            {
                SaveFileTo = sfd.FileName;
            }
        }

        public void DoOk()
        {
            if (string.IsNullOrEmpty(SaveFileTo))
            {
                PopUpUtil.Error(AppResource.SchedulerResource.ErrMsg_Invalid_File_Path);
            }
            else
            {
                // The range is checked only when enabled, and equal values pass, so a start and
                // end on the same instant are accepted.
                if (DateSelectEnabled && StartDate > EndDate)
                {
                    PopUpUtil.Error(AppResource.SchedulerResource.ErrMsg_Invalid_StartEnd_Date);
                    return;
                }
                CanContinue = true;
                TryClose();
            }
        }

    }
}
