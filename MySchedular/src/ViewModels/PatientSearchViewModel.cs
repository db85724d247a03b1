/*
 * Runs a patient search dialog. PatientName and Tel are sent as one find event through
 * EventDispatcher, and the returned client items replace Patients. Choosing a row sets
 * SelectedPatient, which also drives IsPatientSelected. IsCancelled starts true and only DoOk
 * clears it, so after the dialog closes the caller can check it to tell a confirmed choice from an
 * Escape or close. Return re-runs the search.
 */
using AppEvent.Event;
using AppEvent.Result;
using AppResource;
using Caliburn.Micro;
using Dto;
using MySchedular.Com;
using MySchedular.Util;
using MySchedular.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows.Input;

namespace MySchedular.ViewModels
{
    [Export(typeof(PatientSearchViewModel))]
    public class PatientSearchViewModel : ManagedViewModel<PatientSearchView>
    {
        private string _displayName = SchedulerResource.DisplayName_PatientSearch;
        /// <summary>
        /// Stays true on every close path except DoOk, so a dialog closed with Escape or DoClose
        /// reads as cancelled.
        /// </summary>
        public bool IsCancelled = true;

        private ClientItem _selectedPatient;
        private IList<ClientItem> _patients;

        /// <summary>
        /// Read only by DoSearch: true searches all client statuses, false restricts the search to
        /// active clients.
        /// </summary>
        public bool IncludeInactive = false;

        private string _patientName;
        private string _tel;

        protected override void RefreshView()
        {
        }

        public override string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        public IList<ClientItem> Patients
        {
            get { return _patients; }
            set
            {
                _patients = value;
                NotifyOfPropertyChange(() => Patients);
            }
        }

        public ClientItem SelectedPatient
        {
            get { return _selectedPatient; }
            set
            {
                _selectedPatient = value;
                NotifyOfPropertyChange(() => SelectedPatient);
                // IsPatientSelected is computed from this field, so it has to be re-announced here
                // or bindings to it would go stale.
                NotifyOfPropertyChange(() => IsPatientSelected);
            }
        }

        public string PatientName
        {
            get { return _patientName; }
            set
            {
                _patientName = value;
                NotifyOfPropertyChange(() => PatientName);
            }
        }

        public string Tel
        {
            get { return _tel; }
            set
            {
                _tel = value;
                NotifyOfPropertyChange(() => Tel);
            }
        }

        public void DoSearch()
        {
            WaitCursor.Show();
            // The status is chosen on every search from the current IncludeInactive value, so
            // changing the flag affects the next search.
            Common.ClientStatus s = Common.ClientStatus.All;

            if (IncludeInactive)
            {
                s = Common.ClientStatus.All;
            }
            else
            {
                s = Common.ClientStatus.Active;
            }
            // The same typed text goes in as both CustName and FileNo, while Tel is sent
            // separately, and the vendor id comes from the current user.
            CustEventResult result = (CustEventResult)new EventDispatcher().Dispatch(
                new CustEvent(CustEvent.Find) { 
                    VenderId = CurrentUser.VenderId,
                    CustName = PatientName, 
                    Tel = Tel,
                    FileNo = PatientName,
                    CustStatus = s
                },
                null
                );
            // The whole list is replaced; SelectedPatient is not cleared here.
            this.Patients = result.ClientItems;
        }

        public void DoClear()
        {
            // Criteria are reset to empty strings rather than null. Clearing SelectedPatient
            // through its setter also refreshes IsPatientSelected.
            PatientName = "";
            Tel = "";
            Patients = null;
            SelectedPatient = null;
        }

        public bool IsPatientSelected
        {
            get { return _selectedPatient != null; }
        }

        public void SelectPatient()
        {
            // Without a selection nothing happens, so the dialog stays open and IsCancelled stays
            // true.
            if (SelectedPatient == null)
                return;

            DoOk();
        }

        public void DoOk()
        {
            IsCancelled = false;
            TryClose();
        }

        public void DoClose() 
        { 
            TryClose();
        }

        /// <summary>
        /// The two key checks are independent: Escape closes the dialog as cancelled, and Return
        /// starts a new search.
        /// </summary>
        public void PreviewKeyUp(KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
            {
                DoClose();
            }

            if (e.Key.Equals(Key.Return))
            {
                DoSearch();
            }
        }
    }

}
