/*
 * Shows the ARReport totals for a date range. DoSearch dispatches a report event for the current
 * user's vendor and the chosen start and end dates, then flattens the result into the Items
 * dictionary of label to amount that the view binds to. DoPdf passes that same Items dictionary,
 * the dates and the vendor name to a PDF exporter, so a successful search has to come first.
 * DoClear drops the results and resets both dates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using MySchedular.Views;
using MySchedular.Util;
using Dto;

using Com = MySchedular.Com;
using AppEvent.Event;
using AppEvent.Result;
using Xceed.Wpf.Toolkit;

namespace MySchedular.ViewModels
{
    [Export(typeof(ARManageTabViewModel))]
    public class ARManageTabViewModel : ManagedViewModel<ARManageTabView>
    {
        /// <summary>
        /// Both dates start at the current moment, time of day included, and DoClear resets them
        /// the same way.
        /// </summary>
        private DateTime _startDate = DateTime.Now;
        private DateTime _endDate = DateTime.Now;
        /// <summary>
        /// Null until a search succeeds; DoPdf treats null as meaning there is no data.
        /// </summary>
        private Dictionary<String, decimal> _items;

        protected override void RefreshView() { }

        public DateTime StartDate {
            get { return _startDate; }
            set {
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

        public Dictionary<String, decimal> Items
        {
            get { return _items; }
            set {
                _items = value;
                NotifyOfPropertyChange(() => Items);
            }
        }

        public void DoSearch()
        {
            WaitCursor.Show();
            // Maps the raw result keys to localized labels. The raw keys are also used below to
            // skip these three entries when the remaining items are copied.
            Dictionary<String, String> keyTitles = new Dictionary<String, String>();
            keyTitles.Add("InvoiceSubTotal", AppResource.SchedulerResource.Label_Invoice_Subtotal);
            keyTitles.Add("InvoiceTotal", AppResource.SchedulerResource.Label_Invoice_Total);
            keyTitles.Add("InvoicePaid", AppResource.SchedulerResource.Label_Invoice_Paid);

            ReportEventResult re = (ReportEventResult)(new EventDispatcher().Dispatch(new ReportEvent(ReportEvent.ARReport) { StartDate = this.StartDate, EndDate = this.EndDate, VenderId=CurrentUser.Vender.Id }, null));
            if (!re.Success)
            {
                PopUpUtil.Error(re.Msg);
                return;
            }
            // Rows are added in a fixed sequence: subtotal, then every other result entry, then
            // total and paid, then payment sums. Indexing throws KeyNotFoundException if the
            // result lacks any of the three keys. Add throws ArgumentException if a later key
            // equals an earlier label or key.
            Dictionary<String, decimal> data = new Dictionary<String, decimal>();
            data.Add(keyTitles["InvoiceSubTotal"], (decimal)(re.ARReportAItems["InvoiceSubTotal"]));            
            foreach (KeyValuePair<String, decimal> dic in re.ARReportAItems)
            {
                if (keyTitles.ContainsKey(dic.Key)) { continue; }
                data.Add(dic.Key, dic.Value);
            }
            data.Add(keyTitles["InvoiceTotal"], (decimal)(re.ARReportAItems["InvoiceTotal"]));
            data.Add(keyTitles["InvoicePaid"], (decimal)(re.ARReportAItems["InvoicePaid"]));            
            // PaySums is optional; when it is null, only the invoice rows appear.
            if(re.PaySums != null){
                foreach (KeyValuePair<String, decimal> dic in re.PaySums)
                {
                    data.Add(dic.Key, dic.Value);
                }
            }            
            // Items is assigned only after the whole dictionary is built, so the view is notified
            // once with the complete set.
            Items = data;
        }

        public void DoClear()
        {
            Items = null;
            StartDate = DateTime.Now;
            EndDate = DateTime.Now;
        }

        public void LoadData()
        {
        }

        public void DoPdf()
        {
            // Items is null before the first successful search and after DoClear.
            if(Items == null){
                PopUpUtil.Error(AppResource.SchedulerResource.C_NoData);
                return;
            }
            ARFullPdf pdfExporter = new ARFullPdf();
            pdfExporter.Items = Items;
            pdfExporter.StartDate = this.StartDate;
            pdfExporter.EndDate = this.EndDate;
            pdfExporter.CompanyName = CurrentUser.Vender.Name;
            pdfExporter.ReportName = AppResource.SchedulerResource.Msg_ASR_Report;
            // Errors from opening the exported file are shown in a popup instead of propagating.
            try
            {
                pdfExporter.Open();
            }
            catch (Exception ex)
            {
                PopUpUtil.Error(ex.Message);
            }
        }
    }
}
