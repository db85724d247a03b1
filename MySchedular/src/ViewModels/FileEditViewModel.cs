/*
 * Backs a small confirm-or-cancel dialog around a file name: the caller sets FileName, shows the
 * window, then reads FileName and DoChange after it closes. Enter goes through DoSave and Escape
 * through DoClose, and each sets the flag before closing via TryClose.
 */
using System.Windows.Controls;
using System.ComponentModel.Composition;
using AppEvent.Event;
using AppResource;
using AppEvent.Result;
using MySchedular.Util;
using Caliburn.Micro;
using Xceed.Wpf.DataGrid;
using System.Windows.Input;
using Common;
using Dto;
using MySchedular.Other;

namespace MySchedular.ViewModels
{
    [Export(typeof(FileEditViewModel))]
    public class FileEditViewModel : Screen
    {
        private string _displayName = SchedulerResource.DisplayName_FileEdit;
        public override string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        /// <summary>
        /// Defaults to false, so closing the window without either button counts as no change. Only
        /// DoSave sets it.
        /// </summary>
        public bool DoChange = false;
        private string _fileName;
        /// <summary>
        /// The setter raises no change notification, so the value needs to be in place before the
        /// view binds to it.
        /// </summary>
        public string FileName
        {
            get { return _fileName; }
            set
            {
                _fileName = value;
            }
        }

        public FileEditViewModel()
        {
        }

        public void DoSave()
        {
            // Set before TryClose so the flag already holds its final value when the caller reads
            // it after the window closes.
            DoChange = true;
            this.TryClose();
        }

        public void DoClose()
        {
            DoChange = false;
            this.TryClose();
        }

        public void PreviewKeyUp(KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
            {
                DoClose();
            }

            if (e.Key.Equals(Key.Return))
            {
                DoSave();
            }
        }
    }
}
