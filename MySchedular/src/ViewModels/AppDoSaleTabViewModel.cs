/*
 * Runs a wizard-style tab that holds an ordered list of step screens, moves between them when the
 * steps raise events, and keeps the tab header showing a breadcrumb of the steps up to the current
 * one. AddTabModel subscribes each IWizardTab step's events to GoNext, GoPrevious, OnModelChange
 * and OnInfoChange. SelectedIndex deactivates the step being left, activates the new one and
 * refreshes the header. When the first step's appointment is closed, OnModelChange loads its sale
 * record and invoice through the event dispatcher, hands the invoice to the second step, and
 * passes the invoice id to the third. PrepareData separately starts a background thread running an
 * AppAdChecker that is given this instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using AppEvent.Event;
using AppEvent.Result;
using AppResource;
using Caliburn.Micro;
using Common;
using Common.Util;
using Dto;
using MySchedular.Other;
using MySchedular.Util;
using MySchedular.Views;

namespace MySchedular.ViewModels
{
    [Export(typeof(AppDoSaleTabViewModel))]
    public class AppDoSaleTabViewModel : ManagedViewModel<AppDoSaleTabView>, TabModelIntf
    {
        private LocalService.UtilService util = new LocalService.UtilService();

        /// <summary>
        /// Backing field for MyAd; the setter also notifies the three derived properties, because
        /// they read this field and bindings to them would otherwise keep showing the old ad.
        /// </summary>
        private ServAd _myAd;
        public ServAd MyAd { get { return _myAd;} set { 
            _myAd = value;
            NotifyOfPropertyChange(() => MyAd);
            NotifyOfPropertyChange(() => MyAdMsg);
            NotifyOfPropertyChange(() => MyAdLinkTo);
            NotifyOfPropertyChange(() => MyAdToolTip);
        }}

        /// <summary>
        /// Returns an empty string while no ad is set, so bindings get text rather than null.
        /// </summary>
        public string MyAdMsg { get {
            if (_myAd != null)
            {
                return _myAd.Msg;
            }
            return "";
        } }

        /// <summary>
        /// Uses the same null-to-empty rule as MyAdMsg.
        /// </summary>
        public string MyAdLinkTo
        {
            get
            {
                if (_myAd != null)
                {
                    return _myAd.LinkTo;
                }
                return "";
            }
        }

        public string MyAdToolTip
        {
            get
            {
                if (_myAd != null)
                {
                    return _myAd.ToolTip;
                }
                return "";
            }
        }

        public void AdClick()
        {
            // A non-null return from AppUtil.OpenUrl is shown to the user as an info message.
            String ret = AppUtil.OpenUrl(_myAd.LinkTo);
            if(ret!=null)
            {
                PopUpUtil.Info(ret);
            }
        }

        /// <summary>
        /// Sets the culture code to "cn" only when the thread's culture name equals
        /// SupportedCulture.ChineseCHS, and leaves it empty otherwise. The checker runs on a new
        /// thread, so this method returns at once, and the checker receives this view model as
        /// MainThread.
        /// </summary>
        public void PrepareData()
        {
            String culture = "";
            if (System.Threading.Thread.CurrentThread.CurrentCulture.Name.Equals(SupportedCulture.ChineseCHS))
            {
                culture = "cn";
            }
            var checker = new AppAdChecker(culture);
            checker.MainThread = this;
            var thread = new System.Threading.Thread(checker.check);
            thread.Start();
        }

        private void GoNext(object sender, EventArgs args) {
            // Runs on the application dispatcher so that the SelectedIndex change, which activates
            // screens and updates the header, happens on the UI thread. The index stops at the
            // last step: with 3 steps, index 2 stays at 2.
            Application.Current.Dispatcher.Invoke(new Action(() =>{
                if(_selectedIndex < _cfgTabModels.Count-1)
                {
                    SelectedIndex = _selectedIndex + 1;
                }
            }));
        }

        private void GoPrevious(object sender, EventArgs args)
        {
            // Stops at the first step; unlike GoNext, this is not marshalled to the dispatcher.
            if (_selectedIndex > 0)
            {
                SelectedIndex = _selectedIndex - 1;
            }
        }

        public void OnInfoChange(object sender, EventArgs args)
        {
            RefreshView();
        }

        public void OnModelChange(object sender, EventArgs args)
        {          
            // Step roles are fixed by position: 0 is the appointment, 1 the sale, 2 the payment; a
            // later step is null if it is missing or of another type.
            var apptModel = _cfgTabModels[0] as ApptViewModel;
            var doSaleModel = _cfgTabModels.Count > 1 ? _cfgTabModels[1] as DoSaleTabViewModel : null;
            var doPaymentModel = _cfgTabModels.Count > 2 ? _cfgTabModels[2] as DoPaymentTabViewModel : null;
            if (apptModel != null)
            {       
                // if appt is closed (checked out)
                if (apptModel.Appt.Status.Equals(ApptStatus.CLOSED) && doSaleModel != null)
                { 
                    // get sale record for this appt (order) if exist
                    var saleResult = new EventDispatcher().Dispatch(new SaleEvent(SaleEvent.FindByOrderId) { OrderId = apptModel.Appt.Id }) as SaleEventResult;
                    // A closed appointment is expected to have a sale record; without one, the
                    // method returns early, skipping the invoice hand-off, the payment id and the
                    // header refresh.
                    var saleRecord = saleResult.SaleRecord;
                    if (saleRecord == null)
                    {
                        PopUpUtil.Error("Sale record not found for this appt. this should not happen.");
                        return;
                    }
                    //convert sale record to complex invoice
                    var result = new EventDispatcher().Dispatch(new InvoiceEvent(InvoiceEvent.FindByAppt) { ApptId = apptModel.Appt.Id }) as InvoiceEventResult;
                    // When no invoice exists yet, the returned wrapper is filled in: a new sale
                    // record list holding the found record, with ship-to and bill-to both set to
                    // the appointment's client.
                    if (result.Invoice.Invoice == null)
                    {
                        result.Invoice.SaleRecords = new List<SaleRecordDto>();                       
                        var cust = (new EventDispatcher().Dispatch(new CustEvent(CustEvent.FindById) { CustId = apptModel.Appt.ClientId }) as CustEventResult).Client;
                        result.Invoice.ShipTo = cust;
                        result.Invoice.BillTo = cust;
                        if (saleRecord != null)
                        {
                            result.Invoice.SaleRecords.Add(saleRecord);
                        }
                    }
                    
                    // The invoice is assigned on the UI dispatcher, and any exception from the
                    // setter is swallowed so the rest of the method still runs.
                    Application.Current.Dispatcher.Invoke(new Action(()=>
                    {
                        try { 
                            // pass this separate invoice into DoSale tab model
                            doSaleModel.ComplexInvoice = result.Invoice;
                        }
                        catch { }
                    }));
                    
                }
            }
            // Runs whether or not the appointment was closed; the payment step gets the id only
            // when the sale step has an invoice.
            if(doSaleModel!=null && doSaleModel.Invoice!=null && doPaymentModel!=null)
            {
                doPaymentModel.InvoiceId = doSaleModel.Invoice.Id;
            }
                // The header refresh is queued on a task that then invokes on the dispatcher, so
                // this method does not wait for it.
                Task.Factory.StartNew(() =>
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        OnInfoChange(sender, args);
                    }));
                });                
        }

        public override string DisplayName
        {
            get
            {
                // Joins the display names of steps 0 through the selected index with " >>",
                // skipping null steps. For example, steps A, B, C with index 1 give "A >>B".
                String path = "";
                if (_cfgTabModels != null)
                {
                    for (int i = 0; i <= _selectedIndex; i++)
                    {
                        Screen m = _cfgTabModels[i];
                        if (m != null)
                        {
                            if (!String.IsNullOrEmpty(path))
                            {
                                path += " >>";
                            }
                            path += m.DisplayName;
                        }

                    }
                }
                return path;
            }
        }

        /// <summary>
        /// Step screens in wizard order; OnModelChange and DisplayName depend on their positions.
        /// </summary>
        private BindableCollection<Screen> _cfgTabModels { get; set; }
        protected override void RefreshView()
        {
            // A ClosableTab shows the breadcrumb through Title; any other TabItem shows it through
            // Header.
            Application.Current.Dispatcher.Invoke(new Action(()=>{
                if (tabItem != null)
                {
                    if (tabItem is ClosableTab)
                    {
                        (tabItem as ClosableTab).Title = DisplayName;
                    }
                    else
                    {
                        tabItem.Header = DisplayName;
                    }
                }
            }));   
        }

        public void SetTabItem(TabItem tab)
        {
            // Performs the same header update as RefreshView, but directly on the calling thread.
            tabItem = tab;
            if (tabItem != null)
            {
                if (tabItem is ClosableTab)
                {
                    (tabItem as ClosableTab).Title = DisplayName;
                }
                else
                {
                    tabItem.Header = DisplayName;
                }
            }
        }

        public BindableCollection<Screen> CfgTabModels
        {
            get { return _cfgTabModels; }
            set { _cfgTabModels = value; NotifyOfPropertyChange(() => CfgTabModels); }
        }

        private TabItem tabItem;
        public void AddTabModel(Screen model)
        {
            // The list is created on the first add. Adding the same model twice lists it twice and
            // subscribes its handlers twice.
            if (_cfgTabModels == null)
            {
                _cfgTabModels = new BindableCollection<Screen>();
            }
            if (model is IWizardTab)
            {
                (model as IWizardTab).GoNextEventHandler += GoNext;
                (model as IWizardTab).GoPreviousEventHandler += GoPrevious;
                (model as IWizardTab).ModelChangeEventHandler += OnModelChange;
                (model as IWizardTab).InfoChangeEventHandler += OnInfoChange;
            }
            _cfgTabModels.Add(model);
            NotifyOfPropertyChange(() => CfgTabModels);
        }

        private int _selectedIndex;
        /// <summary>
        /// The value is not clamped here; GoNext and GoPrevious keep it within range. The step
        /// left is deactivated and the step shown is activated.
        /// </summary>
        public int SelectedIndex { get { return _selectedIndex; } set { 
            // The old step is deactivated only when the index actually changes and the old index
            // points at an existing step.
            if (value != _selectedIndex && _cfgTabModels != null && _selectedIndex >= 0 && _selectedIndex < _cfgTabModels.Count && _cfgTabModels[_selectedIndex] != null)
            {
                ((IDeactivate)_cfgTabModels[_selectedIndex]).Deactivate(false);
            }
            _selectedIndex = value;
            // Activation runs even when the value is unchanged, so setting the current index again
            // re-activates that step without deactivating it.
            if (_cfgTabModels != null && value >= 0 && value < _cfgTabModels.Count && _cfgTabModels[value] != null)
            {
                ((IActivate)_cfgTabModels[value]).Activate();
            }
            NotifyOfPropertyChange(() => SelectedIndex);
            RefreshView();
        } }

    }
}
