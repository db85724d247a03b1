/*
 * Backs a report-options dialog whose bound properties hold the date range, grouping, payout and
 * employee choices. The export actions pass the actual work to whoever subscribed to the CSV or
 * PDF events. Several Visibility properties are computed from backing fields, so setters also
 * raise change notifications for the visibility that depends on them. LoadData fills the employee
 * list from a column query for the current vender, and Browse picks the CSV target path.
 * IsResourceEnabled must already be true when LoadData is called, or nothing is loaded.
 */
using AppEvent.Event;
using AppEvent.Result;
using AppResource;
using Dto;
using Microsoft.Win32;
using MySchedular.Com;
using MySchedular.Util;
using MySchedular.Views;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Caliburn.Micro;
using System;
using System.Windows;
using System.Threading.Tasks;
using System.Windows.Input;

namespace MySchedular.ViewModels
{
    [Export(typeof(ReportOptionViewModel))]
    public class ReportOptionViewModel : ManagedViewModel<ReportOptionView>
    {
        private string _displayName;

        /// <summary>
        /// Overridden so that setting the name raises a change notification for bindings.
        /// </summary>
        public override string DisplayName
        {
            get { return _displayName; }
            set
            {
                _displayName = value;
                NotifyOfPropertyChange(()=>DisplayName);
            }
        }

        protected override void RefreshView()
        {
        }

        private IList<ComboBoxListItem> _payoutOpts;
        private ComboBoxListItem _selectedPayoutOpt;
        private string _saveFileTo;
        private bool _exportFileEnabled;

        /// <summary>
        /// Visible whenever a payout list has been assigned, even an empty one; only null collapses
        /// it.
        /// </summary>
        public System.Windows.Visibility PayoutVisib
        {
            get
            {
                if (_payoutOpts != null)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        public IList<ComboBoxListItem> PayoutOpts
        {
            get { return _payoutOpts; }
            // Also notifies PayoutVisib, because that value is derived from this list.
            set
            {
                _payoutOpts = value;
                NotifyOfPropertyChange(()=>PayoutOpts);
                NotifyOfPropertyChange(()=>PayoutVisib);
            }
        }


        public ComboBoxListItem SelectedPayoutOpt
        {
            get { return _selectedPayoutOpt; }
            set
            {
                _selectedPayoutOpt = value;
                NotifyOfPropertyChange(()=>SelectedPayoutOpt);
            }
        }

        public string SaveFileTo
        {
            get { return _saveFileTo; }
            // Any assignment, including null, marks export as enabled, so SaveFileVisib stays
            // Visible from then on; nothing in this class clears the flag again.
            set
            {
                _saveFileTo = value; 
                NotifyOfPropertyChange(()=>SaveFileTo);
                _exportFileEnabled = true;
                NotifyOfPropertyChange(()=>SaveFileVisib);
            }
        }

        public System.Windows.Visibility SaveFileVisib
        {
            get
            {
                if (!_exportFileEnabled)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Subscribers perform the export; with no subscriber, DoCsv and DoPdf show an
        /// unsupported-format error instead.
        /// </summary>
        public event EventHandler<EventArgs> DoCsvEventHandler;
        public event EventHandler<EventArgs> DoPdfEventHandler;

        private DateTime _startDate = DateTime.Now;
        public DateTime StartDate
        {
            get { return _startDate; }
            set
            {
                _startDate = value;
                NotifyOfPropertyChange(()=>StartDate);
            }
        }

        private DateTime _endDate = DateTime.Now;

        public DateTime EndDate
        {
            get { return _endDate; }
            set
            {
                _endDate = value;
                NotifyOfPropertyChange(()=>EndDate);
            }
        }

        public bool _groupByDate = false;

        public bool GroupByDate
        {
            get { return _groupByDate; }
            set
            {
                _groupByDate = value; 
                NotifyOfPropertyChange(()=>GroupByDate);
            }
        }

        public bool _enableGropyByDate = false;

        /// <summary>
        /// Collapsed until EnableGroupByDate has been assigned at least once.
        /// </summary>
        public Visibility GroupByDateVisib
        {
            get
            {
                if (!_enableGropyByDate)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }

        public bool EnableGroupByDate
        {
            get { return _groupByDate; }
            // The assigned value is not used: any set turns the flag on and refreshes
            // GroupByDateVisib.
            set
            {
                _enableGropyByDate = true; 
                NotifyOfPropertyChange(()=>GroupByDateVisib);
            }
        }

        private BindableCollection<ComboBoxListItem> _resources;

        public BindableCollection<ComboBoxListItem> EmployeeResources
        {
            get { return _resources; }
            set
            {
                _resources = value;
                NotifyOfPropertyChange(()=>EmployeeResources);
            }
        }

        private ComboBoxListItem _selectedResource;

        public ComboBoxListItem SelectedEmployeeResource
        {
            get { return _selectedResource; }
            // Also raises IsResourceEnabled, so bindings on that flag re-evaluate when the
            // selection changes.
            set
            {
                _selectedResource = value;
                NotifyOfPropertyChange(()=>SelectedEmployeeResource);
                NotifyOfPropertyChange(()=>IsResourceEnabled);
            }
        }

        private bool _isResourceEnabled;

        public bool IsResourceEnabled
        {
            get { return _isResourceEnabled; }
            set
            {
                _isResourceEnabled = value;
                NotifyOfPropertyChange(()=>IsResourceEnabled);
            }
        }

       public void LoadData()
        {
          if (IsResourceEnabled)
            {
                var list = new BindableCollection<ComboBoxListItem>();
                // This first entry has an empty Id and stands for all employees, so the list
                // always holds at least one item.
                list.Add(new ComboBoxListItem{Id="",Display= SchedulerResource.C_All});
                // Dispatches a ColumnEvent for the current user's vender and casts the result to
                // ColumnEventResult to read its Items.
                var resources =
                    ( (ColumnEventResult)
                        new EventDispatcher().Dispatch(
                            new ColumnEvent(ColumnEvent.FindAllByVenderId) {VenderId = CurrentUser.Vender.Id}, null)).Items;
           
                foreach (var dto in resources)
                {   if(!dto.IsActive){continue;} 
                    list.Add(new ComboBoxListItem { Id = dto.Id, Display = dto.Display }); 
                }
                 
                EmployeeResources = list;
                // Count is at least one here, so the all entry is selected by default.
                SelectedEmployeeResource = list.Count > 0 ? EmployeeResources[0] : null;
            }
        }
       
        public void PreviewKeyUp(KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
            {
                // Escape closes the dialog through Caliburn's TryClose.
                TryClose();
                return;
            } 
        }


        public void DoPdf()
        {
            if (DoPdfEventHandler != null)
            {
                // The task only marshals back onto the UI dispatcher, so the handler runs on the
                // UI thread after DoPdf has returned. The event field is read again inside the
                // lambda when it runs, and null is passed as the EventArgs.
                Task.Factory.StartNew(() =>
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            DoPdfEventHandler.Invoke(this, null);
                        }
                        );
                    }
                );
            }
            else
            {
                PopUpUtil.Error(SchedulerResource.Msg_NotSupportThisFormat);
            }
        }

        public void DoCsv()
        {
            if (DoCsvEventHandler != null)
            {
                // Same deferred UI-thread invocation as DoPdf.
                Task.Factory.StartNew(() =>
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            DoCsvEventHandler.Invoke(this, null);
                        }
                        );
                    }
                );
            }
            else
            {
                PopUpUtil.Error(SchedulerResource.Msg_NotSupportThisFormat);
            }
        }

        public void Browse()
        {
            var saveDialog = new SaveFileDialog();
            saveDialog.Title = SchedulerResource.Msg_App_SaveFileTo+"...";
            saveDialog.FileName = SaveFileTo;
            saveDialog.Filter = "Csv File|*.csv";
            var ret = saveDialog.ShowDialog();
            // ShowDialog returns a nullable bool, and only an explicit OK updates SaveFileTo,
            // which also reveals the save-file section.
            if (ret.HasValue && ret.Value)
            {
                SaveFileTo = saveDialog.FileName;
            }
        }

        public string VenderName
        {
            // Read through CurrentUser on every access, and no change notification is ever raised
            // for it.
            get { return CurrentUser.Vender.Name; }
        }
    }
}
