using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Dynamic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using AppEvent.Event;
using AppEvent.Result;
using AppResource;
using Caliburn.Micro;
using Common;
using Common.Util;
using Dto;
using Dto.ie;
using FileHelpers;
using MySchedular.Com;
using MySchedular.Other;
using MySchedular.Util;
using MySchedular.Views;

namespace MySchedular.ViewModels
{
    /// <summary>
    /// The main window: its menu opens every screen, as a closable tab in MainTabs or as a
    /// dialog, and its status line shows the server notice that AppMsgChecker fetches.
    /// </summary>
    [Export(typeof(AppViewModel))]
    public class AppViewModel : ManagedViewModel<AppView>
    {
        /// <summary>
        /// The product's own pages, as the licence screens name them.
        /// </summary>
        private const string ProductSiteUrl = "http://www.product-site.example/quavovik";
        private const string VendorSiteUrl = "http://www.vendor.example";

        private string _appTitle;
        private string _appMsg;

        protected override void RefreshView()
        {
        }

        #region Property

        public override string DisplayName
        {
            get { return _appTitle; }
        }

        public string AppTitle
        {
            get { return _appTitle; }
            set
            {
                _appTitle = value;
                NotifyOfPropertyChange(() => AppTitle);
                NotifyOfPropertyChange(() => DisplayName);
            }
        }

        /// <summary>
        /// Written by AppMsgChecker from its own thread; the change notice is raised on the UI
        /// thread by NotifyOfPropertyChange.
        /// </summary>
        public string AppMsg
        {
            get { return _appMsg; }
            set
            {
                _appMsg = value;
                NotifyOfPropertyChange(() => AppMsg);
            }
        }

        #endregion Property

        #region Method

        /// <summary>
        /// Runs before the window is shown: the title of the edition (the local one names its
        /// product in LicenseManager, the cloud one in ProdManager), the shared shell and message
        /// centre, and the server notice checker on a background thread, so it ends with the
        /// application.
        /// </summary>
        public void LoadData()
        {
            AppContext.Instance.appViewModel = this;
            AppContext.Instance.msgViewModel = new MsgWindowViewModel();
            AppTitle = AppContext.Instance.IsClient
                ? MySchedular.Util.ProdManager.Instance.ProductToName(MySchedular.Util.ProdManager.Instance.CurrentProd)
                : LicenseManager.Instance.ProductTitle;

            AppMsgChecker checker = new AppMsgChecker(Thread.CurrentThread.CurrentCulture.Name);
            checker.MainThread = this;
            Thread thread = new Thread(checker.check);
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Adds the view, bound to the model, as a new tab of MainTabs. A closable tab shows the
        /// model's name through Title, a plain one through Header; a TabModelIntf model gets its
        /// tab before binding so it can keep the title up to date. The model is activated once
        /// its tab is added, and deactivated for good when a closable tab is closed.
        /// </summary>
        public TabItem AddNewTab(Screen model, UserControl view, bool isClosable, bool autoFocus, bool useScroll)
        {
            TabItem tabItem = isClosable ? new ClosableTab() : new TabItem();
            if (isClosable)
            {
                (tabItem as ClosableTab).Title = model.DisplayName;
            }
            else
            {
                tabItem.Header = model.DisplayName;
            }
            if (model is TabModelIntf)
            {
                (model as TabModelIntf).SetTabItem(tabItem);
            }
            ViewModelBinder.Bind(model, view, null);
            if (useScroll)
            {
                tabItem.Content = new ScrollViewer
                {
                    Content = view,
                    HorizontalScrollBarVisibility = ScrollBarVisibility.Auto,
                    VerticalScrollBarVisibility = ScrollBarVisibility.Auto
                };
            }
            else
            {
                tabItem.Content = view;
            }
            ThisView.MainTabs.Items.Add(tabItem);
            ((IActivate)model).Activate();
            if (isClosable)
            {
                (tabItem as ClosableTab).TabClosed += (s, e) => ((IDeactivate)model).Deactivate(true);
            }
            if (autoFocus)
            {
                tabItem.IsSelected = true;
                tabItem.Focus();
            }
            return tabItem;
        }

        /// <summary>
        /// Opens the appointment in a sale tab set: the appointment, then the sale, then payment.
        /// The index is the step shown first (1 opens the appointment's invoice).
        /// </summary>
        public void OpenApptEditor(ApptDto dto, bool isCreating, int index)
        {
            WaitCursor.Show();
            ApptViewModel apptModel = new ApptViewModel();
            apptModel.IsCreating = isCreating;
            apptModel.Appt = dto;

            AppDoSaleTabViewModel appModel = new AppDoSaleTabViewModel();
            appModel.PrepareData();
            appModel.AddTabModel(apptModel);
            DoSaleTabViewModel saleModel = new DoSaleTabViewModel();
            saleModel.LoadData();
            appModel.AddTabModel(saleModel);
            DoPaymentTabViewModel paymentModel = new DoPaymentTabViewModel();
            paymentModel.LoadData();
            appModel.AddTabModel(paymentModel);
            appModel.SelectedIndex = index;
            // Raised by hand so a checked-out appointment brings its invoice into the sale step
            // before the tab is shown.
            appModel.OnModelChange(appModel, null);
            AddNewTab(appModel, new AppDoSaleTabView(), true, true, true);
        }

        /// <summary>
        /// The cloud list holds the appointment as a RemoteDto; the editor works on the Dto one, so
        /// it is loaded again by id.
        /// </summary>
        public void OpenApptEditor(RemoteDto.ApptDto dto, bool isCreating, int index)
        {
            WaitCursor.Show();
            ApptEventResult res = new EventDispatcher().Dispatch(new ApptEvent(ApptEvent.FindDto) { Id = dto.Id }) as ApptEventResult;
            if (!res.Success)
            {
                PopUpUtil.Error(res.Msg);
                return;
            }
            OpenApptEditor(res.Dto, isCreating, index);
        }

        public void OpenPatientBasicInfo(string custId)
        {
            openPatient(custId, ManageCustTabViewModel.CustPage.BasicInfo);
        }

        public void OpenPatientHistory(string custId)
        {
            openPatient(custId, ManageCustTabViewModel.CustPage.History);
        }

        public void OpenPatientAppts(string custId)
        {
            openPatient(custId, ManageCustTabViewModel.CustPage.Appts);
        }

        public void OpenPatientInStoreItems(string custId)
        {
            openPatient(custId, ManageCustTabViewModel.CustPage.InStoreItems);
        }

        public void OpenPatientEDoc(string custId)
        {
            openPatient(custId, ManageCustTabViewModel.CustPage.EDoc);
        }

        /// <summary>
        /// The tab opens only when the customer loads; OpenCust has shown why otherwise.
        /// </summary>
        private void openPatient(string custId, ManageCustTabViewModel.CustPage page)
        {
            WaitCursor.Show();
            ManageCustTabViewModel tabModel = new ManageCustTabViewModel();
            if (!tabModel.OpenCust(custId, page))
            {
                return;
            }
            AddNewTab(tabModel, new ManageCustTabView(), true, true, true);
        }

        private static void showDialog(Screen model)
        {
            dynamic settings = new ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            AppContext.Instance.windowManager.ShowDialog(model, null, settings);
        }

        private static void openUrl(string url)
        {
            string e = AppUtil.OpenUrl(url);
            if (e != null)
            {
                PopUpUtil.Info(e);
            }
        }

        /// <summary>
        /// Asks for the file to write (and, with dates, the period); null when cancelled.
        /// </summary>
        private static ExportOptionViewModel askExportOption(bool withDates)
        {
            ExportOptionViewModel option = new ExportOptionViewModel();
            option.DateSelectEnabled = withDates;
            option.StartDate = DateTime.Today;
            option.EndDate = DateTime.Today;
            showDialog(option);
            return option.CanContinue ? option : null;
        }

        private static void writeCsv<T>(string file, IEnumerable<T> records) where T : class
        {
            FileHelperEngine<T> engine = new FileHelperEngine<T>();
            engine.HeaderText = engine.GetFileHeader();
            engine.WriteFile(file, records);
        }

        private static ClientRecord toRecord(ClientDto c)
        {
            return new ClientRecord
            {
                RecordId = c.PatientNo,
                Name = c.Name,
                Gender = c.Gender.ToString(),
                FileNo = c.FileNo,
                Adrs = c.Adrs,
                City = c.City,
                Province = c.Province,
                Country = c.Country,
                PostCode = c.PostCode,
                HomePhone = c.HomePhone,
                WorkPhone = c.WorkPhone,
                CellPhone = c.CellPhone,
                Email = c.Email,
                IsActive = c.IsActive.ToString(),
                Other = c.Other,
                Notes = c.Notes,
                CreatedAt = c.CreatedAt.HasValue ? c.CreatedAt.Value.ToString("yyyy-MM-dd HH:mm:ss") : null,
                UpdatedAt = c.UpdatedAt.HasValue ? c.UpdatedAt.Value.ToString("yyyy-MM-dd HH:mm:ss") : null
            };
        }

        /// <summary>
        /// A record number becomes the customer number (none: the next one is given); a gender
        /// or active flag that does not parse keeps the new customer's default.
        /// </summary>
        private static ClientDto toClient(ClientRecord r)
        {
            ClientDto c = new ClientDto();
            c.PatientNo = r.RecordId ?? 0;
            c.Name = r.Name ?? "";
            Gender gender;
            if (Enum.TryParse(r.Gender, true, out gender))
            {
                c.Gender = gender;
            }
            c.FileNo = r.FileNo;
            c.Adrs = r.Adrs;
            c.City = r.City;
            c.Province = r.Province;
            c.Country = r.Country;
            c.PostCode = r.PostCode;
            c.HomePhone = r.HomePhone;
            c.WorkPhone = r.WorkPhone;
            c.CellPhone = r.CellPhone;
            c.Email = r.Email;
            bool active;
            if (bool.TryParse(r.IsActive, out active))
            {
                c.IsActive = active;
            }
            c.Other = r.Other;
            c.Notes = r.Notes;
            return c;
        }

        #endregion Method

        #region Action

        public void OpenScheduler()
        {
            WaitCursor.Show();
            SchedulerTabViewModel tabModel = new SchedulerTabViewModel();
            TabItem tab = AddNewTab(tabModel, new SchedulerTabView { Model = tabModel }, true, true, true);
            (tab as ClosableTab).TabClosed += tabModel.OnCloseEventHandler;
            // LoadData reads the calendar from the bound view.
            tabModel.LoadData();
        }

        /// <summary>
        /// An empty sale: the sale step first, then payment; the first slot holds no appointment.
        /// </summary>
        public void StartSale()
        {
            if (!HasPermission(Permission.Finance_DoSale))
            {
                PopUpUtil.AccessDeny(Permission.Finance_DoSale);
                return;
            }
            WaitCursor.Show();
            AppDoSaleTabViewModel appModel = new AppDoSaleTabViewModel();
            appModel.PrepareData();
            appModel.AddTabModel(null);
            DoSaleTabViewModel saleModel = new DoSaleTabViewModel();
            saleModel.LoadData();
            saleModel.CanGoPrevious = false;
            appModel.AddTabModel(saleModel);
            DoPaymentTabViewModel paymentModel = new DoPaymentTabViewModel();
            paymentModel.LoadData();
            appModel.AddTabModel(paymentModel);
            appModel.SelectedIndex = 1;
            appModel.OnModelChange(appModel, null);
            AddNewTab(appModel, new AppDoSaleTabView(), true, true, true);
        }

        public void DoChargeCreditDir()
        {
            DoChargeCredit();
        }

        public void DoRefundInvoice()
        {
            WaitCursor.Show();
            AddNewTab(new ReturnInvoiceTabViewModel(), new ReturnInvoiceTabView(), true, true, true);
        }

        public void SubmitInStoreItem()
        {
            WaitCursor.Show();
            InStoreItemSubmitViewModel model = new InStoreItemSubmitViewModel();
            model.PrepareData();
            showDialog(model);
        }

        /// <summary>
        /// The credit screen's mode 1 is a top-up, -1 a refund.
        /// </summary>
        public void DoChargeCredit()
        {
            WaitCursor.Show();
            ChargeInStoreCreditViewModel model = new ChargeInStoreCreditViewModel();
            model.PrepareData(1);
            showDialog(model);
        }

        public void DoRefundCredit()
        {
            WaitCursor.Show();
            ChargeInStoreCreditViewModel model = new ChargeInStoreCreditViewModel();
            model.PrepareData(-1);
            showDialog(model);
        }

        public void AddPayout()
        {
            WaitCursor.Show();
            PayoutDto item = new PayoutDto();
            item.PayoutDate = DateTime.Now;
            item.VenderId = CurrentUser.Vender.Id;
            PayoutEditViewModel model = new PayoutEditViewModel();
            model.LoadData();
            model.Item = item;
            model.IsCreating = true;
            showDialog(model);
        }

        /// <summary>
        /// Writes only the header line of the customer file that ImportCustomer reads.
        /// </summary>
        public void GetCusCsv()
        {
            ExportOptionViewModel option = askExportOption(false);
            if (option == null)
            {
                return;
            }
            WaitCursor.Show();
            try
            {
                writeCsv(option.SaveFileTo, new ClientRecord[0]);
            }
            catch (Exception e)
            {
                PopUpUtil.Error(e.Message);
                return;
            }
            PopUpUtil.Info(SchedulerResource.Msg_Act_Success);
        }

        /// <summary>
        /// Each row of the chosen file is created as a new customer; it stops at the first one the
        /// backend refuses, after those before it were created.
        /// </summary>
        public void ImportCustomer()
        {
            if (!HasPermission(Permission.Patient_Create))
            {
                PopUpUtil.AccessDeny(Permission.Patient_Create);
                return;
            }
            Microsoft.Win32.OpenFileDialog ofd = new Microsoft.Win32.OpenFileDialog
            {
                Title = SchedulerResource.Msg_App_ImportFileTitle + "...",
                Filter = "Csv File|*.csv"
            };
            bool? picked = ofd.ShowDialog();
            if (picked == null || !picked.Value)
            {
                return;
            }
            WaitCursor.Show();
            ClientRecord[] records;
            try
            {
                records = new FileHelperEngine<ClientRecord>().ReadFile(ofd.FileName);
            }
            catch (Exception e)
            {
                PopUpUtil.Error(e.Message);
                return;
            }
            EventDispatcher dispatcher = new EventDispatcher();
            foreach (ClientRecord r in records)
            {
                CustEvent ev = new CustEvent(CustEvent.Create) { Cust = toClient(r) };
                ev.Op = Thread.CurrentPrincipal.Identity.Name;
                ev.VenderId = CurrentUser.VenderId;
                IEventResult result = dispatcher.Dispatch(ev);
                if (!result.Success)
                {
                    PopUpUtil.Error(r.Name + ": " + result.Msg);
                    return;
                }
            }
            PopUpUtil.Info(SchedulerResource.Msg_Act_Success);
        }

        public void ExportCustomer()
        {
            ExportOptionViewModel option = askExportOption(false);
            if (option == null)
            {
                return;
            }
            WaitCursor.Show();
            CustEventResult result = new EventDispatcher().Dispatch(new CustEvent(CustEvent.FindAllForExport)) as CustEventResult;
            if (!result.Success)
            {
                PopUpUtil.Error(result.Msg);
                return;
            }
            List<ClientRecord> records = new List<ClientRecord>();
            foreach (ClientDto c in result.Clients)
            {
                records.Add(toRecord(c));
            }
            try
            {
                writeCsv(option.SaveFileTo, records);
            }
            catch (Exception e)
            {
                PopUpUtil.Error(e.Message);
                return;
            }
            PopUpUtil.Info(SchedulerResource.Msg_Act_Success);
        }

        public void ExportSaleRecord()
        {
            ExportOptionViewModel option = askExportOption(true);
            if (option == null)
            {
                return;
            }
            WaitCursor.Show();
            SaleEventResult result = new EventDispatcher().Dispatch(new SaleEvent(SaleEvent.GetSaleRecordForExport)
            {
                StartDate = option.StartDate,
                EndDate = option.EndDate
            }) as SaleEventResult;
            if (!result.Success)
            {
                PopUpUtil.Error(result.Msg);
                return;
            }
            try
            {
                writeCsv(option.SaveFileTo, result.Records);
            }
            catch (Exception e)
            {
                PopUpUtil.Error(e.Message);
                return;
            }
            PopUpUtil.Info(SchedulerResource.Msg_Act_Success);
        }

        public void DoScheduler()
        {
            OpenScheduler();
        }

        public void DoManageCustomer()
        {
            WaitCursor.Show();
            AddNewTab(new ManageCustTabViewModel(), new ManageCustTabView(), true, true, true);
        }

        public void DoManageBillAndInvoice()
        {
            WaitCursor.Show();
            ManageBillingInvoiceTabViewModel tabModel = new ManageBillingInvoiceTabViewModel();
            tabModel.LoadData();
            AddNewTab(tabModel, new ManageBillingInvoiceTabView(), true, true, true);
        }

        /// <summary>
        /// The product tabs in the order the menu Ids name them: services, products, stock in/out,
        /// item conversion, tax. The first menu entry is chosen once the tab shows.
        /// </summary>
        public void DoManageShangPin()
        {
            WaitCursor.Show();
            ManageShangPinTabViewModel tabModel = new ManageShangPinTabViewModel();
            BindableCollection<PropertyChangedBase> tabs = new BindableCollection<PropertyChangedBase>();
            tabs.Add(new ServiceTabViewModel());
            tabs.Add(new ProductTabViewModel());
            JinTuiHuoTabViewModel jinTuiHuoModel = new JinTuiHuoTabViewModel();
            jinTuiHuoModel.Prepare();
            tabs.Add(jinTuiHuoModel);
            ItemConvertorTabViewModel convertorModel = new ItemConvertorTabViewModel();
            convertorModel.Prepare();
            tabs.Add(convertorModel);
            tabs.Add(new TaxTabViewModel());
            tabModel.CfgTabModels = tabs;
            tabModel.Prepare();
            AddNewTab(tabModel, new ManageShangPinTabView(), true, true, true);
            tabModel.SelectedMenu = tabModel.Menus[0];
        }

        public void DoManageResource()
        {
            WaitCursor.Show();
            ResourceTabViewModel tabModel = new ResourceTabViewModel();
            tabModel.SelectedVender = CurrentUser.Vender;
            tabModel.RefreshData(null);
            AddNewTab(tabModel, new ResourceTabView(), true, true, true);
        }

        /// <summary>
        /// Accounts, roles and permissions, in the order of the menu Ids.
        /// </summary>
        public void DoManageAccount()
        {
            WaitCursor.Show();
            ManageAccountTabViewModel tabModel = new ManageAccountTabViewModel();
            AccountTabViewModel accountModel = new AccountTabViewModel();
            accountModel.LoadData();
            RoleTabViewModel roleModel = new RoleTabViewModel();
            roleModel.LoadData();
            PermissionTabViewModel permissionModel = new PermissionTabViewModel();
            permissionModel.LoadData();
            tabModel.CfgTabModels = new BindableCollection<PropertyChangedBase> { accountModel, roleModel, permissionModel };
            tabModel.Prepare();
            AddNewTab(tabModel, new ManageAccountTabView(), true, true, true);
            tabModel.SelectedMenuIndex = 0;
        }

        /// <summary>
        /// The menu of this tab and of the two below switches the view's own tabs, so it is
        /// chosen once the view is bound.
        /// </summary>
        public void DoManageEvent()
        {
            WaitCursor.Show();
            ManageEventTabViewModel tabModel = new ManageEventTabViewModel();
            tabModel.Prepare();
            AddNewTab(tabModel, new ManageEventTabView(), true, true, true);
            tabModel.SelectedMenuIndex = 0;
        }

        public void DoManageLogs()
        {
            WaitCursor.Show();
            ManageInfoTabViewModel tabModel = new ManageInfoTabViewModel();
            tabModel.Prepare();
            AddNewTab(tabModel, new ManageInfoTabView(), true, true, true);
            tabModel.SelectedMenuIndex = 0;
        }

        public void DoManagePayout()
        {
            WaitCursor.Show();
            ManagePayoutTabViewModel tabModel = new ManagePayoutTabViewModel();
            tabModel.Prepare();
            AddNewTab(tabModel, new ManagePayoutTabView(), true, true, true);
            tabModel.SelectedMenuIndex = 0;
        }

        public void DoManageRef()
        {
            WaitCursor.Show();
            ManageCustRefTabViewModel tabModel = new ManageCustRefTabViewModel();
            AddNewTab(tabModel, new ManageCustRefTabView(), true, true, true);
            tabModel.Prepare();
        }

        /// <summary>
        /// The report pages are the server's, as in SettingTabViewModel.DoReport.
        /// </summary>
        public void OpenWebReport()
        {
            WaitCursor.Show();
            if (!CheckAccount()) return;
            openUrl(AppContext.Instance.connProxy.ServerUrl + "/report");
        }

        /// <summary>
        /// The cloud edition's admin tab; otherwise the settings window of this backend with its
        /// pages in the order of its Select actions: application, stores, this machine, data
        /// fields.
        /// </summary>
        public void DoSetting()
        {
            WaitCursor.Show();
            if (AppContext.Instance.IsClient)
            {
                AddNewTab(new SettingTabViewModel(), new SettingTabView(), true, true, true);
                return;
            }
            CfgTabViewModel cfgModel = new CfgTabViewModel();
            cfgModel.LoadCfg();
            VenderTabViewModel venderModel = new VenderTabViewModel();
            venderModel.DoRefresh();
            OtherTabViewModel otherModel = new OtherTabViewModel();
            otherModel.LoadData();
            DyPropertyCfgTabViewModel dyFieldModel = new DyPropertyCfgTabViewModel();
            dyFieldModel.LoadData();
            NotifyCfgTabViewModel notifyModel = new NotifyCfgTabViewModel();
            notifyModel.LoadData();
            AppCfgViewModel model = new AppCfgViewModel();
            model.CfgTabModels = new BindableCollection<PropertyChangedBase> { cfgModel, venderModel, otherModel, dyFieldModel, notifyModel };
            model.SelectAppCfg();
            showDialog(model);
        }

        public void GoWebHome()
        {
            openUrl(VendorSiteUrl);
        }

        public void ShowTips()
        {
            ThisView.ShowTipsView();
        }

        public void ShowHelp()
        {
            openUrl(ProductSiteUrl);
        }

        public void ShowSupport()
        {
            openUrl(VendorSiteUrl);
        }

        public void OpenWeb()
        {
            openUrl(ProductSiteUrl);
        }

        public void ShowAbout()
        {
            AboutViewModel model = new AboutViewModel();
            model.Products = new BindableCollection<string>(LicenseManager.Instance.Products);
            showDialog(model);
        }

        /// <summary>
        /// No task screen and no task handler exist; the account's message centre is the nearest
        /// one, so it is shown.
        /// </summary>
        public void OpenTaskCenter()
        {
            OpenMsgCenter();
        }

        public void OpenAccountInfo()
        {
            WaitCursor.Show();
            AccountInfoViewModel model = new AccountInfoViewModel();
            model.Account = CurrentUser;
            showDialog(model);
        }

        public void OpenMsgCenter()
        {
            MsgWindowViewModel model = AppContext.Instance.msgViewModel;
            model.Prepare();
            showDialog(model);
        }

        /// <summary>
        /// Tells the backend, forgets the signed-in user and closes this window, then returns to
        /// the start window by starting the edition again.
        /// </summary>
        public void DoLogOut()
        {
            WaitCursor.Show();
            CustomIdentity identity = Thread.CurrentPrincipal.Identity as CustomIdentity;
            new EventDispatcher().Dispatch(new AccessEvent(AccessEvent.Logout) { AccountId = identity == null ? null : identity.Id });
            CustomPrincipal principal = Thread.CurrentPrincipal as CustomPrincipal;
            if (principal != null)
            {
                principal.Identity = null;
            }
            TryClose();
            // The edition starts again at its start window, where the next user signs in.
            System.Diagnostics.Process.Start(Environment.ProcessPath);
        }

        #endregion Action
    }
}
