/*
 * Backs the appointment detail view. It holds one ApptDto and exposes its times, resources,
 * service, patient, remark and treatment as bindable properties. It also turns the view's buttons
 * into dispatched events such as check-in, cancel, reopen, finish and save. Setting Appt is the
 * entry point: it starts background threads that fetch the patient, service, status, location and
 * treatment and post each result back to the UI dispatcher, then raises notices for the
 * permission-driven flags. Each state-changing action dispatches an ApptEvent, sends the
 * appointment id on the appointment channel of sigRClient, and calls RefreshAppt, which re-fetches
 * the record and assigns it to Appt again.
 */
namespace MySchedular.ViewModels
{
    using System;
    using AppContext = MySchedular.Com.AppContext;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Web;

    using Caliburn.Micro;
    using System.ComponentModel.Composition;

    using Dto;
    using Dto.Treat;
    using Common;
    using Common.Util;
    using AppEvent.Event;
    using AppEvent.Result;
    using MySchedular.Com;
    using MySchedular.Util;
    using MySchedular.Other;
    using MySchedular.Views;

    /// <summary>
    /// Exported to MEF under its own type. Many members read appt without a null check, so they
    /// assume Appt has been assigned before the view binds. Members that do check return a neutral
    /// value (false, empty text, zero or Collapsed) while appt is null.
    /// </summary>
    [Export(typeof(ApptViewModel))]
    public class ApptViewModel : ManagedViewModel<ApptView>, IWizardTab
    {

        /// <summary>
        /// The appointment being shown. Every edit in this class writes straight into this object,
        /// and DoSave sends this same instance in its merge events.
        /// </summary>
        private ApptDto appt;
        /// <summary>
        /// Patient label used by DisplayName. The Patient setter keeps it in step, storing the
        /// client's NameAndNo or an empty string when the client is cleared.
        /// </summary>
        private string _clientName = "";

        /// <summary>
        /// Set by the caller when the window creates a new appointment. While true, check-in,
        /// cancel, reopen and notify are disabled. No change notice is raised when the field is
        /// written; RefreshAppt resets it to false only after a successful reload.
        /// </summary>
        public bool IsCreating = false; //indicate it's a window to create appt

        /// <summary>
        /// Set by ChangingRemark and ChangingSummary. They let IsSaveBtnEnabled turn true for a
        /// remark or summary edit even when the appointment itself is locked, and summaryChanged
        /// also gates the summary update in DoSave. RefreshAppt clears both.
        /// </summary>
        private bool remarkChanged = false;
        private bool summaryChanged = false;

        /// <summary>
        /// Primary and secondary resource ids that ResourceDescs reads. The secondary value is a
        /// comma-joined list of ids, as SelectSecResource builds it.
        /// </summary>
        private string _priResource;
        private string _secResource;
        /// <summary>
        /// _resourceDescs keeps the last list built by ResourceDescs; _selectedResourceDesc is the
        /// combo selection that RemoveSecResource acts on.
        /// </summary>
        private List<ComboBoxListItem> _resourceDescs;
        private ComboBoxListItem _selectedResourceDesc;

        /// <summary>
        /// Service and card item are mutually exclusive: each setter clears the other when given a
        /// non-null value, so ServiceDesc reflects whichever was chosen last.
        /// </summary>
        private ServiceDto _service;
        private CardServiceItemDto _cardItem;

        /// <summary>
        /// Both display texts are filled by background threads started in the Appt setter, so they
        /// stay empty until those lookups return.
        /// </summary>
        private string _locationDisp;
        private string _apptStatusDisp;

        /// <summary>
        /// Newest-first log text built by loadApptLogs, one entry per line.
        /// </summary>
        private string _lastLogs;

        /// <summary>
        /// Remark loaded synchronously in the Appt setter and merged back to the server by DoSave.
        /// </summary>
        private MyCommentDto _apptRemark;

        private ClientDto _client;

        /// <summary>
        /// Treatment linked to the appointment. Once the Appt setter's treatment thread has run, it
        /// is a blank one carrying the appointment id rather than null when the server has none.
        /// </summary>
        private TreatmentDto _apptTreatment;
        /// <summary>
        /// _treatProcInfo is the text built by refreshTreatProcInfo; _treatSum is the editable
        /// treatment summary that DoSave sends when summaryChanged is set.
        /// </summary>
        private string _treatProcInfo;
        private string _treatSum;


        /// <summary>
        /// ModelChangeEventHandler is raised from the Appt setter and InfoChangeEventHandler from
        /// the Patient setter, both with null event args.
        /// </summary>
        public event EventHandler<EventArgs> ModelChangeEventHandler;
        public event EventHandler<EventArgs> InfoChangeEventHandler;
        /// <summary>
        /// When a handler is attached to GoNextEventHandler, DoInvoice raises it and returns
        /// instead of opening its own sale tab.
        /// </summary>
        public event EventHandler<EventArgs> GoNextEventHandler;
        public event EventHandler<EventArgs> GoPreviousEventHandler;

        /// <summary>
        /// Leaves appt null; Appt must be assigned before the view reads the members that
        /// dereference it without a check.
        /// </summary>
        public ApptViewModel() { }

        protected override void RefreshView()
        {
        }

        /// <summary>
        /// Tab title in the form [number] [day/month] [patient]. For example, ApptNo 1024 starting
        /// on 5 March for patient label 'P-0012' gives '[1024] [05/Mar] [P-0012]'. The month
        /// abbreviation follows the current culture, and the patient part stays empty until the
        /// Patient setter has run.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return "["+appt.ApptNo.ToString()+"] ["
                    +string.Format("{0:dd/MMM}", StartTime.Date) + "] ["
                    + _clientName+"]";
            }
        }

        /// <summary>
        /// Adds one secondary resource. It asks for resources free over the appointment's
        /// start-to-end span at its vender, drops the primary resource and any id already in the
        /// secondary list, and shows the picker. It then appends the pick to the comma-joined
        /// SecResourceId, and assigning SecResource makes the combo list rebuild.
        /// </summary>
        public void SelectSecResource()
        {
            ResourceSelectViewModel returnItem = new ResourceSelectViewModel();
            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;

            BindableCollection<ResourceInfoDto> matchedList = new BindableCollection<ResourceInfoDto>();
            EventDispatcher dis = new EventDispatcher();
            ColumnEvent cevt = new ColumnEvent(ColumnEvent.FindAvailForAppt);
            cevt.ApptStart = appt.StartTime;
            cevt.ApptEnd = appt.EndTime;
            cevt.VenderId = appt.VenderId;

            ColumnEventResult columnEvent = (ColumnEventResult)dis.Dispatch(cevt);
            // A failed availability lookup shows the server message and leaves the appointment
            // untouched.
            if (!columnEvent.Success)
            {
                PopUpUtil.Error(columnEvent.Msg);
                return;
            }

            foreach (ResourceInfoDto item in columnEvent.Dtos)
            {
                if (!item.Id.Equals(appt.ResourceId))
                {
                    // The membership test is a substring match on the comma-joined string, not a
                    // comparison per id.
                    if (appt.SecResourceId==null || !appt.SecResourceId.Contains(item.Id))
                    {
                        matchedList.Add(item );
                    }
                }
            }

            returnItem.EmployeeResources = matchedList;

            // The dialog's result is read right after this call, so the picker must have closed
            // before the code below runs.
            AppContext.Instance.windowManager.ShowDialog(returnItem, null, settings);
            if (!returnItem.IsCancelled)
            {
                // An empty list takes the id alone; otherwise the id is appended after a comma.
                // For example, 'a1' plus 'b2' becomes 'a1,b2'.
                if (string.IsNullOrEmpty(appt.SecResourceId))
                {
                    appt.SecResourceId = returnItem.SelectedEmployeeResource.Id;
                }
                else
                {
                    appt.SecResourceId = appt.SecResourceId + "," + returnItem.SelectedEmployeeResource.Id;
                }
                this.SecResource = appt.SecResourceId;
            }
        }


        /// <summary>
        /// Removes the resource selected in the combo from the secondary list. Nothing happens when
        /// no item is selected or when the selection is the primary resource, which lives in
        /// ResourceId and is not removable here. The list is split on commas, every exact match is
        /// dropped, and the rest is rejoined through EnumUtil.ListToStr before SecResource triggers
        /// a rebuild.
        /// </summary>
        public void RemoveSecResource()
        {
            if (SelectedResourceDesc == null || SelectedResourceDesc.Id.Equals(appt.ResourceId))
                return;
            string[] list = appt.SecResourceId.Split(new char[] { ','});
            List<string> newlist = new List<string>();
            foreach (string item in list)
            {
                if (!item.Equals(SelectedResourceDesc.Id))
                {
                    newlist.Add(item);
                }
            }

            appt.SecResourceId = EnumUtil.ListToStr(newlist);
            this.SecResource = appt.SecResourceId;

        }


        /// <summary>
        /// Replaces the primary resource with one picked from the resources free over the
        /// appointment's span. Unlike SelectSecResource, it shows every returned resource
        /// unfiltered. If the picked id sits in the secondary list, it is taken out of it so the
        /// picked id does not remain as a secondary resource.
        /// </summary>
        public void SelectResource()
        {
            WaitCursor.Show();
            ResourceSelectViewModel returnItem = new ResourceSelectViewModel();
            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;

            BindableCollection<ResourceInfoDto> matchedList = new BindableCollection<ResourceInfoDto>();
            EventDispatcher dis = new EventDispatcher();
            ColumnEvent cevt = new ColumnEvent(ColumnEvent.FindAvailForAppt);
            cevt.ApptStart = appt.StartTime;
            cevt.ApptEnd = appt.EndTime;
            cevt.VenderId = appt.VenderId;

            ColumnEventResult columnEvent = (ColumnEventResult)dis.Dispatch(cevt);

            foreach (var item in columnEvent.Dtos)
            {
                matchedList.Add(item);
            }

            returnItem.EmployeeResources = matchedList;

            AppContext.Instance.windowManager.ShowDialog(returnItem, null, settings);
            if (!returnItem.IsCancelled)
            {
                appt.ResourceId = returnItem.SelectedEmployeeResource.Id;
                this.PriResource = appt.ResourceId;
                // For example, secondary 'a1,b2' and new primary 'b2' leaves secondary 'a1', and
                // SecResource is reassigned so the combo shows the change.
                if (appt.SecResourceId != null && appt.SecResourceId.Contains(returnItem.SelectedEmployeeResource.Id))
                {
                    //sec resource cannot be same as pri resource
                    string[] sec_ids = appt.SecResourceId.Split(new char[] {','});
                    List<string> newlist = new List<string>();
                    foreach (string item in sec_ids)
                    {
                        if (!item.Equals(returnItem.SelectedEmployeeResource.Id))
                        {
                            newlist.Add(item);
                        }
                    }

                    appt.SecResourceId = EnumUtil.ListToStr(newlist);
                    this.SecResource = appt.SecResourceId;
                }
            }

        }

        /// <summary>
        /// Write-only. It stores the id, then a pool task marshals the ResourceDescs notice onto
        /// the UI dispatcher, so the setter returns before the list is rebuilt. The rebuild itself
        /// happens when the binding re-reads ResourceDescs.
        /// </summary>
        public string PriResource
        {
            set
            {
                _priResource = value;
                Task.Factory.StartNew(() =>
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        NotifyOfPropertyChange(() => ResourceDescs);
                    });
                });
            }
        }

        /// <summary>
        /// Same pattern as PriResource: store the comma-joined ids, then raise the ResourceDescs
        /// notice from a pool task through the UI dispatcher.
        /// </summary>
        public string SecResource
        {
            set
            {
                _secResource = value;
                Task.Factory.StartNew(() =>
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        NotifyOfPropertyChange(() => ResourceDescs);
                    });
                });
            }
        }


        /// <summary>
        /// Builds the combo items for the primary and secondary resources with a single lookup on
        /// all their ids, comma-joined. For example, primary 'a1' and secondary 'b2,c3' sends
        /// 'a1,b2,c3'. With no primary, or on a failed lookup, the list is empty. Every read goes
        /// back to the server and resets the selection.
        /// </summary>
        public List<ComboBoxListItem> ResourceDescs
        {
            get
            {
                List<ComboBoxListItem> l = new List<ComboBoxListItem>();
                if (_priResource != null)
                {
                    String ids = _priResource;
                    if (!string.IsNullOrEmpty(_secResource))
                    {
                        ids = ids + "," + _secResource;
                    }
                    ColumnEvent evt = new ColumnEvent(ColumnEvent.FindItemsByIds);
                    evt.ItemIds = ids;
                    EventDispatcher dis = new EventDispatcher();
                    ColumnEventResult r = (ColumnEventResult)dis.Dispatch(evt);
                    if (r.Success)
                    {
                        foreach (ResourceInfoDto item  in r.Dtos)
                        {
                            l.Add(new ComboBoxListItem
                            {
                                Id = item.Id,
                                Display = item.Desc
                            });
                        }
                    }
                }
                
                // Each rebuild selects the first item, or null when the list is empty, so an
                // earlier combo selection does not survive a refresh.
                SelectedResourceDesc = l.Count > 0 ? l[0] : null;
                _resourceDescs = l;
                return _resourceDescs;
            }
        }

        /// <summary>
        /// Raises its own notice so the combo and RemoveSecResource agree on the current pick.
        /// </summary>
        public ComboBoxListItem SelectedResourceDesc
        {
            get { return _selectedResourceDesc; }
            set
            {
                _selectedResourceDesc = value;
                NotifyOfPropertyChange(() => SelectedResourceDesc);
            }
        }

        /// <summary>
        /// Shows the service picker with the vender's master services followed by its own services,
        /// plus the patient's card when one exists. Choosing a plain service or a card item sets
        /// ServiceId, ServiceName and Fee, and puts EndTime at StartTime plus the duration in
        /// minutes. For example, start 10:00 and a 45-minute service give an end of 10:45.
        /// </summary>
        public void SelectService()
        {
            WaitCursor.Show();
            ServiceSelectViewModel returnItem = new ServiceSelectViewModel();
            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;

            BindableCollection<ServiceDto> matchedList = new BindableCollection<ServiceDto>();
            EventDispatcher dis = new EventDispatcher();
            MyServEvent cevt = new MyServEvent(MyServEvent.FindAvailByVender);
            cevt.VenderId = appt.VenderId;

            MyServEventResult ServEvent = (MyServEventResult)dis.Dispatch(cevt);

            // Either list may be null; each is skipped on its own.
            if (ServEvent.MasterServices != null)
                foreach (ServiceDto item in ServEvent.MasterServices)
                {
                    matchedList.Add(item);
                }

            if (ServEvent.Services != null)
                foreach (ServiceDto item in ServEvent.Services)
                {
                    matchedList.Add(item);
                }

            returnItem.Services = matchedList;

            // Only the first card returned for the patient is loaded in full and handed to the
            // picker; without a patient no card is offered.
            if (_client != null)
            {
                MyCardEvent ce = new MyCardEvent(MyCardEvent.GetByCustId);
                ce.CustId = _client.Id;
                MyCardEventResult cr = (MyCardEventResult)dis.Dispatch(ce);
                if (cr.Success && cr.cards != null && cr.cards.Count > 0)
                {
                    //currently only support one card
                    MyCardEvent cevent = new MyCardEvent(MyCardEvent.GetById);
                    cevent.Id = cr.cards[0].Id;
                    MyCardEventResult r = (MyCardEventResult)dis.Dispatch(cevent);
                    returnItem.MyCard = r.dto;
                }
            }

            AppContext.Instance.windowManager.ShowDialog(returnItem, null, settings);
            if (!returnItem.IsCancelled)
            {
                // Both branches can run. If the picker returns a service and a card item, the card
                // item is applied last and overwrites the appointment fields, and the CardItem
                // setter also clears Service.
                if (returnItem.SelectedService != null)
                {
                    Service = returnItem.SelectedService;
                    appt.ServiceId = _service.Id;
                    appt.ServiceName = _service.Name;
                    appt.EndTime = appt.StartTime.Add(new TimeSpan(0, _service.Duration, 0));
                    appt.Fee = _service.Fee;
                    refreshServiceInfo();
                }

                if (returnItem.SelectedCardItem != null)
                {
                    //selected from card
                    CardItem = returnItem.SelectedCardItem;
                    appt.ServiceId = CardItem.Id;
                    appt.ServiceName = CardItem.Name;
                    appt.EndTime = appt.StartTime.Add(new TimeSpan(0, CardItem.Duration, 0));
                    appt.Fee = CardItem.ItemPrice;
                    refreshServiceInfo();
                }
            }
        }
        
        /// <summary>
        /// Raises notices for the values a service choice rewrites. Start fields are left alone
        /// because only the end moves.
        /// </summary>
        private void refreshServiceInfo()
        {
            NotifyOfPropertyChange(() => EndTime);
            NotifyOfPropertyChange(() => EndDate);
            NotifyOfPropertyChange(() => Duration);
            NotifyOfPropertyChange(() => Fee);
            NotifyOfPropertyChange(() => ServiceName);

        }
        /// <summary>
        /// A non-null service clears CardItem, and that nested setter does not clear Service back
        /// because it is given null.
        /// </summary>
        public ServiceDto Service
        {
            get { return _service; }
            set
            {
                _service = value;
                if (_service != null)
                {
                    CardItem = null;
                }
                NotifyOfPropertyChange(() => ServiceDesc);
            }
        }

        public CardServiceItemDto CardItem
        {
            get { return _cardItem; }
            set
            {
                _cardItem = value;
                if (_cardItem != null)
                {
                    Service = null;
                }
                NotifyOfPropertyChange(() => ServiceDesc);
            }
        }

        /// <summary>
        /// A plain service takes precedence over a card item; with neither set, the description is
        /// empty.
        /// </summary>
        public string ServiceDesc
        {
            get
            {

                if (_service != null)
                {
                    return _service.Description;
                }
                else if (_cardItem != null)
                {
                    return _cardItem.Desc;
                }
                else
                {
                    return "";
                }
            }
        }

        public string ServiceName
        {
            get
            {
                if (appt != null)
                    return appt.ServiceName;
                else
                    return "";
            }
        }

        /// <summary>
        /// Reads zero while there is no appointment. Writes pass through AppUtil.decimalToCurrency
        /// before landing in appt.Fee, and no change notice is raised on write.
        /// </summary>
        public decimal Fee
        {
            get
            {
                if (appt != null)
                    return appt.Fee;
                else
                    return decimal.Zero;
            }
            set
            {
                appt.Fee = AppUtil.decimalToCurrency(value);
            }
        }

        /// <summary>
        /// Display-only text set from the Appt setter's location thread.
        /// </summary>
        public string ApptLocationDisplay
        {
            get { return _locationDisp; }
            set
            {
                _locationDisp = value;
                NotifyOfPropertyChange(() => ApptLocationDisplay);
            }
        }

        public string ApptStatusDisplay
        {
            get { return _apptStatusDisp; }
            set
            {
                _apptStatusDisp = value;
                NotifyOfPropertyChange(() => ApptStatusDisplay);
            }
        }


        /// <summary>
        /// Builds LastLog on a new thread. System logs and notification logs for the appointment
        /// are merged into one list, sorted newest first by date, and joined with CRLF, one entry
        /// per line. The text is posted back with BeginInvoke. When nothing was found, or appt is
        /// null, a fixed placeholder text is shown instead.
        /// </summary>
        private void loadApptLogs()
        {
            Thread t =new Thread(delegate ()
            {

                string lastlog = "";

                if (appt != null)
                {
                    EventDispatcher dis = new EventDispatcher();
                    SysLogEvent evt = new SysLogEvent(SysLogEvent.GetByRefId);
                    evt.RefId = appt.Id;
                    SysLogEventResult logresult = (SysLogEventResult)dis.Dispatch(evt);

                    List<MsgItem> allmsgs = new List<MsgItem>();
                    // On a failed lookup the merged list stays empty, so the placeholder text
                    // appears rather than an error.
                    if (logresult.Success)
                    {
                        foreach (SysLog l in logresult.Logs)
                        {
                            allmsgs.Add(new MsgItem {CreatedBy= l.CreatedBy, Dt=l.CreatedAt, Msg=l.Msg});
                        }

                        foreach (MsgItem l in logresult.NotifyLogs)
                        {
                            allmsgs.Add(new MsgItem { CreatedBy = l.CreatedBy, Dt = l.Dt, Msg = l.Msg });
                        }
                    }

                    allmsgs = allmsgs.OrderByDescending(x => x.Dt).ToList();

                    foreach (MsgItem l in allmsgs)
                    {
                        lastlog += l.ToDesc + "\r\n";
                    }
                }
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    // Assigned on the UI thread because LastLog raises a property-change notice
                    // that the view consumes.
                    LastLog = string.IsNullOrWhiteSpace(lastlog) ? "无操作记录" : lastlog;
                }) ); 

            });
            t.Start();
        }

        public string LastLog
        {
            get { return _lastLogs; }
            set
            {
                _lastLogs = value;
                NotifyOfPropertyChange(() => LastLog);
            }
        }

        /// <summary>
        /// Requires Appt_Edit and a BOOKED status. IsApptReadOnly is its negation, so a missing
        /// appointment counts as read-only.
        /// </summary>
        public bool IsApptEditable
        {
            get
            {
                if (appt == null)
                    return false;

                if (HasPermission(Permission.Appt_Edit))
                    return appt.Status.Equals(ApptStatus.BOOKED);
                else
                    return false;
            }
        }

        /// <summary>
        /// Still requires Appt_Edit. It is true for BOOKED and CHECKED and false for any other
        /// status or a missing appointment.
        /// </summary>
        public bool IsEndTimeChangable
        {
            get
            {
                if (appt == null)
                    return false;

                if (!HasPermission(Permission.Appt_Edit))
                    return false; //no permission

                // The end can still be adjusted after check-in, while every other field is locked
                // once the status leaves BOOKED.
                if (appt.Status.Equals(ApptStatus.BOOKED))
                    return true;
                else if (appt.Status.Equals(ApptStatus.CHECKED))
                    return true;
                else return false;
            }
        }

        /// <summary>
        /// True when any edit path is open: full editing, a changed remark, an adjustable end time
        /// or a changed summary. For example, a CHECKED appointment viewed with Appt_Edit still
        /// enables save through IsEndTimeChangable.
        /// </summary>
        public bool IsSaveBtnEnabled
        {
            get
            {
                return IsApptEditable || remarkChanged || IsEndTimeChangable || summaryChanged;
            }

        }
        public bool IsApptReadOnly
        {
            get { return !IsApptEditable; }
        }

        /// <summary>
        /// Collapsed for coop venders and visible otherwise; ProcVisible applies the same rule.
        /// </summary>
        public Visibility CoopVisible
        {
            get
            {
                if (CurrentUser.Vender.IsCoop)
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
        }

        /// <summary>
        /// Needs either Appt_Edit or Finance_Invoice, plus one of the closing statuses listed:
        /// Finished, FinishedPartial, NoShow or Cancelled.
        /// </summary>
        public bool IsInvoiceApplicable
        {
            get
            {
                if (appt == null)
                    return false;

                if (!HasPermission(Permission.Appt_Edit) 
                    && !HasPermission(Permission.Finance_Invoice))
                    return false; //no permission

                if (appt.Status.Equals(ApptStatus.Finished)
                    || appt.Status.Equals(ApptStatus.FinishedPartial)
                    || appt.Status.Equals(ApptStatus.NoShow)
                    || appt.Status.Equals(ApptStatus.Cancelled) 
                    )
                    return true;
                else return false;
            }
        }
        /// <summary>
        /// Checks Patient, which returns the same field, then reads the client's Desc; it is empty
        /// when no patient is set.
        /// </summary>
        public string PatientDesc
        {
            get
            {
                if (Patient != null)
                    return _client.Desc;

                return "";
            }
        }

        /// <summary>
        /// Needs Patient_Modify. It re-reads the patient record by appt.ClientId instead of using
        /// the cached Patient, and opens the edit dialog in modify mode. If the dialog saved, the
        /// edited client is assigned through Patient so ClientId, the label and the dependent flags
        /// refresh.
        /// </summary>
        public void DoEditPatient()
        {

            if (!HasPermission(Permission.Patient_Modify))
            {
                PopUpUtil.AccessDeny(Permission.Patient_Modify);
                return;
            }

            WaitCursor.Show();
            EventDispatcher dis = new EventDispatcher();
            CustEvent evt = new CustEvent(CustEvent.FindById);
            evt.CustId = appt.ClientId;
            CustEventResult result = (CustEventResult)dis.Dispatch(evt);
            if (result.Client == null)
            {
                // A missing record stops here with an error and no dialog is shown.
                PopUpUtil.Error(AppResource.SchedulerResource.ErrMsg_Appt_FindPatientRec);
                return;
            }
            PatientEditViewModel item = new PatientEditViewModel();
            item.PrepareData();
            item.Patient = result.Client;
            item.EditingClient = true;

            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            AppContext.Instance.windowManager.ShowDialog(item, null, settings);
            if (item.Saved)
            {
                this.Patient = item.Patient;
            }
        }

        /// <summary>
        /// Needs Patient_Create. It asks the server for a blank client DTO and opens the same
        /// dialog in create mode; when saved, the new client becomes this appointment's patient.
        /// </summary>
        public void DoCreatePatient()
        {
            if (!HasPermission(Permission.Patient_Create))
            {
                PopUpUtil.AccessDeny(Permission.Patient_Create);
                return;
            }

            WaitCursor.Show();
            EventDispatcher dis = new EventDispatcher();
            CustEvent evt = new CustEvent(CustEvent.GetNewDto);
            CustEventResult result = (CustEventResult)dis.Dispatch(evt);
            if (!result.Success)
            {
                PopUpUtil.Error(result.Msg);
                return;
            }
            PatientEditViewModel item = new PatientEditViewModel();
            item.PrepareData();
            item.Patient = result.Client;
            item.EditingClient = false;

            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            AppContext.Instance.windowManager.ShowDialog(item, null, settings);
            if (item.Saved)
            {
                this.Patient = item.Patient;
            }
        }

        /// <summary>
        /// Returned as text for binding: 'Hidden' while there is no appointment, otherwise the name
        /// of Visibility.Visible.
        /// </summary>
        public string InvoiceBtnVisible
        {
            get { return appt == null ? "Hidden" : Visibility.Visible.ToString(); }
        }

        public bool IsPatientSelected
        {
            get
            {
                // Only checks for a non-null id; it does not check that the patient record itself
                // has been loaded.
                return appt != null && appt.ClientId!=null;
            }
        }

        /// <summary>
        /// Needs Patient_Modify and a client id on the appointment.
        /// </summary>
        public bool CanModifyPatient
        {
            get
            {
                if (!HasPermission(Permission.Patient_Modify))
                    return false;

                return appt != null && appt.ClientId != null;
            }
        }

        public bool CanCreatePatient
        {
            get
            {
                return HasPermission(Permission.Patient_Create);
            }
        }

        /// <summary>
        /// Assigning an appointment drives the whole view load, and RefreshAppt uses the same
        /// setter to reload after every state change.
        /// </summary>
        public ApptDto Appt
        {
            get
            {
                return appt;
            }

            set
            {
                // The setter starts six background threads (resources, patient, service, status,
                // location and treatment) plus loadApptLogs. Each thread posts its result to the
                // UI thread, so they finish in no fixed order after the setter returns. The time
                // and permission notices, the model-change event and the remark lookup run
                // synchronously here.
                appt = value;

                WaitCursor.Show();
                new System.Threading.Thread(delegate ()
                {
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        // PriResource and SecResource each queue their own ResourceDescs notice,
                        // so the combo list can be rebuilt twice per load.
                        this.PriResource = appt.ResourceId;
                        this.SecResource = appt.SecResourceId;
                    }));

                }).Start();

                // Assigning Patient also writes the client's id back into appt.ClientId, or null
                // when the lookup finds no client.
                new System.Threading.Thread(delegate ()
                {
                    EventDispatcher dis = new EventDispatcher();
                    CustEvent evt = new CustEvent(CustEvent.FindById);
                    evt.CustId = appt.ClientId;
                    CustEventResult result = (CustEventResult)dis.Dispatch(evt);
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        Patient = result.Client;
                    }));

                }).Start();

                // Loads the plain service by ServiceId. A found service clears CardItem through
                // the Service setter before the service fields are refreshed.
                new System.Threading.Thread(delegate ()
                {
                    EventDispatcher dis = new EventDispatcher();
                    MyServEvent evt = new MyServEvent(MyServEvent.Find);
                    evt.Id = appt.ServiceId;
                    MyServEventResult result = (MyServEventResult)dis.Dispatch(evt);
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        Service = result.Service;
                        refreshServiceInfo();
                    }));
                }).Start();

                NotifyOfPropertyChange(() => StartDate);
                NotifyOfPropertyChange(() => StartTime);
                NotifyOfPropertyChange(() => EndDate);
                NotifyOfPropertyChange(() => EndTime);

                // The status label comes from a fresh server query rather than from appt.Status; a
                // failed query shows the unknown text.
                new System.Threading.Thread(delegate ()
                {
                    EventDispatcher dis = new EventDispatcher();
                    ApptEvent evt = new ApptEvent(ApptEvent.GetStatus);
                    evt.Id = appt.Id;
                    ApptEventResult result = (ApptEventResult)dis.Dispatch(evt);
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        ApptStatusDisplay = result.Success ? ConstantUtil.getApptStatusString(result.Status) :
                            AppResource.SchedulerResource.C_UNKNOWN;
                    }));
                }).Start();

                // Shows the vender name, followed by its contact in parentheses when one is set.
                // For example, name 'Room A' and contact 'ext 12' give 'Room A (ext 12)'.
                new System.Threading.Thread(delegate ()
                {
                    EventDispatcher dis = new EventDispatcher();
                    VenderCfgEvent evt = new VenderCfgEvent(VenderCfgEvent.GetItemById);
                    evt.ItemId = appt.VenderId;
                    VenderCfgEventResult result = (VenderCfgEventResult)dis.Dispatch(evt);
                    Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        if (!result.Success || result.Item == null)
                        {
                            ApptLocationDisplay = AppResource.SchedulerResource.C_UNKNOWN;
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(result.Item.Contact))
                                ApptLocationDisplay = result.Item.Name;
                            else 
                                ApptLocationDisplay = result.Item.Name + " (" + result.Item.Contact + ")";
                        }
                    }));
                }).Start();

                // All these flags derive from appt.Status, IsCreating or permissions, so they are
                // refreshed together for the new appointment.
                NotifyOfPropertyChange(() => IsApptEditable);
                NotifyOfPropertyChange(() => IsEndTimeChangable);
                NotifyOfPropertyChange(() => IsApptCanCheckIn);
                NotifyOfPropertyChange(() => IsPatientSelected);
                NotifyOfPropertyChange(() => IsApptCanBeCancel);
                NotifyOfPropertyChange(() => IsApptCanFinish);
                NotifyOfPropertyChange(() => IsSaveBtnEnabled);
                NotifyOfPropertyChange(() => IsInvoiceApplicable);
                NotifyOfPropertyChange(() => CoopVisible);
                NotifyOfPropertyChange(() => CanModifyPatient);
                NotifyOfPropertyChange(() => InvoiceBtnVisible);
                NotifyOfPropertyChange(() => IsReopenBtnVisible);
                NotifyOfPropertyChange(() => IsApptCanBeReopen);
                NotifyOfPropertyChange(() => ReopenVisible);
                NotifyOfPropertyChange(() => IsNotifyBtnEnabled);
                NotifyOfPropertyChange(() => IsCancelBtnVisible);
                NotifyOfPropertyChange(() => CanAddMedicalRecord);
                NotifyOfPropertyChange(() => CustCheckIn);

                loadApptLogs();

                // When no treatment exists yet, a blank one carrying the appointment id is put in
                // its place. DoSave and the procedure actions then have an object to read and
                // write ProcId and PrescId on.
                new System.Threading.Thread(delegate ()
                {
                    if (appt != null)
                    {
                        EventDispatcher dis = new EventDispatcher();
                        TreatmentEvent evt = new TreatmentEvent(TreatmentEvent.GetByApptId);
                        evt.ApptId = appt.Id;
                        TreatmentEventResult r = (TreatmentEventResult)dis.Dispatch(evt);
                        Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            ApptTreatment = r.treatment;
                            if (ApptTreatment == null)
                            {
                                ApptTreatment = new TreatmentDto
                                {
                                    ApptId = appt.Id,
                                };
                            }
                        }));
                    }
                }).Start();

                // Raised while the background threads above may still be running, so handlers can
                // see the new appt before its patient, service or treatment is loaded.
                if (ModelChangeEventHandler != null)
                {
                    ModelChangeEventHandler(this, null);
                }

                // Runs on the calling thread. The first comment for the appointment becomes the
                // remark; if there are none, a new empty one tied to the appointment id is used.
                // On a failed lookup the previous remark is kept.
                if (appt != null)
                {
                    EventDispatcher dis = new EventDispatcher();
                    MyCommentEvent evt = new MyCommentEvent(MyCommentEvent.GetByItemId);
                    evt.ItemId = appt.Id;
                    MyCommentEventResult result = (MyCommentEventResult)dis.Dispatch(evt);
                    if (result.Success)
                    {
                        if (result.myComments != null && result.myComments.Count > 0)
                        {
                            this.ApptRemark = result.myComments[0];
                        }
                        else
                        {
                            this.ApptRemark = new MyCommentDto
                            {
                                ItemId = appt.Id,
                            };
                        }
                    }
                }
            }
        }

        /// <summary>
        /// False with no appointment, or while it is BOOKED or CANCELLED; true for every other
        /// status, with no permission check.
        /// </summary>
        public bool CanAddMedicalRecord
        {
            get
            {
                if (appt == null)
                    return false;
                if (appt.Status.Equals(ApptStatus.BOOKED))
                    return false;
                if (appt.Status.Equals(ApptStatus.CANCELLED))
                    return false;

                return true;
            }
        }
        /// <summary>
        /// Opens the server's log page for this appointment, passing the session token as a query
        /// parameter. A non-null return from AppUtil.OpenUrl is shown in an info popup.
        /// </summary>
        public void showHistory()
        {
            WaitCursor.Show();
            String url = AppUtil.OpenUrl(AppContext.Instance.connProxy.ServerUrl + "/appt/info/log/" + appt.Id
                + "?token=" + AppContext.Instance.connProxy.Token);
            if (url != null)
            {
                PopUpUtil.Info(url);
            }
        }

        /// <summary>
        /// Needs Appt_Close or Appt_Edit, and is true only for a CHECKED appointment.
        /// </summary>
        public bool IsApptCanFinish
        {
            get
            {
                if (HasPermission(Permission.Appt_Close)
                    || HasPermission(Permission.Appt_Edit))
                    return appt.Status.Equals(ApptStatus.CHECKED);
                else return false; //no permission
            }
        }

        /// <summary>
        /// Collapsed once the appointment is CANCELLED; IsReopenBtnVisible is its mirror image.
        /// </summary>
        public Visibility IsCancelBtnVisible
        {
            get
            {
                if (appt.Status.Equals(ApptStatus.CANCELLED))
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
        /// Needs Appt_Edit or Appt_CheckIn, and is true only for an existing appointment in BOOKED
        /// status.
        /// </summary>
        public bool IsApptCanCheckIn
        {
            get
            {
                if (HasPermission(Permission.Appt_Edit)
                    || HasPermission(Permission.Appt_CheckIn))
                    return IsCreating == false && appt.Status.Equals(ApptStatus.BOOKED);
                else return false; //no permission
            }
        }

        /// <summary>
        /// Visible only for a CANCELLED appointment. ReopenVisible gives the same answer but also
        /// tolerates a null appointment.
        /// </summary>
        public Visibility IsReopenBtnVisible
        {
            get {
                if (appt.Status.Equals(ApptStatus.CANCELLED))
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Notices can only be sent for an appointment that already exists, so this is off while
        /// creating.
        /// </summary>
        public bool IsNotifyBtnEnabled
        {
            get
            {
                return !IsCreating;
            }
        }

        /// <summary>
        /// Opens the notice window of this appointment, which e-mails its customer or its staff
        /// member.
        /// </summary>
        public void NotifyAppt()
        {
            WaitCursor.Show();
            // Looks up the primary resource so the notice window gets both recipients, the patient
            // and the resource. A failed lookup shows the message and opens nothing.
            var result = (ColumnEventResult)new EventDispatcher().Dispatch(new ColumnEvent(ColumnEvent.Find) { Id = appt.ResourceId });
            if (!result.Success)
            {
                PopUpUtil.Error(result.Msg);
                return;
            }
            SendNotifyViewModel model = new SendNotifyViewModel();
            // The window receives an ApptItem produced by TranslateTo, not the ApptDto itself, so
            // edits made there do not flow back into appt.
            model.Appt = appt.TranslateTo<ApptItem>();
            model.DestClient = Patient;
            model.DestResource = result.Dto;
            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            AppContext.Instance.windowManager.ShowDialog(model, null, settings);
        }

        /// <summary>
        /// possible to cancel appt: an existing appt that is scheduled or checked
        /// </summary>
        public bool IsApptCanBeCancel
        {
            get
            {
                // Cancellation also requires Appt_Edit; a window still creating the appointment
                // never offers it.
                if (HasPermission(Permission.Appt_Edit) && IsCreating == false)
                    return appt.Status.Equals(ApptStatus.BOOKED) || appt.Status.Equals(ApptStatus.CHECKED);
                else return false;
            }
        }

        /// <summary>
        /// No permission check here; ReopenAppt checks Appt_Edit when it runs.
        /// </summary>
        public bool IsApptCanBeReopen
        {
            get
            {
                return IsCreating == false && appt.Status.Equals(ApptStatus.CANCELLED);
            }
        }

        /// <summary>
        /// Null-safe variant of the reopen visibility, Collapsed whenever there is no appointment.
        /// </summary>
        public Visibility ReopenVisible
        {
            get
            {
                if (appt != null)
                {
                    if (appt.Status.Equals(ApptStatus.CANCELLED))
                        return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }


        /// <summary>
        /// Follows the same sequence as CheckIn, CancelAppt and finishAppt: permission check,
        /// dispatch, stop with the server message on failure, notify other clients on the
        /// appointment channel, confirm, and reload through RefreshAppt so the status and flags
        /// reflect the server.
        /// </summary>
        public void ReopenAppt()
        {

            if (!HasPermission(Permission.Appt_Edit))
            {
                PopUpUtil.AccessDeny(Permission.Appt_Edit);
                return;
            }
            ApptEvent evt = new ApptEvent(ApptEvent.Reopen);
            evt.Id = appt.Id;
            IEventResult result = new EventDispatcher().Dispatch(evt);

            if (!result.Success)
            {
                PopUpUtil.Error(result.Msg);
                return;
            }

            // Sent only after the server accepted the change, so other clients refresh only for a
            // change that succeeded.
            AppContext.Instance.sigRClient.SendNotify(SigRClient.CHANNEL_APPT, Appt.Id);

            PopUpUtil.Info(AppResource.SchedulerResource.Msg_Appt_Reopen);
            RefreshAppt();
        }

        /// <summary>
        /// Accepts either Appt_Edit or Appt_CheckIn; the denial message names Appt_Edit in both
        /// cases.
        /// </summary>
        public void CheckIn()
        {

            if (!HasPermission(Permission.Appt_Edit) && !HasPermission(Permission.Appt_CheckIn))
            {
                PopUpUtil.AccessDeny(Permission.Appt_Edit);
                return;
            }
            ApptEvent evt = new ApptEvent(ApptEvent.CheckIn);
            evt.Id = appt.Id;
            IEventResult result = new EventDispatcher().Dispatch(evt);

            if (!result.Success)
            {
                PopUpUtil.Error(result.Msg);
                return;
            }

            AppContext.Instance.sigRClient.SendNotify(SigRClient.CHANNEL_APPT, appt.Id);

            PopUpUtil.Info(AppResource.SchedulerResource.Msg_Appt_CheckedIn);
            RefreshAppt();
        }

        /// <summary>
        /// Requires Appt_Edit. The name of the current thread principal's identity is sent along as
        /// the operator of the cancellation.
        /// </summary>
        public void CancelAppt()
        {
            if (!HasPermission(Permission.Appt_Edit))
            {
                PopUpUtil.AccessDeny(Permission.Appt_Edit);
                return;
            }

            EventDispatcher dis = new EventDispatcher();
            ApptEvent evt = new ApptEvent(ApptEvent.Cancel);
            evt.Id = appt.Id;
            evt.Op = System.Threading.Thread.CurrentPrincipal.Identity.Name;
            IEventResult result = dis.Dispatch(evt);

            if (!result.Success)
            {
                PopUpUtil.Error(result.Msg);
                return;
            }

            AppContext.Instance.sigRClient.SendNotify(SigRClient.CHANNEL_APPT, Appt.Id);

            PopUpUtil.Info(AppResource.SchedulerResource.Msg_Appt_Cancelled);
            RefreshAppt();
        }

        /// <summary>
        /// Dispatches the Close event; either Appt_Edit or Appt_Close is enough.
        /// </summary>
        public void finishAppt()
        {
            if (!HasPermission(Permission.Appt_Edit)
                && !HasPermission(Permission.Appt_Close))
            {
                PopUpUtil.AccessDeny(Permission.Appt_Edit);
                return;
            }

            ApptEvent evt = new ApptEvent(ApptEvent.Close);
            evt.Id = appt.Id;
            IEventResult result = new EventDispatcher().Dispatch(evt);

            if (!result.Success)
            {
                PopUpUtil.Error(result.Msg);
                return;
            }

            AppContext.Instance.sigRClient.SendNotify(SigRClient.CHANNEL_APPT, Appt.Id);

            PopUpUtil.Info(AppResource.SchedulerResource.Msg_Appt_Finished);
            RefreshAppt();
        }

        /// <summary>
        /// Minutes between start and end as text, rounded by Convert.ToInt32, which rounds halves
        /// to even (44.5 gives 44). Setting it keeps the start and moves the end: '30' with start
        /// 09:00 gives end 09:30. A non-numeric value makes Convert.ToInt32 throw.
        /// </summary>
        public string Duration
        {
            get
            {
                return Convert.ToInt32((appt.EndTime - appt.StartTime).TotalMinutes).ToString();
            }
            set
            {
                appt.EndTime = appt.StartTime.AddMinutes(Convert.ToInt32(value));
                NotifyOfPropertyChange(() => EndDate);
                NotifyOfPropertyChange(() => EndTime);
            }
        }

        /// <summary>
        /// Changes only the calendar day of the start and keeps its time of day. The end moves with
        /// it so the duration is kept, but a duration shorter than the configured minimum is raised
        /// to that minimum. For example, 10:00–10:20 with a 30-minute minimum, moved to the next
        /// day, becomes 10:00–10:30 on that day.
        /// </summary>
        public DateTime StartDate
        {
            get
            {
                return appt.StartTime;
            }
            set
            {
                //backup the Duration
                double minDiff = (appt.EndTime - appt.StartTime).TotalMinutes;
                if (minDiff < AppContext.Instance.appCfg.getIntValue(SettingKey.Appt_MinDuration))
                    minDiff = AppContext.Instance.appCfg.getIntValue(SettingKey.Appt_MinDuration);

                appt.StartTime = value.Date.Add(appt.StartTime.TimeOfDay);
                appt.EndTime = appt.StartTime.AddMinutes(minDiff);
                NotifyOfPropertyChange(() => StartDate);
                NotifyOfPropertyChange(() => EndDate);
                NotifyOfPropertyChange(() => EndTime);
                NotifyOfPropertyChange(() => Duration);
            }
        }

        /// <summary>
        /// Changes only the start's time of day and keeps its date. The end follows at the same
        /// duration, floored at the configured minimum. For example, 09:00–10:00 set to 14:15
        /// becomes 14:15–15:15.
        /// </summary>
        public DateTime StartTime
        {
            get
            {
                return appt.StartTime;
            }
            set
            {
                //backup the Duration
                double minDiff = (appt.EndTime - appt.StartTime).TotalMinutes;
                if (minDiff < AppContext.Instance.appCfg.getIntValue(SettingKey.Appt_MinDuration))
                    minDiff = AppContext.Instance.appCfg.getIntValue(SettingKey.Appt_MinDuration);

                appt.StartTime = appt.StartTime.Date.Add(value.TimeOfDay);
                appt.EndTime = appt.StartTime.AddMinutes(minDiff);
                NotifyOfPropertyChange(() => StartDate);
                NotifyOfPropertyChange(() => EndDate);
                NotifyOfPropertyChange(() => EndTime);
                NotifyOfPropertyChange(() => Duration);
            }
        }
        /// <summary>
        /// Moves only the end's calendar day and keeps its time of day and the start. No minimum is
        /// applied here, so DoSave's duration check is what rejects an end that falls too early.
        /// </summary>
        public DateTime EndDate
        {
            get
            {
                return appt.EndTime;
            }
            set
            {
                appt.EndTime = value.Date.Add(appt.EndTime.TimeOfDay);
                NotifyOfPropertyChange(() => EndDate);
                NotifyOfPropertyChange(() => Duration);
            }
        }

        /// <summary>
        /// A value earlier than start plus the configured minimum is raised to that floor. Then
        /// only its time of day is kept, on the end's existing date. For example, start 09:00, a
        /// 15-minute minimum and an input of 09:05 on the same day give an end of 09:15.
        /// </summary>
        public DateTime EndTime
        {
            get
            {
                return appt.EndTime;
            }
            set
            {
                value = value < appt.StartTime.AddMinutes(AppContext.Instance.appCfg.getIntValue(SettingKey.Appt_MinDuration)) ? appt.StartTime.AddMinutes(AppContext.Instance.appCfg.getIntValue(SettingKey.Appt_MinDuration)) : value;
                appt.EndTime = appt.EndTime.Date.Add(value.TimeOfDay);
                NotifyOfPropertyChange(() => EndTime);
                NotifyOfPropertyChange(() => Duration);
            }
        }

        /// <summary>
        /// Raises its own notice when the Appt setter replaces the remark object; edits inside it
        /// are signalled through ChangingRemark.
        /// </summary>
        public MyCommentDto ApptRemark
        {
            get { return _apptRemark; }
            set
            {
                _apptRemark = value;
                NotifyOfPropertyChange(() => ApptRemark);
            }
        }

        /// <summary>
        /// Called by the view as the remark is edited, so save becomes available even for a locked
        /// appointment.
        /// </summary>
        public void ChangingRemark()
        {
            this.remarkChanged = true;
            NotifyOfPropertyChange(() => IsSaveBtnEnabled);
        }

        /// <summary>
        /// Called by the view as the summary is edited; it also arms the summary update in DoSave.
        /// </summary>
        public void ChangingSummary()
        {
            this.summaryChanged = true;
            NotifyOfPropertyChange(() => IsSaveBtnEnabled);
        }

        /// <summary>
        /// Validates the appointment, merges it, then saves the summary and the remark. The checks
        /// run in order. Historical edits need Appt_AdjustHistorical when the end date is before
        /// today. An existing appointment needs Appt_Edit and a new one Appt_Create. Client,
        /// resource and service must be set, and the span must reach the configured minimum. Any
        /// failed check stops before anything is sent.
        /// </summary>
        public void DoSave()
        {
            //validation check
            if (appt.EndTime.Date < DateTime.Now.Date && !HasPermission(Permission.Appt_AdjustHistorical))
            {
                PopUpUtil.AccessDeny(Permission.Appt_AdjustHistorical);
                return;
            }


            // Asks the server whether the id already exists, to choose between the edit and the
            // create permission.
            if (((ApptEventResult)new EventDispatcher().Dispatch(new ApptEvent(ApptEvent.Exist) { Id = appt.Id })).Exist)
            {
                if (!HasPermission(Permission.Appt_Edit))
                {
                    PopUpUtil.AccessDeny(Permission.Appt_Edit);
                    return;
                }
            }
            else if (!HasPermission(Permission.Appt_Create))
            {
                PopUpUtil.AccessDeny(Permission.Appt_Create);
                return;
            }

            if (appt.ClientId == null
                || appt.ResourceId == null
                || appt.ServiceId == null
                )
            {
                PopUpUtil.Error(AppResource.SchedulerResource.ErrMsg_Appt_MissKeyInfo);
                return;
            }

            // For example, with a 15-minute minimum, start 09:00 and end 09:10 fail because 09:15
            // is later than 09:10; an end of exactly 09:15 passes.
            if (appt.StartTime.AddMinutes(AppContext.Instance.appCfg.getIntValue(SettingKey.Appt_MinDuration)) > appt.EndTime)
            {
                PopUpUtil.Error(AppResource.SchedulerResource.ErrMsg_Appt_ApptDuration1
                    +" "+ AppContext.Instance.appCfg.getIntValue(SettingKey.Appt_MinDuration).ToString() + " " + AppResource.SchedulerResource.C_Minutes + ")\r\n"
                    + AppResource.SchedulerResource.ErrMsg_Appt_ApptDuration2);
                return;
            }


            EventDispatcher dis = new EventDispatcher();
            ApptEvent evt = new ApptEvent(ApptEvent.Merge);
            evt.Appt = appt;
            // The treatment's procedure and prescription ids travel with the merge, so
            // ApptTreatment must already be set by the Appt setter's thread.
            evt.ProcId = ApptTreatment.ProcId;
            evt.PrescId = ApptTreatment.PrescId;
            ApptEventResult r = (ApptEventResult)dis.Dispatch(evt);
            if (!r.Success)
            {
                PopUpUtil.Error(r.Msg);
                    return;
            }

            // When the result flags a conflict, the user is asked whether to merge again with
            // IgnoreConflict. Declining returns before the summary and the remark are saved.
            if (r.FoundApptConflict)
            {
                bool yesno = PopUpUtil.YesOrNo("预约或工作时间冲突: " + r.Msg + "\r\n"
                    + "要继续保存吗?");

                if (yesno)
                {
                    //save again, ignore conflict
                    EventDispatcher dis2 = new EventDispatcher();
                    ApptEvent evt2 = new ApptEvent(ApptEvent.Merge);
                    evt2.Appt = appt;
                    evt2.IgnoreConflict = true;
                    evt2.ProcId = ApptTreatment.ProcId;
                    evt2.PrescId = ApptTreatment.PrescId;
                    ApptEventResult r2 = (ApptEventResult)dis2.Dispatch(evt2);
                    if (!r2.Success)
                    {
                        PopUpUtil.Error(r2.Msg);
                        return;
                    }
                }
                else
                    return;
            }


            // The result is discarded, so a failed summary update does not stop the remark save or
            // the reload.
            if (HasPermission(Permission.Appt_TreatProc) && summaryChanged)
            {
                _ = (TreatmentEventResult)new EventDispatcher().Dispatch(
                new TreatmentEvent(TreatmentEvent.UpdateTreatmentSummaryByApptId)
                {
                    ApptId = appt.Id,
                    summary = TreatSum
                });
            }

            //save appt remark
            MyCommentEvent cevent = new MyCommentEvent(MyCommentEvent.Merge);
            // The remark's ItemId is set to the appointment's id before merging. The remark result
            // is not checked.
            cevent.myComment = ApptRemark;
            cevent.myComment.ItemId = appt.Id;
            new EventDispatcher().Dispatch(cevent);

            // Other clients are notified once per save, after the appointment, summary and remark
            // have been sent.
            AppContext.Instance.sigRClient.SendNotify(SigRClient.CHANNEL_APPT, Appt.Id);

            PopUpUtil.Info(AppResource.SchedulerResource.Msg_Appt_Saved);
            RefreshAppt();
        }

        /// <summary>
        /// The chosen patient is re-read by id, so Patient receives the full record rather than the
        /// search row.
        /// </summary>
        public void OpenPatientSearchView()
        {
            PatientSearchViewModel returnItem = new PatientSearchViewModel();
            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            AppContext.Instance.windowManager.ShowDialog(returnItem, null, settings);
            if (!returnItem.IsCancelled)
            {
                EventDispatcher dis = new EventDispatcher();
                CustEvent evt = new CustEvent(CustEvent.FindById);
                evt.CustId = returnItem.SelectedPatient.Id;
                CustEventResult result = (CustEventResult)dis.Dispatch(evt);


                this.Patient = result.Client;
            }
        }

        /// <summary>
        /// Besides storing the client, the setter writes the client's id into appt.ClientId (null
        /// when cleared) and sets the NameAndNo label used by DisplayName. It then refreshes the
        /// patient-dependent flags and raises InfoChangeEventHandler. It dereferences appt, so an
        /// appointment must be set first.
        /// </summary>
        public ClientDto Patient
        {
            get { return _client; }
            set
            {
                _client = value;
                NotifyOfPropertyChange(() => Patient);
                appt.ClientId = _client == null ? null : _client.Id;
                _clientName = _client == null ? "" : _client.NameAndNo;

                NotifyOfPropertyChange(() => PatientDesc);
                NotifyOfPropertyChange(() => IsPatientSelected);
                NotifyOfPropertyChange(() => CanModifyPatient);
                NotifyOfPropertyChange(() => CanAddProc);

                if (InfoChangeEventHandler!=null)
                {
                    InfoChangeEventHandler(this, null);
                }
            }
        }

        //invoice
        public void DoInvoice()
        {

            // Requires Finance_DoSale before anything else, including the GoNext hand-over.
            if (!HasPermission(Permission.Finance_DoSale))
            {
                PopUpUtil.AccessDeny(Permission.Finance_DoSale);
                return;
            }

            //check if Invoice created, load, else create new invoice
            if (GoNextEventHandler != null)
            {
                GoNextEventHandler(this, null);
                return;
            }

            WaitCursor.Show();
            // Finds the invoice for this appointment; a failed lookup shows the message and opens
            // nothing.
            EventDispatcher dis = new EventDispatcher();
            InvoiceEvent evt = new InvoiceEvent(InvoiceEvent.FindByAppt);
            evt.ApptId = appt.Id;
            InvoiceEventResult result = (InvoiceEventResult)dis.Dispatch(evt);
            if (!result.Success)
            {
                PopUpUtil.Error(result.Msg);
                return;
            }

            ClosableTab newTab = new ClosableTab();
            DoSaleTabViewModel newModel = new DoSaleTabViewModel();

            DoSaleTabView newView = new DoSaleTabView();

            // The found invoice is handed to a new sale tab model and shown through the main view
            // model's AddNewTab.
            newModel.ComplexInvoice = result.Invoice;
            AppContext.Instance.appViewModel.AddNewTab(newModel, newView, true, true, true);

        }

        /// <summary>
        /// Reloads the appointment by id and reassigns it through Appt, which reruns the whole
        /// load. It does nothing when appt is null or the server returns no DTO, and shows the
        /// message on failure. Creation mode and the change flags are cleared just before the
        /// reassignment, so the setter recomputes IsSaveBtnEnabled with the cleared values.
        /// </summary>
        public void RefreshAppt()
        {

            if (appt == null)
            {
                return;
            }

            WaitCursor.Show();
            EventDispatcher dis = new EventDispatcher();
            ApptEvent evt = new ApptEvent(ApptEvent.FindDto);
            evt.Id = appt.Id;
            ApptEventResult r = (ApptEventResult)dis.Dispatch(evt);
            if (!r.Success)
            {
                PopUpUtil.Error(r.Msg);
                return;
            }

            if (r.Dto == null)
            {
                return;
            }
            IsCreating = false;
            remarkChanged = false;
            summaryChanged = false;
            Appt = r.Dto;
        }

        /// <summary>
        /// Opens the medical record editor for this appointment as a separate window through
        /// ShowWindow rather than a dialog, so this view stays usable while it is open.
        /// </summary>
        public void OpenMedicalReport()
        {
            WaitCursor.Show();
            MedicalRecordEditViewModel returnItem = new MedicalRecordEditViewModel();
            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            returnItem.PrepareData();
            returnItem.LoadByApptId(appt.Id);

            AppContext.Instance.windowManager.ShowWindow(returnItem, null, settings);

        }

        /// <summary>
        /// The setter copies the summary into TreatSum, or empty text for null, and rebuilds
        /// TreatProcInfo. That rebuild makes two server lookups on the calling thread.
        /// </summary>
        public TreatmentDto ApptTreatment
        {
            get
            {
                return _apptTreatment;
            }
            set
            {
                _apptTreatment = value;
                NotifyOfPropertyChange(() => ApptTreatment);
                TreatSum = ApptTreatment == null ? "" : ApptTreatment.Summary;
                refreshTreatProcInfo();
            }
        }


        /// <summary>
        /// Builds a two-part text: a heading with the procedure title, then a blank line and a
        /// second heading with the prescription title and description. Each part falls back to a
        /// fixed text when there is no treatment or the lookup returns nothing. On a failed lookup
        /// the part keeps just its heading.
        /// </summary>
        private void refreshTreatProcInfo()
        {
            string s = "所属疗程:\r\n";
            if (ApptTreatment != null)
            {
                TreatProcEvent evt = new TreatProcEvent(TreatProcEvent.GetById);
                evt.ProcId = ApptTreatment.ProcId;
                TreatProcEventResult r = (TreatProcEventResult)new EventDispatcher().Dispatch(evt);
                if (r.Success)
                {
                    if (r.TreatProc != null)
                        s = s + r.TreatProc.Title;
                    else
                        s = s + "未指定";
                }
            }
            else
                s = s + "未指定";

            s = s + "\r\n\r\n针对处方:\r\n";
            if (ApptTreatment != null)
            {
                TreatPrescEvent evt = new TreatPrescEvent(TreatPrescEvent.GetPrescItemById);
                evt.PrescId = _apptTreatment.PrescId;
                TreatPrescEventResult r = (TreatPrescEventResult)new EventDispatcher().Dispatch(evt);
                if (r.Success)
                {
                    if (r.TreatPrescItem != null)
                    {
                        s = s + r.TreatPrescItem.Title + "\r\n";
                        s = s + r.TreatPrescItem.Desc;
                    }
                    else
                        s = s + "未指定";
                }
            }
            else
                s = s + "未指定";

            TreatProcInfo = s;

            // Viewing the procedure depends on ApptTreatment.ProcId, so those flags are refreshed
            // whenever the text is.
            NotifyOfPropertyChange(() => CanViewProc);
            NotifyOfPropertyChange(() => ProcVisible);

        }
        /// <summary>
        /// Display text only; refreshTreatProcInfo is its only writer here.
        /// </summary>
        public string TreatProcInfo
        {
            get { return _treatProcInfo; }
            set
            {
                _treatProcInfo = value;
                NotifyOfPropertyChange(() => TreatProcInfo);
            }
        }

        public bool CanAddProc //to create a new proc for this appt
        {
            get
            {
                if (appt == null)
                    return false;

                if (string.IsNullOrEmpty(appt.ClientId))
                {
                    return false;
                }

                // CoachTreatProc_Create allows adding a course in any status. TreatProc_Create
                // allows it only while the appointment is booked or cancelled. Either way
                // a client must be set.
                if (HasPermission(Permission.CoachTreatProc_Create))
                    return true;

                if (HasPermission(Permission.TreatProc_Create))
                {
                    if (appt.Status.Equals(ApptStatus.BOOKED)
                        || appt.Status.Equals(ApptStatus.CANCELLED)
                        )
                        return true;
                }

                return false;
            }
        }

        public Visibility ProcVisible
        {
            get
            {
                if (CurrentUser.Vender.IsCoop)
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
        }

        /// <summary>
        /// Needs a linked procedure and either TreatProc_Query or TreatProc_Create.
        /// </summary>
        public bool CanViewProc
        {
            get
            {
                if (ApptTreatment == null || ApptTreatment.ProcId == null)
                    return false;

                if (HasPermission(Permission.TreatProc_Query))
                    return true;

                if (HasPermission(Permission.TreatProc_Create))
                    return true;

                return false;
            }
        }
        /// <summary>
        /// Warns when no procedure is linked; otherwise opens the server's procedure page with the
        /// token and the procedure id in the query.
        /// </summary>
        public void OpenProcFromWeb()
        {
            if (string.IsNullOrEmpty(ApptTreatment.ProcId))
            {
                PopUpUtil.Warning("请选择疗程");
                return;
            }
            WaitCursor.Show();
            String url = AppUtil.OpenUrl(AppContext.Instance.connProxy.ServerUrl + "/treatproc/view"
                + "?token=" + AppContext.Instance.connProxy.Token
                + "&id=" + ApptTreatment.ProcId);
            if (url != null)
            {
                PopUpUtil.Info(url);
            }
        }

        /// <summary>
        /// Loads the patient by ClientId and passes it, together with appt, to the picker. On save,
        /// the chosen procedure and prescription ids are written into ApptTreatment here; DoSave's
        /// merge is what sends them to the server.
        /// </summary>
        public void SelectProc()
        {
            WaitCursor.Show();
            TreatProcSelectViewModel returnItem = new TreatProcSelectViewModel();
            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            returnItem.LoadData();

            EventDispatcher dis = new EventDispatcher();
            CustEvent evt = new CustEvent(CustEvent.FindById);
            evt.CustId = appt.ClientId;
            CustEventResult result = (CustEventResult)dis.Dispatch(evt);

            returnItem.Client = result.Client;
            returnItem.Appt = appt;

            AppContext.Instance.windowManager.ShowDialog(returnItem, null, settings);
            if (returnItem.IsSaved && returnItem.SelectedTreatProc != null)
            {
                ApptTreatment.ProcId = returnItem.SelectedTreatProc.Id;
                ApptTreatment.PrescId = returnItem.SelectedTreatPresc.Id;
                refreshTreatProcInfo();
            }
        }

        /// <summary>
        /// Opens the procedure editor prefilled with the patient, the primary resource and today's
        /// date as the title in yyyy-MM-dd form. On save, the new procedure id becomes
        /// ApptTreatment.ProcId while PrescId is left as it was.
        /// </summary>
        public void CreateNewProc()
        {
            WaitCursor.Show();
            TreatProcEditViewModel returnItem = new TreatProcEditViewModel();
            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            returnItem.LoadData();
            returnItem.Client = this.Patient;
            returnItem.Item = new TreatProcDto { CustId = Appt.ClientId,
                ResourceId = Appt.ResourceId,
                Title = string.Format("{0:yyyy-MM-dd}", DateTime.Now)
            };


            AppContext.Instance.windowManager.ShowDialog(returnItem, null, settings);
            if (returnItem.IsSaved)
            {
                ApptTreatment.ProcId = returnItem.Item.Id;
                refreshTreatProcInfo();
            }
        }

        /// <summary>
        /// Requires a patient and a linked procedure. It loads the procedure fresh from the server,
        /// retitles the dialog for editing, and after a save rebuilds TreatProcInfo so a changed
        /// title shows.
        /// </summary>
        public void EditProc()
        {
            if (appt == null || string.IsNullOrEmpty(appt.ClientId))
            {
                PopUpUtil.Error("请选择治疗对象");
                return;
            }

            if (string.IsNullOrEmpty(ApptTreatment.ProcId))
            {
                PopUpUtil.Warning("请选择疗程");
                return;
            }

            WaitCursor.Show();
            TreatProcEditViewModel returnItem = new TreatProcEditViewModel();
            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;

            returnItem.LoadData();
            returnItem.Client = this.Patient;
            TreatProcEventResult result = (TreatProcEventResult)new EventDispatcher().Dispatch(
                new TreatProcEvent(TreatProcEvent.GetById)
                {
                    ProcId = ApptTreatment.ProcId
                });

            if (!result.Success || result.TreatProc == null)
            {
                PopUpUtil.Warning("疗程信息不存在");
                return;
            }
            returnItem.Item = result.TreatProc;
            returnItem.DisplayName = "编辑疗程";
            AppContext.Instance.windowManager.ShowDialog(returnItem, null, settings);
            if (returnItem.IsSaved)
            {
                refreshTreatProcInfo();
            }
        }

        /// <summary>
        /// False with no appointment, or while it is BOOKED or CANCELLED; otherwise it depends on
        /// Appt_TreatProc.
        /// </summary>
        public bool CustCheckIn
        {
            get
            {
                if (appt == null)
                    return false;

                if (appt.Status.Equals(ApptStatus.BOOKED))
                    return false;

                if (appt.Status.Equals(ApptStatus.CANCELLED))
                    return false;

                if (HasPermission(Permission.Appt_TreatProc))
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Bound to the summary editor. DoSave sends this text when summaryChanged is set and the
        /// user holds Appt_TreatProc.
        /// </summary>
        public string TreatSum
        {
            get { return _treatSum; }
            set
            {
                _treatSum = value;
                NotifyOfPropertyChange(() => TreatSum);
            }
        }

        /// <summary>
        /// Opens the patient's edit page when the user holds Patient_Modify, and the read-only view
        /// page otherwise. The whole URL, token included, is passed through HttpUtility.UrlDecode
        /// before opening, and a non-null result is shown in an info popup.
        /// </summary>
        public void OpenFirstVisitForm()
        {
            WaitCursor.Show();
            String url = null;
            if (HasPermission(Permission.Patient_Modify))
                url = AppUtil.OpenUrl(HttpUtility.UrlDecode(AppContext.Instance.connProxy.ServerUrl + "/cust/custedit"
                + "?token=" + AppContext.Instance.connProxy.Token
                + "&custid=" + appt.ClientId)
                );
            else
                url = AppUtil.OpenUrl(HttpUtility.UrlDecode(AppContext.Instance.connProxy.ServerUrl + "/cust/view"
                + "?token=" + AppContext.Instance.connProxy.Token
                + "&id=" + appt.ClientId));

            if (url != null)
            {
                PopUpUtil.Info(url);
            }
        }

    }
}
