/*
 * Lists every device the ScanApi ADFScan reports, repeated once for each supported resolution, so
 * one row picks both device and DPI. DoLoadItems fills the list, and SelectScanner or DoOk clears
 * IsCancelled and closes; the caller then reads SelectedScanner. DoClose and Escape close with
 * IsCancelled still true.
 */
using System.Windows.Controls;
using System.ComponentModel.Composition;
using AppEvent.Event;
using AppEvent.Result;
using AppResource;
using MySchedular.Util;
using Caliburn.Micro;
using Xceed.Wpf.DataGrid;
using System.Windows.Input;
using Common;
using Dto;
using MySchedular.Other;
using System.Collections.Generic;
using Common.Util;

namespace MySchedular.ViewModels
{
    [Export(typeof(ScannerSearchViewModel))]
    public class ScannerSearchViewModel : Screen
    {
        private string _displayName = SchedulerResource.DisplayName_ScannerSearch;
        public override string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        private ScanDevice _selectedScanner;

        private BindableCollection<ScanDevice> _scanners;
        public BindableCollection<ScanDevice> Scanners
        {
            get { return _scanners; }
            set
            {
                _scanners = value;
                NotifyOfPropertyChange(() => Scanners);
            }
        }

        public ScanDevice SelectedScanner
        {
            get { return _selectedScanner; }
            set
            {
                _selectedScanner = value;
                NotifyOfPropertyChange(() => SelectedScanner);
            }
        }

        /// <summary>
        /// Replaces the whole list. Each entry is a new ScanDevice that copies Id and Name and sets
        /// one DPI, so two devices give six rows: 200, 300 and 600 for each.
        /// </summary>
        public void DoLoadItems()
        {
            Scanners = new BindableCollection<ScanDevice>();
            List<int> dpiValue = new List<int>();
            dpiValue.Add(200);
            dpiValue.Add(300);
            dpiValue.Add(600);

            ScanApi.ADFScan adfScan = new ScanApi.ADFScan();
            IList<ScanDevice> devices = adfScan.GetDevices();

            foreach (ScanDevice device in devices)
            {
                foreach(int dpi in dpiValue)
                {
                    Scanners.Add(new ScanDevice() { Id = device.Id, Name = device.Name, Dpi=dpi });
                }
            }
        }

        public ScannerSearchViewModel()
        {
        }

        /// <summary>
        /// Computed on read; no notification is raised for it when SelectedScanner changes.
        /// </summary>
        public bool IsItemSelected
        {
            get
            {
                return _selectedScanner != null;
            }
        }

        /// <summary>
        /// Returns without closing when no row is selected.
        /// </summary>
        public void SelectScanner()
        {
            if (_selectedScanner == null)
            {
                return;
            }

            DoOk();
        }

        /// <summary>
        /// Cleared only by DoOk.
        /// </summary>
        public bool IsCancelled = true;

        public void DoOk()
        {
            IsCancelled = false;
            this.TryClose();
        }

        public void DoClose()
        {
            this.TryClose();
        }

        public void PreviewKeyUp(KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
            {
                DoClose();
            }
        }
    }
}
