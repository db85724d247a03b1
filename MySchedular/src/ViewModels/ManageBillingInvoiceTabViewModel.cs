/*
 * Builds a menu of management views from the user's permissions and a fixed row of six tab models,
 * then switches between tabs by index. LoadData must run Prepare first, because it reads _menus to
 * pick the starting view. Every tab model is created and loaded whatever the permissions are;
 * permissions only decide which menu entries exist. Choosing a menu entry calls one of the Manage
 * methods, which sets SelectedManageIndex to that tab's position.
 */
using Caliburn.Micro;
using Dto;
using MySchedular.Views;
using Common;
using AppResource;
using MySchedular.Com;
using MySchedular.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;

using AppEvent.Event;
using System.Dynamic;
using Common.Util;

namespace MySchedular.ViewModels
{
    /// <summary>
    /// Hosts the billing, invoice, payment, sale and receivables tabs, and offers in its menu only
    /// the ones the user has permission for.
    /// </summary>
    [Export(typeof(ManageBillingInvoiceTabViewModel))]
    public class ManageBillingInvoiceTabViewModel : ManagedViewModel<ManageBillingInvoiceTabView>
    {
        /// <summary>
        /// Only the billing and invoice models are kept as fields; the payment, sale and
        /// receivables models live only in ManageTabModels. Both fields are assigned only in
        /// LoadData.
        /// </summary>
        private BillingManageTabViewModel billingModel;
        private InvoiceManageTabViewModel invoiceModel;

        protected override void RefreshView() { }
            /// <summary>
            /// Each child model's LoadData runs in turn on the calling thread, so this returns only
            /// after all five have loaded.
            /// </summary>
            public void LoadData()
        {
            Prepare();
            dynamic cfgSettings = new ExpandoObject();
            cfgSettings.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            // The order added here fixes each tab's position: 0 billing, 1 invoice, 2 payment, 3
            // sale, 4 receivables, 5 blank. The Manage* methods and the menu Ids depend on these
            // positions.
            var models = new BindableCollection<PropertyChangedBase>();
            billingModel = new BillingManageTabViewModel();
            billingModel.LoadData();
            models.Add(billingModel);
            invoiceModel = new InvoiceManageTabViewModel();
            invoiceModel.LoadData();
            models.Add(invoiceModel);
            PaymentManageTabViewModel paymentModel = new PaymentManageTabViewModel();
            paymentModel.LoadData();
            models.Add(paymentModel);
            SaleManageTabViewModel saleModel = new SaleManageTabViewModel();
            saleModel.LoadData();
            models.Add(saleModel);
            ARManageTabViewModel arModel = new ARManageTabViewModel();
            arModel.LoadData();
            models.Add(arModel);            
            // The blank tab at position 5 is what ManageNothing selects.
            models.Add(new BlankTabViewModel());
            // The collection is published before a tab is selected, so the index set below refers
            // to a filled list.
            ManageTabModels = models;
            // Prepare has just set _menus, so it is not null here. Its first entry is the
            // permitted view with the lowest Id.
            if (_menus.Count > 0)
            {
                // The SelectedMenu setter already calls the matching Manage method, so the
                // assignment that follows sets SelectedManageIndex to the same value again.
                SelectedMenu = _menus[0];
                // The menu Id is the tab position, so "2" selects the payment tab.
                SelectedManageIndex = Convert.ToInt16(SelectedMenu.Id);
            }
            else
            {
                // A user with none of the five permissions sees the blank tab.
                ManageNothing();
            }
        }

        /// <summary>
        /// Private backing store for ManageTabModels; writing it directly raises no change notice.
        /// </summary>
        BindableCollection<PropertyChangedBase> _manageTabModels
        {
            get;
            set;
        }

        public BindableCollection<PropertyChangedBase> ManageTabModels
        {
            get { return _manageTabModels; }
            set
            {
                // Replacing the collection swaps all tab models at once; SelectedManageIndex is
                // not reset, so it then indexes into the new collection.
                _manageTabModels = value;
                NotifyOfPropertyChange(() => ManageTabModels);
            }
        }

        private int _selectedManageIndex;
        /// <summary>
        /// No range check is made: any int is stored and announced, even one past the six tabs, and
        /// the notice is raised even when the value is unchanged.
        /// </summary>
        public int SelectedManageIndex
        {
            get { return _selectedManageIndex; }
            set
            {
                _selectedManageIndex = value;

                NotifyOfPropertyChange(() => SelectedManageIndex);
            }
        }
        /// <summary>
        /// These indices must match the order of ManageTabModels built in LoadData.
        /// </summary>
        public void ManageBilling()
        {
            SelectedManageIndex = 0;
        }

        public void ManageInvoice()
        {
            SelectedManageIndex = 1;
        }

        public void ManagePayment()
        {
            SelectedManageIndex = 2;
        }

        public void ManageSale()
        {
            SelectedManageIndex = 3;
        }

        public void ManageReceivable()
        {
            SelectedManageIndex = 4;
        }
        public void ManageNothing()
        {
            SelectedManageIndex = 5;
        }
        /// <summary>
        /// The setter replaces the caption without raising a change notice.
        /// </summary>
        private string _displayName = SchedulerResource.Header_App_BillingInvoice;
        public override string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                _displayName = value;
            }
        }
        private IList<ComboBoxListItem> _menus;

        /// <summary>
        /// Prepare replaces this list whole; the setter notifies, but SelectedMenu keeps whatever
        /// entry it held before.
        /// </summary>
        public IList<ComboBoxListItem> Menus
        {
            get { return _menus; }
            set
            {
                _menus = value;
                NotifyOfPropertyChange(() => Menus);
            }

        }

        private ComboBoxListItem _selectedMenu;
        public ComboBoxListItem SelectedMenu
        {
            get { return _selectedMenu; }
            set
            {
                _selectedMenu = value;
                NotifyOfPropertyChange(() => SelectedMenu);
                // A null selection is stored and announced but leaves the current tab as it is.
                if (_selectedMenu == null) return;
                // The wait cursor is shown before the switch, even for an Id that matches no tab.
                WaitCursor.Show();
                        // Ids outside "0".."4" change nothing.
                        if (_selectedMenu.Id.Equals("0"))
                        {
                            ManageBilling();                            
                        }
                        if (_selectedMenu.Id.Equals("1"))
                        {
                            ManageInvoice();                            
                        }
                        if (_selectedMenu.Id.Equals("2"))
                        {
                            ManagePayment();
                        }
                        if (_selectedMenu.Id.Equals("3"))
                        {
                            ManageSale();
                        }
                        if (_selectedMenu.Id.Equals("4"))
                        {
                            ManageReceivable();
                        }
            }
        }

        /// <summary>
        /// Each Id must equal the position of its tab in ManageTabModels. Entries are added in Id
        /// order, so the list stays sorted.
        /// </summary>
        public void Prepare()
        {
            // Each permission is checked on its own. With all five, the list holds Ids "0" to "4".
            // With only MANAGE_PAYMENT and MANAGE_SALE, it holds "2" and "3", and LoadData then
            // opens the payment tab.
            List<ComboBoxListItem> options = new List<ComboBoxListItem>();

            if (HasPermission(Common.Permission.MANAGE_BILLING))
            {
                options.Add(new ComboBoxListItem()
                {
                    Id = "0",
                    Display = SchedulerResource.C_Billing,
                    ToolTip = SchedulerResource.Tip_App_ManageBilling
                });
            }
            if (HasPermission(Common.Permission.MANAGE_INVOICE))
            {
                options.Add(new ComboBoxListItem()
                {
                    Id = "1",
                    Display = SchedulerResource.C_Invoice,
                    ToolTip = SchedulerResource.Tip_App_ManageInvoice
                });
            }
            if (HasPermission(Common.Permission.MANAGE_PAYMENT))
            {
                options.Add(new ComboBoxListItem()
                {
                    Id = "2",
                    Display = SchedulerResource.C_Payment,
                    ToolTip = SchedulerResource.Tip_App_ManagePayment
                });
            }
            if (HasPermission(Common.Permission.MANAGE_SALE))
            {
                options.Add(new ComboBoxListItem()
                {
                    Id = "3",
                    Display = SchedulerResource.C_Sale,
                    ToolTip = SchedulerResource.Tip_App_ManageSale
                });
            };
            // MANAGE_ASR grants the receivables entry, which maps to tab position 4.
            if (HasPermission(Common.Permission.MANAGE_ASR))
            {
                options.Add(new ComboBoxListItem()
                {
                    Id = "4",
                    Display = SchedulerResource.C_ASR,
                    ToolTip = SchedulerResource.Tip_ManageAsr
                });
            }

            // Calling Prepare again rebuilds the menu from the current permissions.
            Menus = options;
        }
    }
}
