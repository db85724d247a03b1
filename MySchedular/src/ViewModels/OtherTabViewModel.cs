/*
 * Loads, edits and saves the scanner and receipt-printer choices held in the local configuration
 * record. LoadData reads a LocalCfg through LocalCfgDao, rebuilds a ScanDevice from the stored
 * scanner fields and copies the printer id into ReceiptPrinter. The Choose methods show modal
 * search dialogs and take the selection unless the dialog was cancelled, and the Clear methods
 * reset it. SaveData copies the current choices back into the LocalCfg object that LoadData
 * produced and writes it, so LoadData has to run first.
 */
using MySchedular.Com;
using MySchedular.Util;
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Windows;
using Caliburn.Micro;
using AppEvent.Event;
using System.Linq.Expressions;
using Dto;
using AppEvent.Result;
using LocalService;

namespace MySchedular.ViewModels
{
    [Export(typeof(OtherTabViewModel))]
    public class OtherTabViewModel : Screen
    {
        private OtherCfg _otherCfg;
        private LocalCfg _localCfg;
        /// <summary>
        /// Null means no scanner is chosen. It is only assigned through the write-only Scanner
        /// property, so that ScannerDesc is re-read by bindings on every change.
        /// </summary>
        private ScanDevice _scanner = null;
        private String _receiptPrinter;
        
        public OtherCfg OtherCfg
        {
            get { return _otherCfg; }
            set { _otherCfg = value; }
        }

        public LocalCfg LocalCfg
        {
            get { return _localCfg; }
            set { _localCfg = value; 
                NotifyOfPropertyChange(() => LocalCfg);
            }
        }

        public ScanDevice Scanner
        {
            set { _scanner = value;
                NotifyOfPropertyChange(() => ScannerDesc);
            }
        }

        /// <summary>
        /// For example, a scanner named "X" at 300 DPI gives "X(300 DPI)". A null scanner or an
        /// empty name gives "NONE".
        /// </summary>
        public string ScannerDesc
        {
            get
            {
                if (_scanner == null)
                    return "NONE";
                string str = "";
                if (!string.IsNullOrEmpty(_scanner.Name))
                {
                    str = _scanner.Name + "(" + _scanner.Dpi.ToString() + " DPI)";
                }
                return !string.IsNullOrEmpty(str) ? str : "NONE";
            }
        }

        public void LoadData()
        {
            LocalCfg = new LocalCfgDao().Get();
            // A ScanDevice is only rebuilt when a scanner id is stored; otherwise _scanner keeps
            // its current value, null on first load.
            if (!string.IsNullOrEmpty(LocalCfg.ScannerId))
            {
                Scanner = new ScanDevice() { Id = LocalCfg.ScannerId, Name = LocalCfg.ScannerName, Dpi = LocalCfg.ScannerDpi };
            }
            ReceiptPrinter = LocalCfg.ReceiptPrinter;
        }

        public void ChooseScanner()
        {
            ScannerSearchViewModel vm = new ScannerSearchViewModel();
            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // Items are loaded before the dialog opens. ShowDialog blocks until it closes, so
            // IsCancelled and SelectedScanner are read afterwards.
            vm.DoLoadItems();
            AppContext.Instance.windowManager.ShowDialog(vm, null, settings);
            if (!vm.IsCancelled)
            {
                Scanner = vm.SelectedScanner;
            }
        }

        public void ClearScanner()
        {
            Scanner = null;
        }

        public string ReceiptPrinter
        {
            get { return _receiptPrinter;
            }
            set
            {
                _receiptPrinter = value;
                NotifyOfPropertyChange(() => ReceiptPrinter);
            }
        }

        public void ChooseReceiptPrinter()
        {
            PrinterSearchViewModel vm = new PrinterSearchViewModel();
            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            vm.LoadData();
            AppContext.Instance.windowManager.ShowDialog(vm, null, settings);
            // This also requires a selected item, so confirming with nothing selected keeps the
            // current printer.
            if (!vm.IsCancelled && vm.SelectedItem != null)
            {
                ReceiptPrinter = vm.SelectedItem.Id;
            }
        }

        public void ClearReceiptPrinter()
        {
            ReceiptPrinter = null;
        }

        public void SaveData()
        {
            WaitCursor.Show();
            // With no scanner, the id and name are blanked so that the next LoadData skips
            // rebuilding one. The stored DPI is left as it was.
            if (_scanner != null)
            {
                LocalCfg.ScannerDpi = _scanner.Dpi;
                LocalCfg.ScannerId = _scanner.Id;
                LocalCfg.ScannerName = _scanner.Name;
            }
            else
            {
                LocalCfg.ScannerId = "";
                LocalCfg.ScannerName = "";
            }
            LocalCfg.ReceiptPrinter = ReceiptPrinter;
            // This writes the same LocalCfg instance that LoadData read, now carrying the new
            // scanner and printer values.
            new LocalCfgDao().Update(LocalCfg);
            PopUpUtil.Info(AppResource.SchedulerResource.Msg_OtherCfg_Saved);
        }
    }
}
