/*
 * Backs a dialog that creates or edits one customer (ClientDto). The caller sets EditingClient and
 * Patient and calls PrepareData, which builds the gender choices and loads the label list.
 * PrepareData must run before Patient is set, or the gender lookup finds no list and selects
 * nothing. Setting Patient selects the matching gender and resolves the stored referrer into Ref.
 * DoSave dispatches an Update or Create CustEvent, and a create first checks whether the phone
 * number is already taken. On success Saved becomes true and the dialog closes; DoClose and Escape
 * close it with Saved false.
 */
using MySchedular.Com;
using MySchedular.Util;
using MySchedular.Views;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq.Expressions;
using System.Windows;
using Caliburn.Micro;
using AppEvent.Event;
using Dto;
using AppEvent.Result;
using Common.Util;
using Common;
using System.Windows.Input;

namespace MySchedular.ViewModels
{
    [Export(typeof(PatientEditViewModel))]
    public class PatientEditViewModel : ManagedViewModel<PatientEditView>
    {
        private ClientDto _client;
        private Boolean _editingClient;
        /// <summary>
        /// Read by the caller after the dialog closes. It is true only when DoSave's dispatch
        /// succeeded.
        /// </summary>
        public Boolean Saved;
        private BindableCollection<ComboBoxListItem> _genders;
        private ComboBoxListItem _selectedGender;
        private String _displayName = AppResource.SchedulerResource.DisplayName_PatientEdit;
        private ClientDto _ref;
        private IList<String> _labels;

        /// <summary>
        /// Left empty; the view is updated through the property change notifications instead.
        /// </summary>
        protected override void RefreshView()
        {
            //do nothing
        }

        public override string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        public string Name
        {
            get { 
                return _client != null ? _client.Name : "";
            }
            set {
                // The stored value is converted by AppUtil.ToUpperFirstLetter, and the getter
                // returns that stored form.
                _client.Name = AppUtil.ToUpperFirstLetter(value);
                NotifyOfPropertyChange(() => Name);
            }
        }

        public ClientDto Patient
        {
            get { return _client; }
            set
            {
                _client = value;
                // Enum names are matched against the ComboBoxListItem ids. For example, Gender.M
                // becomes "M", the id that PrepareData gives the first item.
                SelectedGender = findGender(_client.Gender.ToString());
                NotifyOfPropertyChange(() => Name);
                NotifyOfPropertyChange(() => Patient);
                // Runs after _client is replaced, so Ref follows the new customer's ReferredBy.
                RefreshRef();
            }
        }

        /// <summary>
        /// A linear search that returns the first item whose Id equals the string. It returns null
        /// when the list is not built or nothing matches.
        /// </summary>
        private ComboBoxListItem findGender(string gender)
        {
            if (_genders == null)
                return null;
            foreach (ComboBoxListItem c in _genders)
            {
                if (c.Id.Equals(gender))
                {
                    return c;
                }
            }
            return null;
        }

        public BindableCollection<ComboBoxListItem> Genders
        {
            get { return _genders; }
            set
            {
                _genders = value;
                NotifyOfPropertyChange(() => Genders);
            }
        }

        public ComboBoxListItem SelectedGender
        {
            get { return _selectedGender; }
            set { 
                _selectedGender = value;
                NotifyOfPropertyChange(() => SelectedGender);
                
            }
        }

        public void DoSave()
        {
            if (String.IsNullOrEmpty(_client.Name))
            {
                PopUpUtil.Warning(AppResource.SchedulerResource.Msg_Client_NameEmpty);
                return;
            }
            // Reverses PrepareData's mapping by turning the selected id, such as "F", back into
            // the Gender enum.
            _client.Gender = EnumUtil.StrToEnum<Gender>(SelectedGender.Id);
            if (this._editingClient)
            {
                // Editing sends an Update event with the operator taken from the current thread
                // principal. The create branch below also adds the phone check and the vender id.
                EventDispatcher dispatcher = new EventDispatcher();
                CustEvent ev = new CustEvent(CustEvent.Update) { Cust = this._client };
                ev.Op = System.Threading.Thread.CurrentPrincipal.Identity.Name;
                IEventResult result = dispatcher.Dispatch(ev, null);
                if (!result.Success)
                {
                    PopUpUtil.Error(result.Msg);
                    return;
                }
            }
            else 
            {
                // The duplicate-phone check runs only when creating a customer and only if a
                // cellphone was entered.
                if (!string.IsNullOrEmpty(_client.CellPhone))
                {
                    EventDispatcher dispatcher0 = new EventDispatcher();
                    CustEventResult r = dispatcher0.Dispatch(
                        new CustEvent(CustEvent.CheckCustInfo) { Cellphone = _client.CellPhone}, null) as CustEventResult;
                    if (!r.Success)
                    {
                        PopUpUtil.Error(r.Msg);
                        return;
                    }
                    // ClientObjects rows are read by position: 1 is the name, 3 the recommender,
                    // and 5 to 7 the doctor's name, department and hospital. Only the first row is
                    // shown, in a message saying the number already belongs to that customer, and
                    // the save stops.
                    if (r.ClientObjects.Count > 0)
                    {
                        String name = r.ClientObjects[0][1] as string;
                        String recommonder = r.ClientObjects[0][3] as string;
                        String docName = r.ClientObjects[0][5] as string;
                        String docDept = r.ClientObjects[0][6] as string;
                        String docHospital = r.ClientObjects[0][7] as string;
                        PopUpUtil.Error("此手机号已经属于:\r\n" + name + "(" + recommonder + ")\r\n" + docName
                            + "(" + docDept + "," + docHospital + ")");
                        return;
                    }
                }
                
                EventDispatcher dispatcher = new EventDispatcher();
                CustEvent ev = new CustEvent(CustEvent.Create) { Cust = this._client };
                ev.Op = System.Threading.Thread.CurrentPrincipal.Identity.Name;
                ev.VenderId = CurrentUser.VenderId;
                IEventResult result = dispatcher.Dispatch(ev, null);
                if (!result.Success)
                {
                    PopUpUtil.Error(result.Msg);
                    return;
                }
            }
            // Reached only after the Update or Create dispatch reports success.
            this.Saved = true;
            TryClose();
        }

        public void DoClose()
        {
            this.Saved = false;
            TryClose();
        }

        public void SearchForRef()
        {
            WaitCursor.Show();
            PatientSearchViewModel vm = new PatientSearchViewModel();
            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            AppContext.Instance.windowManager.ShowDialog(vm, null, settings);
            // On confirm, the full customer is reloaded by id through FindById rather than using
            // the search row. Assigning Ref also sets the client's ReferredBy.
            if (!vm.IsCancelled)
            {
                EventDispatcher dispatcher = new EventDispatcher();
                ClientDto client = (dispatcher.Dispatch(new CustEvent(CustEvent.FindById) { CustId = vm.SelectedPatient.Id }, null)
                    as CustEventResult).Client;
                Ref = client;
            }
        }

        public Boolean EditingClient
        {
            get { return _editingClient; }
            set { 
                _editingClient = value;
                NotifyOfPropertyChange(() => EditingClient);
                NotifyOfPropertyChange(() => EditLabelVisible);
                NotifyOfPropertyChange(() => CreateLabelVisible);
            }
        }

        /// <summary>
        /// Returns visibility names as strings for the view to bind. The EditingClient setter
        /// raises changes for both this property and CreateLabelVisible.
        /// </summary>
        public String EditLabelVisible
        {
            get
            {
                return _editingClient ? "Visible" : "Hidden";
            }
        }

        public String CreateLabelVisible
        {
            get
            {
                return _editingClient ? "Hidden" : "Visible";
            }
        }

        public ClientDto Ref
        {
            get { return _ref; }
            set { 
                _ref = value;
                NotifyOfPropertyChange(() => Ref);
                NotifyOfPropertyChange(() => RefLabel);
                // Mirrors the referrer into the customer: Ref.Id goes into ReferredBy, and a null
                // Ref clears it.
                if(this._client != null)
                    this._client.ReferredBy = this.Ref == null ? null : this.Ref.Id;
            }
        }

        public String RefLabel
        {
            get
            {
                // Shows "无推荐人" ("no referrer") when Ref is null, otherwise the referrer's
                // NameAndNo.
                return Ref == null ? "无推荐人" : Ref.NameAndNo;
            }
        }

        public IList<String> Labels
        {
            get { return _labels; }
            set
            {
                _labels = value;
                NotifyOfPropertyChange(() => Labels);
            }
        }

        /// <summary>
        /// SelectedLabel and CurrentLabel both read and write Patient.Label, so Patient must be set
        /// before either is bound.
        /// </summary>
        public String SelectedLabel
        {
            get
            {
                return Patient.Label;
            }
            set
            {
                Patient.Label = value;
                NotifyOfPropertyChange(() => SelectedLabel);
            }
        }

        public String CurrentLabel
        {
            get
            {
                return Patient.Label;
            }
            set
            {
                // Typed text is trimmed before it is stored, and the change is raised for
                // SelectedLabel so the list selection follows the text.
                Patient.Label = value == null ? value : value.Trim();
                NotifyOfPropertyChange(() => SelectedLabel);
            }
        }

        public void PreviewKeyUp(KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
            {
                DoClose();
            }
        }

        private void RefreshRef()
        {
            // No client or no ReferredBy means no referrer; a failed lookup or a missing record
            // also leaves Ref null rather than keeping a stale one, but keeps the stored
            // ReferredBy (a referrer from the referrer tab is no customer).
            if (_client == null || String.IsNullOrEmpty(_client.ReferredBy))
            {
                Ref = null;
                return;
            }
            EventDispatcher dispatcher = new EventDispatcher();
            CustEventResult result = dispatcher.Dispatch(
                new CustEvent(CustEvent.FindById) { CustId = _client.ReferredBy }, null) as CustEventResult;
            if (result.Success && result.Client != null)
            {
                Ref = result.Client;
            }
            else
            {
                // The backing field is assigned directly so the Ref setter does not null
                // ReferredBy, and both notifications are raised by hand.
                _ref = null;
                NotifyOfPropertyChange(() => Ref);
                NotifyOfPropertyChange(() => RefLabel);
            }
        }

        public void PrepareData()
        {
            WaitCursor.Show();
            // Each call replaces the gender list. The ids are enum names so that findGender and
            // DoSave can convert back and forth.
            Genders = new BindableCollection<ComboBoxListItem>();
            Genders.Add(new ComboBoxListItem { Id = Gender.M.ToString(), Display = AppResource.SchedulerResource.C_Gender_M});
            Genders.Add(new ComboBoxListItem { Id = Gender.F.ToString(), Display = AppResource.SchedulerResource.C_Gender_F});
            EventDispatcher dispatcher = new EventDispatcher();
            CustEventResult result = dispatcher.Dispatch(new CustEvent(CustEvent.FindLabels)
            , null) as CustEventResult;
            // The label choices come from the FindLabels event result.
            Labels = result.Labels;

        }
    }
}
