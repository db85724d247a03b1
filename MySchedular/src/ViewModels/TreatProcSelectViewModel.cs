/*
 * A dialog view model where the user picks one of a client's treatment courses, and then one
 * prescription within that course, for an appointment. Setting Client loads the courses. Setting
 * Appt loads the treatment record linked to the appointment, and its ProcId and PrescId are used
 * to preselect entries. Choosing a course rebuilds the prescription list through the
 * SelectedTreatProc setter, and choosing a prescription fetches its description into
 * TreatPrescInfo. Because each setter cascades into the next, a single assignment can fire several
 * server lookups. Both refreshProcs and the ApptTreatment setter try to match the stored ids, so
 * Client and Appt can be set in either order. DoSave only records confirmation, and the choice
 * stays in the selection properties. CreateNewProc and EditProc open TreatProcEditViewModel as a
 * child dialog, then reload the list and reselect the saved course.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;

using Caliburn.Micro;

using Dto;
using Dto.Treat;
using MySchedular.Models;
using MySchedular.Views;
using MySchedular.Com;
using MySchedular.Util;

using AppEvent.Event;
using AppEvent.Result;
using System.Dynamic;
using System.Windows;
using System.Windows.Input;
using Common.Util;

namespace MySchedular.ViewModels
{
    [Export(typeof(TreatProcSelectViewModel))]
    public class TreatProcSelectViewModel : ManagedViewModel<TreatProcSelectView>
    {

        #region member declarations
        private string _displayName = "选择疗程";

        /// <summary>
        /// Public field backing Client; assigning it directly skips the course reload that the
        /// property setter performs.
        /// </summary>
        public ClientDto _client;
        private ApptDto _appt;
        /// <summary>
        /// The treatment record tied to Appt; its ProcId and PrescId are what the course and
        /// prescription combos try to preselect.
        /// </summary>
        private TreatmentDto _apptTreatment;
        private List<ComboBoxListItem> _treatProcs;
        private string _treatPrescInfo;
        private ComboBoxListItem _selectedTreatProc;
        private List<ComboBoxListItem> _treatPrescs;
        private ComboBoxListItem _selectedTreatPresc;

        #endregion
        #region temp data specific

        #endregion
        #region properties
        public override string DisplayName //override will effect the window title part only
        {
            get { return _displayName; } //cannot have writeable only property in an View-Viewmodel scenario
            //cannot use label and textbox's text binding to use it to show title in a View
            set { _displayName = value; }
        }

        public ClientDto Client
        {
            get
            {
                return this._client;
            }
            // Client must not be null here, because refreshProcs reads Client.Id immediately.
            set
            {
                _client = value;
                NotifyOfPropertyChange(() => Client);
                refreshProcs();
            }
        }

        /// <summary>
        /// Rebuilds TreatProcs from the courses found for the client's id, always with the "no
        /// course" entry first, then picks a selection.
        /// </summary>
        private void refreshProcs()
        {
            TreatProcEventResult result = (TreatProcEventResult)new EventDispatcher()
                .Dispatch(new TreatProcEvent(TreatProcEvent.GetByCustId) { CustId = Client.Id }, null);

            List<ComboBoxListItem> cbItems = new List<ComboBoxListItem>();
            cbItems.Add(new ComboBoxListItem { Id = null, Display = "不指定疗程" }); //empty item
            // A failed lookup shows an error but still publishes a list holding only the empty
            // entry.
            if (!result.Success)
                PopUpUtil.Error(result.Msg);
            else if (result.TreatProcs != null)
            foreach (TreatProcDto item in result.TreatProcs)
            {
                // A course with no title is listed by its CreatedAt value converted to text.
                String display = (String.IsNullOrEmpty(item.Title))
                    ? item.CreatedAt + "" : item.Title;
                cbItems.Add(new ComboBoxListItem { Id = item.Id, Display = display });
            }

            this.TreatProcs = cbItems;

            // When ApptTreatment names a course that is not in the new list, no selection is made
            // here and SelectedTreatProc keeps its previous value.
            if (this.ApptTreatment != null && this.ApptTreatment.ProcId != null)
            {
                foreach (ComboBoxListItem item in this.TreatProcs)
                {
                    if (this.ApptTreatment.ProcId.Equals(item.Id))
                    {
                        this.SelectedTreatProc = item;
                        return;
                    }
                }
            }
            else
            {
                // Selecting the empty entry runs the SelectedTreatProc setter, which leaves a
                // prescription list holding only "不指定处方".
                this.SelectedTreatProc = this.TreatProcs[0];
            }
        }

        public ApptDto Appt
        {
            get
            {
                return this._appt;
            }
            set
            {
                _appt = value;
                NotifyOfPropertyChange(() => Appt);
                // A null appointment clears ApptTreatment, but the current course and prescription
                // selections are left as they are.
                if (_appt == null)
                {
                    ApptTreatment = null;
                    return;
                }

                // ApptTreatment takes result.treatment as returned, and its setter then matches
                // against whichever lists are already loaded.
                TreatmentEventResult result = (TreatmentEventResult)new EventDispatcher()
                    .Dispatch(new TreatmentEvent(TreatmentEvent.GetByApptId) { ApptId = _appt.Id }, null);

                ApptTreatment = result.treatment;
            }
        }

        public TreatmentDto ApptTreatment
        {
            get
            {
                return _apptTreatment;
            }
            // A null record changes no selection. Otherwise, matching the course rebuilds the
            // prescriptions and matches PrescId inside that setter. The second block then selects
            // the prescription again, which repeats the description lookup, and it also covers a
            // prescription list that is already loaded when the course did not match.
            set
            {
                _apptTreatment = value;
                NotifyOfPropertyChange(() => ApptTreatment);

                if(ApptTreatment != null)
                {
                    if (this.TreatProcs != null && ApptTreatment.ProcId != null)
                    {
                        foreach (ComboBoxListItem item in this.TreatProcs)
                        {
                            if (ApptTreatment.ProcId.Equals(item.Id))
                            {
                                this.SelectedTreatProc = item;
                                break;
                            }
                        }
                    }

                    if (this.TreatPrescs != null && ApptTreatment.PrescId != null)
                    {
                        foreach (ComboBoxListItem item in this.TreatPrescs)
                        {
                            if (ApptTreatment.PrescId.Equals(item.Id))
                            {
                                this.SelectedTreatPresc = item;
                                return;
                            }
                        }
                    }
                }
            }
        }
        #endregion
        #region view data load
        public void LoadData()
        {
        }
        #endregion

        #region ComboBox items
        public List<ComboBoxListItem> TreatProcs
        {
            get
            {
                return this._treatProcs;
            }
            set
            {
                _treatProcs = value;
                NotifyOfPropertyChange(() => TreatProcs);
            }
        }

        public string TreatPrescInfo
        {
            get
            {
                return this._treatPrescInfo;
            }
            set
            {
                _treatPrescInfo = value;
                NotifyOfPropertyChange(() => TreatPrescInfo);
            }
        }

        public ComboBoxListItem SelectedTreatProc
        {
            get
            {
                return this._selectedTreatProc;
            }
            // Prescription state is cleared first, so a prescription from the previous course
            // never survives a course change. With a null selection it stays cleared, and with the
            // empty-id "no course" entry the list holds only the empty prescription entry.
            set
            {
                _selectedTreatProc = value;
                NotifyOfPropertyChange(() => SelectedTreatProc);
                this.TreatPrescInfo = "";
                this.TreatPrescs = null;
                this.SelectedTreatPresc = null;
                if (null != this._selectedTreatProc)
                {
                    List<ComboBoxListItem> cbItems = new List<ComboBoxListItem>();
                    cbItems.Add(new ComboBoxListItem { Id = null, Display = "不指定处方" }); //empty item
                    if (!String.IsNullOrEmpty(this._selectedTreatProc.Id))
                    {
                        TreatPrescEventResult result = (TreatPrescEventResult)new EventDispatcher()
                        .Dispatch(new TreatPrescEvent(TreatPrescEvent.GetByProcId)
                        { ProcId = this._selectedTreatProc.Id }, null);
                        if (result.Success)
                        {
                            // Cancelled prescriptions are skipped. If ApptTreatment.PrescId points
                            // to a cancelled one, it finds no match below and the empty entry
                            // stays selected.
                            foreach (TreatPrescDto item in result.TreatPrescs)
                            {
                                if(item.IsCancelled)
                                {
                                    continue;
                                }
                                cbItems.Add(new ComboBoxListItem { Id = item.Id, Display = item.Title });
                            }
                        }
                    }

                    this.TreatPrescs = cbItems;
                    // Selecting the empty entry first blanks TreatPrescInfo before any match
                    // replaces it.
                    this.SelectedTreatPresc = cbItems[0];

                    if (this.ApptTreatment != null && this.ApptTreatment.PrescId != null)
                    {
                        foreach (ComboBoxListItem item in this.TreatPrescs)
                        {
                            if (this.ApptTreatment.PrescId.Equals(item.Id))
                            {
                                this.SelectedTreatPresc = item;
                                return;
                            }
                        }
                    }
                }
            }
        }

        public List<ComboBoxListItem> TreatPrescs
        {
            get
            {
                return this._treatPrescs;
            }
            set
            {
                _treatPrescs = value;
                NotifyOfPropertyChange(() => TreatPrescs);
            }
        }

        public ComboBoxListItem SelectedTreatPresc
        {
            get
            {
                return this._selectedTreatPresc;
            }
            set
            {
                _selectedTreatPresc = value;
                NotifyOfPropertyChange(() => SelectedTreatPresc);
                // The empty entry or no selection clears the description without contacting the
                // server.
                if (null == _selectedTreatPresc || String.IsNullOrEmpty(_selectedTreatPresc.Id))
                {
                    TreatPrescInfo = "";
                    return;
                }

                TreatPrescEventResult result = (TreatPrescEventResult)new EventDispatcher()
                        .Dispatch(new TreatPrescEvent(TreatPrescEvent.GetPrescItemById)
                        { PrescId = this._selectedTreatPresc.Id }, null);

                // Failures are reported inline in the description area rather than in a popup.
                if (!result.Success || result.TreatPrescItem == null)
                {
                    this.TreatPrescInfo = "读取处方出错，请重试。";
                    return;
                }

                this.TreatPrescInfo = result.TreatPrescItem.Desc;
            }
        }

        #endregion

        #region saving related
        public bool IsSaved { get; internal set; }
        /// <summary>
        /// Nothing is dispatched; IsSaved tells the caller the user confirmed, and the chosen
        /// course and prescription are left in SelectedTreatProc and SelectedTreatPresc.
        /// </summary>
        public void DoSave()
        {
            IsSaved = true;
            TryClose();
        }

        public void DoCancel()
        {
            TryClose();
        }

        /// <summary>
        /// Escape closes without confirming; Return confirms and closes.
        /// </summary>
        public void PreviewKeyUp(KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
                DoCancel();
            if (e.Key.Equals(Key.Return))
                DoSave();
        }
        #endregion

        protected override void RefreshView()
        {

        }

        /// <summary>
        /// Appt must be set, since the new course is prefilled with the appointment's ClientId and
        /// ResourceId and titled with today's date as year-month-day.
        /// </summary>
        public void CreateNewProc()
        {
            WaitCursor.Show();
            TreatProcEditViewModel model = new TreatProcEditViewModel();
            dynamic settings = new ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // Client and Item are assigned before the dialog is shown; the Item setter loads the
            // resource list and the client by CustId.
            model.LoadData();
            model.Client = this.Client;
            model.Item = new TreatProcDto { CustId = this.Appt.ClientId, ResourceId = this.Appt.ResourceId, Title = String.Format("{0:yyyy-MM-dd}", DateTime.Now) };

            AppContext.Instance.windowManager.ShowDialog(model, null, settings);

            if (model.IsSaved)
            {
                // refreshProcs may first select the appointment's course, and the loop then
                // overrides that by matching the id on the saved course object.
                refreshProcs();

                foreach (ComboBoxListItem item in this.TreatProcs)
                {
                    if (model.Item.Id.Equals(item.Id))
                    {
                        this.SelectedTreatProc = item;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Only a real course can be edited; the empty entry or no selection gives a warning and
        /// nothing opens.
        /// </summary>
        public void EditProc()
        {
            if (this.SelectedTreatProc == null || String.IsNullOrEmpty(this.SelectedTreatProc.Id))
            {
                PopUpUtil.Warning("请选择疗程");
                return;
            }
            WaitCursor.Show();
            TreatProcEditViewModel model = new TreatProcEditViewModel();
            dynamic settings = new ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            model.LoadData();

            model.Client = this.Client;
            // The course is fetched again by id, so the dialog edits the server's current data
            // rather than the combo item.
            TreatProcEventResult getres = (TreatProcEventResult)new EventDispatcher()
                .Dispatch(new TreatProcEvent(TreatProcEvent.GetById) { ProcId = this.SelectedTreatProc.Id }, null);

            // A failed or empty lookup warns and stops before any dialog opens.
            if (!getres.Success || getres.TreatProc == null)
            {
                PopUpUtil.Warning("疗程信息不存在");
                return;
            }

            model.Item = getres.TreatProc;

            model.DisplayName = "编辑疗程";
            AppContext.Instance.windowManager.ShowDialog(model, null, settings);

            // After a save the list is rebuilt so a changed title shows, and the edited course is
            // reselected by its id.
            if (model.IsSaved)
            {
                refreshProcs();

                foreach (ComboBoxListItem item in this.TreatProcs)
                {
                    if (model.Item.Id.Equals(item.Id))
                    {
                        this.SelectedTreatProc = item;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Opens the selected course's web view page, passing the connection token and the course
        /// id as query parameters.
        /// </summary>
        public void OpenProcFromWeb()
        {
            if (this.SelectedTreatProc == null || String.IsNullOrEmpty(this.SelectedTreatProc.Id))
            {
                PopUpUtil.Warning("请选择疗程");
                return;
            }
            WaitCursor.Show();

            String errorMsg = AppUtil.OpenUrl(AppContext.Instance.connProxy.ServerUrl + "/treatproc/view?token=" + AppContext.Instance.connProxy.Token + "&id="+ this.SelectedTreatProc.Id);
            // OpenUrl returns null on success; any returned text is shown to the user as an info
            // message.
            if (errorMsg != null)
            {
                PopUpUtil.Info(errorMsg);
            }

        }

    }
}
