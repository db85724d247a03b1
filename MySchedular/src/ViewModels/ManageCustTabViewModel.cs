using AppEvent.Event;
using AppEvent.Result;
using AppResource;
using Caliburn.Micro;
using Common;
using Dto;
using MySchedular.Util;
using MySchedular.Views;
using ScanApi;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace MySchedular.ViewModels
{
    /// <summary>
    /// Customer workspace: one customer's info, service history, appointments, in-store items,
    /// transactions and files, one page each. Opened empty (the user opens a customer with
    /// OpenPatientSearchView) or on a customer and a page through OpenCust.
    /// </summary>
    [Export(typeof(ManageCustTabViewModel))]
    public class ManageCustTabViewModel : ManagedViewModel<ManageCustTabView>
    {
        /// <summary>
        /// The pages of the workspace, in the order of the view's MainTab.
        /// </summary>
        public enum CustPage
        {
            BasicInfo = 0,
            History = 1,
            Appts = 2,
            InStoreItems = 3,
            TranItems = 4,
            EDoc = 5
        }

        #region Field

        private CustPage _selectedPage = CustPage.BasicInfo;
        private string _custNoSearch;
        private ClientDto _selectedPatient;
        private ClientDto _referrer;
        private int _totalAppts;

        private IList<ApptHistoryItem> _historyItems;
        private ApptHistoryItem _selectedHistoryItem;

        /// <summary>
        /// Filled by ApptListLoader one item at a time; kept as one collection and cleared on
        /// reload, because the loader holds on to this model, not to the list.
        /// </summary>
        private readonly BindableCollection<RemoteDto.ApptComplex> _myAppts = new BindableCollection<RemoteDto.ApptComplex>();
        private ApptListLoader _apptLoader;
        private int _apptPageNum = 1;
        private int _apptPageLength = 30;
        private bool _apptListShowAll;

        private IList<PrePurchasedItemViewItem> _inStoreItems;
        private PrePurchasedItemViewItem _selectedInStoreItem;

        private IList<TranItem> _tranItems;
        private TranItem _selectedTranItem;

        private IList<MyFileDto> _myFiles;
        private MyFileDto _selectedMyFile;
        private byte[] _selectedFileBody;
        private ImageSource _selectedImg;
        private double _zoom = 1;

        #endregion Field

        #region Method

        protected override void RefreshView()
        {
        }

        /// <summary>
        /// The page chosen before the view existed is shown once it has loaded.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            showPage();
        }

        /// <summary>
        /// A closed tab stops its appointment loader, so no late item is added to it.
        /// </summary>
        protected override void OnDeactivate(bool close)
        {
            if (close)
            {
                stopApptLoader();
            }
            base.OnDeactivate(close);
        }

        /// <summary>
        /// Opens the customer on the given page: loads the customer and every page, then selects
        /// the page. Returns false, after showing why, when the customer cannot be loaded.
        /// </summary>
        public bool OpenCust(string custId, CustPage page)
        {
            SelectedPage = page;
            return LoadCust(custId);
        }

        private bool LoadCust(string custId)
        {
            WaitCursor.Show();
            if (string.IsNullOrEmpty(custId))
            {
                PopUpUtil.Error(SchedulerResource.ErrMsg_Appt_FindPatientRec);
                return false;
            }
            CustEventResult result = (CustEventResult)new EventDispatcher().Dispatch(
                new CustEvent(CustEvent.FindById) { CustId = custId });
            if (!result.Success)
            {
                PopUpUtil.Error(result.Msg);
                return false;
            }
            if (result.Client == null)
            {
                PopUpUtil.Error(SchedulerResource.ErrMsg_Appt_FindPatientRec);
                return false;
            }
            SelectedPatient = result.Client;
            // The viewer must not keep showing a file of the customer opened before.
            SelectedMyFile = null;
            refreshReferrer();
            refreshTotalAppts();
            refreshHistoryItems();
            _apptPageNum = 1;
            refreshAppts();
            refreshInStoreItems();
            refreshTranItems();
            refreshFiles();
            return true;
        }

        private void showPage()
        {
            ManageCustTabView view = GetView() as ManageCustTabView;
            if (view != null)
            {
                view.MainTab.SelectedIndex = (int)_selectedPage;
            }
        }

        /// <summary>
        /// Empties every page, as when no customer is open.
        /// </summary>
        private void clearCust()
        {
            stopApptLoader();
            SelectedPatient = null;
            Referrer = null;
            TotalAppts = 0;
            HistoryItems = null;
            _myAppts.Clear();
            _apptPageNum = 1;
            NotifyOfPropertyChange(() => CurrentPage);
            InStoreItems = null;
            TranItems = null;
            SelectedMyFile = null;
            MyFiles = null;
        }

        private void refreshReferrer()
        {
            // No referrer, or one that no longer exists, leaves the label empty.
            if (string.IsNullOrEmpty(_selectedPatient.ReferredBy))
            {
                Referrer = null;
                return;
            }
            CustEventResult result = (CustEventResult)new EventDispatcher().Dispatch(
                new CustEvent(CustEvent.FindById) { CustId = _selectedPatient.ReferredBy });
            Referrer = result.Success ? result.Client : null;
        }

        /// <summary>
        /// The count of the customer's appointments in this program's own backend; a failed
        /// search leaves it 0 without a message.
        /// </summary>
        private void refreshTotalAppts()
        {
            ApptEventResult result = (ApptEventResult)new EventDispatcher().Dispatch(
                new ApptEvent(ApptEvent.FindItems) { CustId = _selectedPatient.Id });
            TotalAppts = result.Success ? result.Items.Length : 0;
        }

        private void refreshHistoryItems()
        {
            ApptEventResult result = (ApptEventResult)new EventDispatcher().Dispatch(
                new ApptEvent(ApptEvent.FindHistoryItemsByCustId) { CustId = _selectedPatient.Id });
            if (!result.Success)
            {
                PopUpUtil.Error(result.Msg);
                return;
            }
            HistoryItems = result.HistoryItems;
        }

        /// <summary>
        /// Starts loading the current page of appointments; a loader still running for an earlier
        /// page is stopped first so its items do not mix in.
        /// </summary>
        private void refreshAppts()
        {
            stopApptLoader();
            _myAppts.Clear();
            NotifyOfPropertyChange(() => CurrentPage);
            if (_selectedPatient == null)
            {
                return;
            }
            _apptLoader = new ApptListLoader(this, _selectedPatient.Id, _apptPageNum, ApptPageSize);
        }

        private void stopApptLoader()
        {
            if (_apptLoader != null)
            {
                _apptLoader.Go = false;
                _apptLoader = null;
            }
        }

        /// <summary>
        /// Show-all asks for one page holding every appointment.
        /// </summary>
        private int ApptPageSize
        {
            get { return _apptListShowAll ? int.MaxValue : _apptPageLength; }
        }

        private int ApptPageCount
        {
            get
            {
                if (_apptListShowAll || _totalAppts <= 0)
                {
                    return 1;
                }
                return (_totalAppts + _apptPageLength - 1) / _apptPageLength;
            }
        }

        private void refreshInStoreItems()
        {
            PrePurchasedItemEventResult result = (PrePurchasedItemEventResult)new EventDispatcher().Dispatch(
                new PrePurchasedItemEvent(PrePurchasedItemEvent.FindAllItemsByClientId) { ClientId = _selectedPatient.Id });
            if (!result.Success)
            {
                PopUpUtil.Error(result.Msg);
                return;
            }
            InStoreItems = result.ViewItems;
        }

        private void refreshTranItems()
        {
            CustEventResult result = (CustEventResult)new EventDispatcher().Dispatch(
                new CustEvent(CustEvent.FindTranItemsByCustId) { CustId = _selectedPatient.Id });
            if (!result.Success)
            {
                PopUpUtil.Error(result.Msg);
                return;
            }
            TranItems = result.TranItems;
        }

        private void refreshFiles()
        {
            FileEventResult result = (FileEventResult)new EventDispatcher().Dispatch(
                new FileEvent(FileEvent.ListByOwner) { OwnerId = _selectedPatient.Id });
            if (!result.Success)
            {
                PopUpUtil.Error(result.Msg);
                return;
            }
            MyFiles = result.Files;
        }

        /// <summary>
        /// Reads the selected file's body and shows it when it is an image; any other file shows
        /// no picture. The zoom goes back to 100%.
        /// </summary>
        private void loadSelectedFile()
        {
            _selectedFileBody = null;
            SelectedImg = null;
            _zoom = 1;
            applyZoom();
            if (_selectedMyFile == null)
            {
                return;
            }
            WaitCursor.Show();
            FileEventResult result = (FileEventResult)new EventDispatcher().Dispatch(
                new FileEvent(FileEvent.GetFileBodyByFileId) { FileId = _selectedMyFile.Id });
            if (!result.Success)
            {
                PopUpUtil.Error(result.Msg);
                return;
            }
            _selectedFileBody = result.BodyData;
            SelectedImg = toImage(_selectedFileBody);
        }

        private static ImageSource toImage(byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                return null;
            }
            try
            {
                BitmapImage img = new BitmapImage();
                img.BeginInit();
                img.CacheOption = BitmapCacheOption.OnLoad;
                img.StreamSource = new MemoryStream(data);
                img.EndInit();
                img.Freeze();
                return img;
            }
            catch (Exception)
            {
                // Not an image (a PDF, a document...): it is opened with DoOpenFile instead.
                return null;
            }
        }

        private void applyZoom()
        {
            ManageCustTabView view = GetView() as ManageCustTabView;
            if (view != null)
            {
                view.SelectedImg.LayoutTransform = new ScaleTransform(_zoom, _zoom);
            }
        }

        /// <summary>
        /// Stores a file as one of the open customer's files. Returns false after showing the
        /// error.
        /// </summary>
        private bool saveNewFile(string fileName, string fileExt, byte[] body)
        {
            MyFileDto myFile = new MyFileDto();
            myFile.ClientId = _selectedPatient.Id;
            myFile.FileName = fileName;
            myFile.FileExt = fileExt;
            myFile.CreatedAt = DateTime.Now;
            myFile.FileSize = body.Length;
            IEventResult result = new EventDispatcher().Dispatch(new FileEvent(FileEvent.CreateFile)
            {
                MyFile = myFile,
                FileBody = body
            });
            if (!result.Success)
            {
                PopUpUtil.Error(result.Msg);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Stores each scanned page as a JPEG file named after the scan time, then reloads the
        /// file list.
        /// </summary>
        private void saveScannedImages(IList<BitmapImage> images)
        {
            string name = DateTime.Now.ToString("yyyyMMdd-HHmmss");
            int page = 1;
            foreach (BitmapImage img in images)
            {
                JpegBitmapEncoder encoder = new JpegBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(img));
                byte[] body;
                using (MemoryStream ms = new MemoryStream())
                {
                    encoder.Save(ms);
                    body = ms.ToArray();
                }
                // A single page keeps the plain time as its name; a feeder's pages are numbered.
                string fileName = images.Count > 1 ? name + "-" + page : name;
                if (!saveNewFile(fileName, "jpg", body))
                {
                    break;
                }
                page++;
            }
            refreshFiles();
        }

        /// <summary>
        /// The scanner chosen in the settings (LocalCfg, read again so a change made there counts
        /// at once), or, when none is set, one picked in the scanner search; null when the user
        /// cancels the search.
        /// </summary>
        private string chooseScannerId()
        {
            LocalService.LocalCfg localCfg = new LocalService.LocalCfgDao().Get();
            if (localCfg != null && !string.IsNullOrEmpty(localCfg.ScannerId))
            {
                return localCfg.ScannerId;
            }
            ScannerSearchViewModel vm = new ScannerSearchViewModel();
            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // Items are loaded before the modal opens so the list is filled when shown.
            vm.DoLoadItems();
            AppContext.Instance.windowManager.ShowDialog(vm, null, settings);
            if (vm.IsCancelled || vm.SelectedScanner == null)
            {
                return null;
            }
            return vm.SelectedScanner.Id;
        }

        /// <summary>
        /// Scans from the chosen scanner's flatbed, or from its document feeder, and stores the
        /// pages. A missing or failing device ends in its error message.
        /// </summary>
        private void scanFromDevice(bool useFeeder)
        {
            if (_selectedPatient == null)
            {
                return;
            }
            string scannerId = chooseScannerId();
            if (scannerId == null)
            {
                return;
            }
            WaitCursor.Show();
            List<BitmapImage> images;
            try
            {
                WIA.Device device = WIAScanApi.connectToDevice(scannerId);
                WIAScanApi.SelectDeviceDocumentHandling(device,
                    useFeeder ? WIA.DeviceDocumentHandling.Feeder : WIA.DeviceDocumentHandling.Flatbed);
                images = WIAScanApi.Scan(device);
            }
            catch (Exception e)
            {
                PopUpUtil.Error(e.Message);
                return;
            }
            saveScannedImages(images);
        }

        #endregion Method

        #region Property

        public override string DisplayName
        {
            get { return _selectedPatient == null ? SchedulerResource.C_Customer : _selectedPatient.NameAndNo; }
        }

        /// <summary>
        /// The page shown; set before the view exists, it is shown once the view has loaded.
        /// </summary>
        public CustPage SelectedPage
        {
            get { return _selectedPage; }
            set
            {
                _selectedPage = value;
                showPage();
            }
        }

        /// <summary>
        /// Text for OpenPatientSearchView: a file number (or name) to search with.
        /// </summary>
        public string CustNoSearch
        {
            get { return _custNoSearch; }
            set
            {
                _custNoSearch = value;
                NotifyOfPropertyChange(() => CustNoSearch);
            }
        }

        public ClientDto SelectedPatient
        {
            get { return _selectedPatient; }
            set
            {
                _selectedPatient = value;
                NotifyOfPropertyChange(() => SelectedPatient);
                NotifyOfPropertyChange(() => DisplayName);
                NotifyOfPropertyChange(() => InStoreSum);
            }
        }

        public ClientDto Referrer
        {
            get { return _referrer; }
            set
            {
                _referrer = value;
                NotifyOfPropertyChange(() => Referrer);
            }
        }

        public int TotalAppts
        {
            get { return _totalAppts; }
            set
            {
                _totalAppts = value;
                NotifyOfPropertyChange(() => TotalAppts);
                NotifyOfPropertyChange(() => CurrentPage);
            }
        }

        public IList<ApptHistoryItem> HistoryItems
        {
            get { return _historyItems; }
            set
            {
                _historyItems = value;
                NotifyOfPropertyChange(() => HistoryItems);
            }
        }

        public ApptHistoryItem SelectedHistoryItem
        {
            get { return _selectedHistoryItem; }
            set
            {
                _selectedHistoryItem = value;
                NotifyOfPropertyChange(() => SelectedHistoryItem);
            }
        }

        /// <summary>
        /// Read by ApptListLoader, which adds to it.
        /// </summary>
        public BindableCollection<RemoteDto.ApptComplex> MyAppts
        {
            get { return _myAppts; }
        }

        /// <summary>
        /// Example: "Page 2/5".
        /// </summary>
        public string CurrentPage
        {
            get { return SchedulerResource.C_Page + " " + _apptPageNum + "/" + ApptPageCount; }
        }

        /// <summary>
        /// Appointments per page. A change reloads from the first page; a value below 1 is not
        /// taken.
        /// </summary>
        public int ApptPageLength
        {
            get { return _apptPageLength; }
            set
            {
                if (value > 0 && value != _apptPageLength)
                {
                    _apptPageLength = value;
                    _apptPageNum = 1;
                    refreshAppts();
                }
                NotifyOfPropertyChange(() => ApptPageLength);
            }
        }

        /// <summary>
        /// Shows every appointment on one page. A change reloads from the first page.
        /// </summary>
        public bool ApptListShowAll
        {
            get { return _apptListShowAll; }
            set
            {
                _apptListShowAll = value;
                NotifyOfPropertyChange(() => ApptListShowAll);
                _apptPageNum = 1;
                refreshAppts();
            }
        }

        public IList<PrePurchasedItemViewItem> InStoreItems
        {
            get { return _inStoreItems; }
            set
            {
                _inStoreItems = value;
                NotifyOfPropertyChange(() => InStoreItems);
                NotifyOfPropertyChange(() => InStoreSum);
            }
        }

        public PrePurchasedItemViewItem SelectedInStoreItem
        {
            get { return _selectedInStoreItem; }
            set
            {
                _selectedInStoreItem = value;
                NotifyOfPropertyChange(() => SelectedInStoreItem);
            }
        }

        /// <summary>
        /// What the customer still holds in store: the value of the items not yet consumed plus
        /// the in-store credit, as currency.
        /// </summary>
        public string InStoreSum
        {
            get
            {
                if (_selectedPatient == null)
                {
                    return "";
                }
                decimal sum = _selectedPatient.InStoreCredit;
                if (_inStoreItems != null)
                {
                    foreach (PrePurchasedItemViewItem item in _inStoreItems)
                    {
                        if (string.IsNullOrEmpty(item.SaleRecordId))
                        {
                            sum += item.ItemValue;
                        }
                    }
                }
                return Common.Util.StrUtil.ToCurrency(sum);
            }
        }

        public IList<TranItem> TranItems
        {
            get { return _tranItems; }
            set
            {
                _tranItems = value;
                NotifyOfPropertyChange(() => TranItems);
            }
        }

        public TranItem SelectedTranItem
        {
            get { return _selectedTranItem; }
            set
            {
                _selectedTranItem = value;
                NotifyOfPropertyChange(() => SelectedTranItem);
            }
        }

        public IList<MyFileDto> MyFiles
        {
            get { return _myFiles; }
            set
            {
                _myFiles = value;
                NotifyOfPropertyChange(() => MyFiles);
            }
        }

        /// <summary>
        /// Selecting a file loads it into the viewer.
        /// </summary>
        public MyFileDto SelectedMyFile
        {
            get { return _selectedMyFile; }
            set
            {
                _selectedMyFile = value;
                NotifyOfPropertyChange(() => SelectedMyFile);
                loadSelectedFile();
            }
        }

        public ImageSource SelectedImg
        {
            get { return _selectedImg; }
            set
            {
                _selectedImg = value;
                NotifyOfPropertyChange(() => SelectedImg);
            }
        }

        #endregion Property

        #region Action

        #region for Cust

        /// <summary>
        /// Opens the customer picked in the customer search; text in CustNoSearch is searched at
        /// once. Inactive customers are listed too.
        /// </summary>
        public void OpenPatientSearchView()
        {
            WaitCursor.Show();
            PatientSearchViewModel search = new PatientSearchViewModel();
            search.IncludeInactive = true;
            if (!string.IsNullOrEmpty(_custNoSearch))
            {
                // The search matches its name box against both the name and the file number.
                search.PatientName = _custNoSearch.Trim();
                search.DoSearch();
            }
            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            AppContext.Instance.windowManager.ShowDialog(search, null, settings);
            if (!search.IsCancelled)
            {
                LoadCust(search.SelectedPatient.Id);
            }
        }

        public void DoEditPatient()
        {
            if (_selectedPatient == null)
            {
                return;
            }
            if (!HasPermission(Permission.Patient_Modify))
            {
                PopUpUtil.AccessDeny(Permission.Patient_Modify);
                return;
            }
            WaitCursor.Show();
            // The editor works on a fresh copy, so a cancelled edit leaves the shown one as it was.
            CustEventResult result = (CustEventResult)new EventDispatcher().Dispatch(
                new CustEvent(CustEvent.FindById) { CustId = _selectedPatient.Id });
            if (result.Client == null)
            {
                PopUpUtil.Error(SchedulerResource.ErrMsg_Appt_FindPatientRec);
                return;
            }
            PatientEditViewModel editor = new PatientEditViewModel();
            editor.PrepareData();
            editor.Patient = result.Client;
            editor.EditingClient = true;

            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            AppContext.Instance.windowManager.ShowDialog(editor, null, settings);
            if (editor.Saved)
            {
                LoadCust(_selectedPatient.Id);
            }
        }

        public void DoRefreshSelectPatient()
        {
            if (_selectedPatient == null)
            {
                return;
            }
            LoadCust(_selectedPatient.Id);
        }

        public void DoUnSelectPatient()
        {
            clearCust();
        }

        /// <summary>
        /// Creates a customer in the customer editor and opens it here.
        /// </summary>
        public void DoAddPatient()
        {
            if (!HasPermission(Permission.Patient_Create))
            {
                PopUpUtil.AccessDeny(Permission.Patient_Create);
                return;
            }
            WaitCursor.Show();
            CustEventResult result = (CustEventResult)new EventDispatcher().Dispatch(new CustEvent(CustEvent.GetNewDto));
            if (!result.Success)
            {
                PopUpUtil.Error(result.Msg);
                return;
            }
            PatientEditViewModel editor = new PatientEditViewModel();
            editor.PrepareData();
            editor.Patient = result.Client;
            editor.EditingClient = false;

            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            AppContext.Instance.windowManager.ShowDialog(editor, null, settings);
            if (editor.Saved)
            {
                // The new dto carries its id from GetNewDto, and Create stores it under that id.
                LoadCust(editor.Patient.Id);
            }
        }

        /// <summary>
        /// Deletes the open customer after confirmation, then empties the workspace. The backend
        /// removes the customer's appointments, invoices and payments with it.
        /// </summary>
        public void DoDelPatient()
        {
            if (_selectedPatient == null)
            {
                return;
            }
            if (!HasPermission(Permission.Patient_Modify))
            {
                PopUpUtil.AccessDeny(Permission.Patient_Modify);
                return;
            }
            if (!PopUpUtil.ConfirmDelete())
            {
                return;
            }
            WaitCursor.Show();
            IEventResult result = new EventDispatcher().Dispatch(
                new CustEvent(CustEvent.Delete) { CustId = _selectedPatient.Id });
            if (!result.Success)
            {
                PopUpUtil.Error(result.Msg);
                return;
            }
            clearCust();
        }

        #endregion for Cust

        #region for History

        /// <summary>
        /// Opens the selected visit's service report (medical record) in its editor.
        /// </summary>
        public void OpenHistoryItem()
        {
            if (_selectedHistoryItem == null)
            {
                return;
            }
            MedicalRecordEditViewModel editor = new MedicalRecordEditViewModel();
            editor.PrepareData();
            // The history item's Id is its appointment's, as the editor itself reads it on save.
            editor.LoadByApptId(_selectedHistoryItem.Id);

            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            AppContext.Instance.windowManager.ShowDialog(editor, null, settings);
            if (editor.IsSaved)
            {
                refreshHistoryItems();
            }
        }

        public void RefreshHistoryItems()
        {
            if (_selectedPatient == null)
            {
                return;
            }
            WaitCursor.Show();
            refreshHistoryItems();
        }

        #endregion for History

        #region for Appts

        public void ApptListPrev()
        {
            if (_selectedPatient == null || _apptPageNum <= 1)
            {
                return;
            }
            _apptPageNum--;
            refreshAppts();
        }

        public void ApptListNext()
        {
            if (_selectedPatient == null || _apptPageNum >= ApptPageCount)
            {
                return;
            }
            _apptPageNum++;
            refreshAppts();
        }

        /// <summary>
        /// Reloads the count and the current page.
        /// </summary>
        public void ApptListRefresh()
        {
            if (_selectedPatient == null)
            {
                return;
            }
            refreshTotalAppts();
            if (_apptPageNum > ApptPageCount)
            {
                _apptPageNum = ApptPageCount;
            }
            refreshAppts();
        }

        #endregion for Appts

        #region for InStore

        /// <summary>
        /// Records in-store items for the open customer through the in-store item dialog.
        /// </summary>
        public void AddInStoreItem()
        {
            if (_selectedPatient == null)
            {
                return;
            }
            WaitCursor.Show();
            InStoreItemSubmitViewModel dialog = new InStoreItemSubmitViewModel();
            dialog.PrepareData();
            dialog.Client = _selectedPatient;

            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            AppContext.Instance.windowManager.ShowDialog(dialog, null, settings);
            if (!dialog.IsCancelled)
            {
                refreshInStoreItems();
            }
        }

        /// <summary>
        /// Removes the selected item after confirmation; a consumed item cannot be removed.
        /// </summary>
        public void RemoveInStoreItem()
        {
            if (_selectedInStoreItem == null)
            {
                return;
            }
            if (!string.IsNullOrEmpty(_selectedInStoreItem.SaleRecordId))
            {
                PopUpUtil.Error(SchedulerResource.Err_Msg_InStoreItem_Consumed_NotRemove);
                return;
            }
            if (!PopUpUtil.ConfirmDelete())
            {
                return;
            }
            WaitCursor.Show();
            IEventResult result = new EventDispatcher().Dispatch(
                new PrePurchasedItemEvent(PrePurchasedItemEvent.DeleteItemById) { ItemId = _selectedInStoreItem.Id });
            if (!result.Success)
            {
                PopUpUtil.Error(result.Msg);
                return;
            }
            refreshInStoreItems();
        }

        #endregion for InStore

        #region for Tran

        /// <summary>
        /// Opens the selected transaction's invoice as a PDF.
        /// </summary>
        public void OpenTranItemAsPdf()
        {
            if (_selectedTranItem == null)
            {
                return;
            }
            WaitCursor.Show();
            InvoiceUtil.OpenInvoice(_selectedTranItem.Id);
        }

        public void RefreshTranItems()
        {
            if (_selectedPatient == null)
            {
                return;
            }
            WaitCursor.Show();
            refreshTranItems();
        }

        #endregion for Tran

        #region for Files

        /// <summary>
        /// Stores the chosen files as the customer's files.
        /// </summary>
        public void DoImportFile()
        {
            if (_selectedPatient == null)
            {
                return;
            }
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Title = SchedulerResource.Msg_App_ImportFileTitle;
            dlg.Multiselect = true;
            if (dlg.ShowDialog() != true)
            {
                return;
            }
            WaitCursor.Show();
            foreach (string path in dlg.FileNames)
            {
                byte[] body;
                try
                {
                    body = File.ReadAllBytes(path);
                }
                catch (Exception e)
                {
                    PopUpUtil.Error(SchedulerResource.ErrMsg_App_OpenFile + ": " + path + "\r\n" + e.Message);
                    break;
                }
                // The extension is kept apart and without its dot, so "scan.png" is "scan" and "png".
                string ext = Path.GetExtension(path);
                if (!string.IsNullOrEmpty(ext))
                {
                    ext = ext.Remove(0, 1);
                }
                if (!saveNewFile(Path.GetFileNameWithoutExtension(path), ext, body))
                {
                    break;
                }
            }
            refreshFiles();
        }

        /// <summary>
        /// Scans a page from the flatbed of the scanner set in the settings.
        /// </summary>
        public void ImportFromScanner()
        {
            scanFromDevice(false);
        }

        /// <summary>
        /// Scans every page in the document feeder of the scanner set in the settings.
        /// </summary>
        public void ImportFromAdf()
        {
            scanFromDevice(true);
        }

        /// <summary>
        /// Scans with a device chosen in the system's scanner dialog.
        /// </summary>
        public void AdvancedScan()
        {
            if (_selectedPatient == null)
            {
                return;
            }
            List<BitmapImage> images;
            try
            {
                images = WIAScanApi.Scan();
            }
            catch (Exception e)
            {
                PopUpUtil.Error(e.Message);
                return;
            }
            WaitCursor.Show();
            saveScannedImages(images);
        }

        public void DoDeleteFile()
        {
            if (_selectedMyFile == null)
            {
                return;
            }
            if (!PopUpUtil.ConfirmDelete())
            {
                return;
            }
            WaitCursor.Show();
            IEventResult result = new EventDispatcher().Dispatch(
                new FileEvent(FileEvent.DeleteById) { FileId = _selectedMyFile.Id });
            if (!result.Success)
            {
                PopUpUtil.Error(result.Msg);
                return;
            }
            SelectedMyFile = null;
            refreshFiles();
        }

        public void DoRefreshFiles()
        {
            if (_selectedPatient == null)
            {
                return;
            }
            WaitCursor.Show();
            SelectedMyFile = null;
            refreshFiles();
        }

        /// <summary>
        /// Opens a temporary copy of the selected file with the program the system has for its
        /// type.
        /// </summary>
        public void DoOpenFile()
        {
            if (_selectedMyFile == null || _selectedFileBody == null)
            {
                return;
            }
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + "." + _selectedMyFile.FileExt);
            try
            {
                File.WriteAllBytes(path, _selectedFileBody);
            }
            catch (Exception e)
            {
                PopUpUtil.Error(SchedulerResource.ErrMsg_App_CreateFile + ": " + path + "\r\n" + e.Message);
                return;
            }
            MySchedular.Util.FileUtil.OpenFileUsingSystem(path);
        }

        public void DoSaveFileAs()
        {
            if (_selectedMyFile == null || _selectedFileBody == null)
            {
                return;
            }
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.Title = SchedulerResource.Msg_App_SaveFileTo;
            dlg.FileName = _selectedMyFile.FileName + "." + _selectedMyFile.FileExt;
            if (dlg.ShowDialog() != true)
            {
                return;
            }
            try
            {
                File.WriteAllBytes(dlg.FileName, _selectedFileBody);
            }
            catch (Exception e)
            {
                PopUpUtil.Error(SchedulerResource.ErrMsg_App_CreateFile + ": " + dlg.FileName + "\r\n" + e.Message);
            }
        }

        /// <summary>
        /// Renames the selected file in the file dialog; the extension stays.
        /// </summary>
        public void DoRenameFile()
        {
            if (_selectedMyFile == null)
            {
                return;
            }
            FileEditViewModel editor = new FileEditViewModel();
            editor.FileName = _selectedMyFile.FileName;

            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            AppContext.Instance.windowManager.ShowDialog(editor, null, settings);
            if (!editor.DoChange || string.IsNullOrEmpty(editor.FileName) || editor.FileName.Equals(_selectedMyFile.FileName))
            {
                return;
            }
            WaitCursor.Show();
            _selectedMyFile.FileName = editor.FileName;
            IEventResult result = new EventDispatcher().Dispatch(
                new FileEvent(FileEvent.UpdateMyFile) { MyFile = _selectedMyFile });
            if (!result.Success)
            {
                PopUpUtil.Error(result.Msg);
            }
            refreshFiles();
        }

        /// <summary>
        /// Turns the stored image a quarter right and shows it again.
        /// </summary>
        public void DoRotate()
        {
            if (_selectedMyFile == null || _selectedImg == null)
            {
                return;
            }
            WaitCursor.Show();
            IEventResult result = new EventDispatcher().Dispatch(
                new FileEvent(FileEvent.RotateFile) { FileId = _selectedMyFile.Id });
            if (!result.Success)
            {
                PopUpUtil.Error(result.Msg);
                return;
            }
            loadSelectedFile();
        }

        public void ZoomIn()
        {
            _zoom *= 1.25;
            applyZoom();
        }

        public void ZoomOut()
        {
            _zoom /= 1.25;
            applyZoom();
        }

        #endregion for Files

        #endregion Action
    }
}
