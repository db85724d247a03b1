/*
 * An admin hub whose methods each open a new tab or a report. Most of them follow one order: show
 * the wait cursor, check the account, create a view model and its view, prepare it and run
 * DoRefresh, then pass both to AddNewTab. Because each call creates new instances, invoking a
 * method twice gives two separate tabs. The paged tabs also get a new PagedItemListModel before
 * loading. DoReport opens a server page instead of a tab.
 */
using AppResource;
using Caliburn.Micro;
using Common.Util;
using MySchedular.Com;
using MySchedular.Util;
using MySchedular.Views;
using RemoteDto;
using System;
using System.ComponentModel.Composition;

namespace MySchedular.ViewModels
{
    [Export(typeof(SettingTabViewModel))]
    public class SettingTabViewModel : ManagedViewModel<SettingTabView>
    {
        public override string DisplayName
        {
            get { return SchedulerResource.C_Admin; }
        }

        protected override void RefreshView()
        {
        }

        /// <summary>
        /// Unlike the other tabs, the customer tab is added without any PrepareData or DoRefresh
        /// call here.
        /// </summary>
        public void ManageCust()
        {
            WaitCursor.Show();
            if (!CheckAccount()) return;
            ManageCustTabViewModel tabModel = new ManageCustTabViewModel();
            ManageCustTabView view = new ManageCustTabView();
            AppContext.Instance.appViewModel.AddNewTab(tabModel, view, true, true, true);
        }

        public void DoCalendarSetting()
        {
            WaitCursor.Show();
            if (!CheckAccount()) return;
            ManageSettingTabViewModel manageSettingTabModel = new ManageSettingTabViewModel();
            ManageSettingTabView manageSettingTabView = new ManageSettingTabView();
            // PrepareData runs before DoRefresh, so the refresh happens on a prepared model.
            manageSettingTabModel.PrepareData();
            manageSettingTabModel.DoRefresh();
            AppContext.Instance.appViewModel.AddNewTab(manageSettingTabModel, manageSettingTabView, true, true, true);
        }

        public void ManageTax()
        {
            WaitCursor.Show();
            if (!CheckAccount()) return;
            ManageTaxTabViewModel tabModel = new ManageTaxTabViewModel();
            ManageTaxTabView view = new ManageTaxTabView();
            // The tax, service, product, pay-method and event tabs are refreshed before AddNewTab,
            // so they already hold data when added.
            tabModel.DoRefresh();
            AppContext.Instance.appViewModel.AddNewTab(tabModel, view, true, true, true);
        }

        public void ManageService()
        {
            WaitCursor.Show();
            if (!CheckAccount()) return;
            ManageServiceTabViewModel tabModel = new ManageServiceTabViewModel();
            ManageServiceTabView view = new ManageServiceTabView();
            tabModel.DoRefresh();
            AppContext.Instance.appViewModel.AddNewTab(tabModel, view, true, true, true);
        }

        public void ManageProd()
        {
            WaitCursor.Show();
            if (!CheckAccount()) return;
            ManageProdTabViewModel tabModel = new ManageProdTabViewModel();
            ManageProdTabView view = new ManageProdTabView();
            tabModel.DoRefresh();
            AppContext.Instance.appViewModel.AddNewTab(tabModel, view, true, true, true);
        }


        public void ManagePayMethod()
        {
            WaitCursor.Show();
            if (!CheckAccount()) return;
            ManagePayMethodTabViewModel tabModel = new ManagePayMethodTabViewModel();
            ManagePayMethodTabView view = new ManagePayMethodTabView();
            tabModel.DoRefresh();
            AppContext.Instance.appViewModel.AddNewTab(tabModel, view, true, true, true);
        }

        public void ManageEvent()
        {
            WaitCursor.Show();
            if (!CheckAccount()) return;
            ManageEvntTabViewModel tabModel = new ManageEvntTabViewModel();
            ManageEvntTabView view = new ManageEvntTabView();
            tabModel.DoRefresh();
            AppContext.Instance.appViewModel.AddNewTab(tabModel, view, true, true, true);
        }

        public void ManagePayment()
        {
            WaitCursor.Show();
            if (!CheckAccount()) return;
            ManagePaymentTabViewModel tabModel = new ManagePaymentTabViewModel();
            // For the paged tabs (payment, invoice, sale record, resource) the order is
            // PrepareDate, then a new PagedItemListModel, then DoRefresh. The page model is
            // therefore assigned before the first load.
            tabModel.PrepareDate();
            tabModel.PaymentModel = new PagedItemListModel<PaymentItem>();
            ManagePaymentTabView view = new ManagePaymentTabView();
            tabModel.DoRefresh();
            AppContext.Instance.appViewModel.AddNewTab(tabModel, view, true, true, true);
        }

        public void ManageInvoice()
        {
            WaitCursor.Show();
            if (!CheckAccount()) return;
            ManageInvoiceTabViewModel tabModel = new ManageInvoiceTabViewModel();
            tabModel.PrepareDate();
            tabModel.PageModel = new PagedItemListModel<InvoiceItem>();
            ManageInvoiceTabView view = new ManageInvoiceTabView();
            tabModel.DoRefresh();
            AppContext.Instance.appViewModel.AddNewTab(tabModel, view, true, true, true);
        }

        public void ManageSaleRecord()
        {
            WaitCursor.Show();
            if (!CheckAccount()) return;
            ManageSaleTabViewModel tabModel = new ManageSaleTabViewModel();
            tabModel.PrepareDate();
            tabModel.PageModel = new PagedItemListModel<SaleRecordItem>();
            ManageSaleTabView view = new ManageSaleTabView();
            tabModel.DoRefresh();
            AppContext.Instance.appViewModel.AddNewTab(tabModel, view, true, true, true);
        }

        public void ManageResource()
        {
            WaitCursor.Show();
            if (!CheckAccount()) return;
            ManageResourceTabViewModel tabModel = new ManageResourceTabViewModel();
            tabModel.PrepareDate();
            tabModel.PageModel = new PagedItemListModel<ResourceInfoDto>();
            ManageResourceTabView view = new ManageResourceTabView();
            tabModel.DoRefresh();
            AppContext.Instance.appViewModel.AddNewTab(tabModel, view, true, true, true);
        }

        public void ManageShiftPlan() {
            WaitCursor.Show();
            if (!CheckAccount()) return;
            ManageShiftPlanTabViewModel tabModel = new ManageShiftPlanTabViewModel();
            // The shift-plan tab calls PrepareDate but gets no page model.
            tabModel.PrepareDate();
            ManageShiftPlanTabView view = new ManageShiftPlanTabView();
            tabModel.DoRefresh();
            AppContext.Instance.appViewModel.AddNewTab(tabModel, view, true, true, true);
        }

        public void ManageAppts()
        {
            WaitCursor.Show();
            if (!CheckAccount()) return;
            ManageApptTabViewModel tabModel = new ManageApptTabViewModel();
            // The appointment tab uses PrepareData, not PrepareDate, before its refresh.
            tabModel.PrepareData();
            ManageApptTabView view = new ManageApptTabView();
            tabModel.DoRefresh();
            AppContext.Instance.appViewModel.AddNewTab(tabModel, view, true, true, true);
        }

        public void DoReport()
        {
            WaitCursor.Show();
            if (!CheckAccount()) return;
            // The address is the connection proxy's ServerUrl with "/report" appended. When
            // OpenUrl returns a non-null value, that value is shown in an info popup.
            var e = AppUtil.OpenUrl(AppContext.Instance.connProxy.ServerUrl + "/report");
            if (e != null) { PopUpUtil.Info(e); }
        }
    }
}
