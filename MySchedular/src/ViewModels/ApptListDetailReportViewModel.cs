/*
 * Builds an appointment detail report, as a PDF or a CSV, for a date range and one chosen employee
 * resource or all of them. LoadData fills the resource picker from a ColumnEvent query for the
 * current vendor and selects an entry. DoPdf and DoCsv then read StartDate, EndDate and
 * SelectedEmployeeResource and dispatch an ApptEvent.FindItems query. Any failed query shows its
 * message in a popup and ends the export. The finished file is handed to the system to open.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq.Expressions;
using System.Windows.Input;
using Caliburn.Micro;
using Dto;
using MySchedular.Report;
using MySchedular.Util;
using MySchedular.Views;
using AppEvent.Event;
using AppEvent.Result;
using Common.Util;
using AppResource;

namespace MySchedular.ViewModels
{
    [Export(typeof (ApptListDetailReportViewModel))]
    public class ApptListDetailReportViewModel : ManagedViewModel<ApptListDetailReportView>
    {
        private string _displayName = SchedulerResource.Msg_ApptList_Detail_Report;
        private DateTime _startDate = DateTime.Now;
        private DateTime _endDate = DateTime.Now;

        public override string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        public DateTime StartDate
        {
            get { return _startDate; }
            set
            {
                _startDate = value;
                NotifyOfPropertyChange(() => StartDate);
            }
        }

        public DateTime EndDate
        {
            get { return _endDate; }
            set
            {
                _endDate = value;
                NotifyOfPropertyChange(() => EndDate);
            }
        }

        private BindableCollection<ComboBoxListItem> _resources;

        public BindableCollection<ComboBoxListItem> EmployeeResources
        {
            get { return _resources; }
            set
            {
                _resources = value;
                NotifyOfPropertyChange(() => EmployeeResources);
            }
        }

        private ComboBoxListItem _selectedResource;

        public ComboBoxListItem SelectedEmployeeResource
        {
            get { return _selectedResource; }
            set
            {
                _selectedResource = value;
                NotifyOfPropertyChange(() => SelectedEmployeeResource);
            }
        }

        public void LoadData()
        {
            WaitCursor.Show();

            var resources = new BindableCollection<ComboBoxListItem>();
            // An empty Id marks the All entry; DoPdf and DoCsv turn that empty Id into a null
            // ColumnId, so the appointment query is not narrowed to one resource.
            resources.Add(new ComboBoxListItem {Id = "", Display = SchedulerResource.C_All});

            var result = (ColumnEventResult) new EventDispatcher().Dispatch(new ColumnEvent(ColumnEvent.FindAllByVenderId) {VenderId = CurrentUser.VenderId});
            foreach (var dto in result.Dtos)
            {
                // Only active resources can be picked, and this filter applies to the picker list
                // alone.
                if (dto.IsActive)
                    resources.Add(new ComboBoxListItem {Id = dto.Id, Display = dto.Display});
            }

            EmployeeResources = resources;
            // The All entry is always added first, so Count is at least one and All is the default
            // selection.
            SelectedEmployeeResource = resources.Count > 0 ? EmployeeResources[0] : null;
        }

        public void PreviewKeyUp(KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
            {
                TryClose();
            }
        }

        /// <summary>
        /// Requires SelectedEmployeeResource to be set, as LoadData does. The two queries run in
        /// order, and the first failure shows its message and returns before any PDF is made.
        /// </summary>
        public void DoPdf()
        {
            WaitCursor.Show();

            var report = new DailyDetail();

            var result = (ColumnEventResult) new EventDispatcher().Dispatch(new ColumnEvent(ColumnEvent.FindAllByVenderId) {VenderId = CurrentUser.Vender.Id});
            if (!result.Success)
            {
                PopUpUtil.Error(result.Msg);
                return;
            }
            // The report gets the vendor's columns here and, below, the appointments for the
            // chosen range and resource.
            report.Resources = result.Items;

            var columnId = string.IsNullOrEmpty(SelectedEmployeeResource.Id) ? null : SelectedEmployeeResource.Id;
            var result2 = (ApptEventResult) new EventDispatcher().Dispatch(new ApptEvent(ApptEvent.FindItems) {StartDate = StartDate, EndDate = EndDate, ColumnId = columnId, IncludeSecResource = true});
            if (!result2.Success)
            {
                PopUpUtil.Error(result2.Msg);
                return;
            }
            report.Appts = result2.Items;

            FileUtil.OpenPdfUsingSystem(report.ToPdf());
        }

        public void DoCsv()
        {
            WaitCursor.Show();

            var columnId = string.IsNullOrEmpty(SelectedEmployeeResource.Id) ? null : SelectedEmployeeResource.Id;
            var result = (ApptEventResult)new EventDispatcher().Dispatch(new ApptEvent(ApptEvent.FindItems) { StartDate = StartDate, EndDate = EndDate, ColumnId = columnId, IncludeSecResource = true });
            if (!result.Success)
            {
                PopUpUtil.Error(result.Msg);
                return;
            }

            // The time of day is used in the name, so an export at 14:05:09 writes
            // ApptDetail_140509.csv in the temp folder.
            var path = Path.Combine(Path.GetTempPath(), "ApptDetail_" + DateTime.Now.ToString("HHmmss") + ".csv");
            using (var writer = new CsvFileWriter(path))
            {
                // With no appointments the file is still created, but it has no header row,
                // because the header comes from the first item.
                if (result.Items.Length > 0)
                {
                    var row = result.Items[0].GetCsvHeader();
                    writer.WriteRow(row);

                    foreach (ApptItem item in result.Items)
                    {
                        row = item.ToCsvRow();
                        writer.WriteRow(row);
                    }
                }
            }
            // The file is opened only after the using block has disposed the writer.
            FileUtil.OpenFileUsingSystem(path);
        }

        protected override void RefreshView()
        {
        }
    }
}
