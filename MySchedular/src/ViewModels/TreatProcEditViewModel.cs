/*
 * A dialog view model that edits one treatment course, assigns a resource to it, and saves it by
 * dispatching a MergeProc event. Assigning Item does all the loading. It builds the resource list
 * for the vendor, preselects the course's own resource, loads the client by the course's CustId,
 * and clears IsSaved. DoSave copies the chosen resource id into the same course object and
 * dispatches the merge. On success it sets IsSaved and closes the window, and the caller reads
 * IsSaved after ShowDialog returns. Enter saves and Escape cancels.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;

using Caliburn.Micro;

using Dto;

using MySchedular.Util;
using MySchedular.Views;
using MySchedular.Com;

using AppEvent.Event;
using AppEvent.Result;
using System.Windows.Input;
using System.Windows;
using Dto.Treat;

namespace MySchedular.ViewModels
{
    [Export(typeof(TreatProcEditViewModel))]
    public class TreatProcEditViewModel : ManagedViewModel<TreatProcEditView>
    {

        #region member declarations
        /// <summary>
        /// Default window title; callers editing an existing course overwrite it through
        /// DisplayName before showing the dialog.
        /// </summary>
        private string _displayName = "新建疗程";

        public ClientDto _client;
        private List<ComboBoxListItem> _priResources;
        private ComboBoxListItem _selectedPriResource;
        /// <summary>
        /// The course being edited; DoSave writes ResourceId straight into this object, so the
        /// instance passed to Item is the one changed and merged.
        /// </summary>
        public TreatProcDto _treatProc;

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
            set
            {
                _client = value;
                NotifyOfPropertyChange(() => Client);
            }
        }
        #endregion
        #region view data load
        public void LoadData()
        {
        }
        #endregion

        #region ComboBox items
        public List<ComboBoxListItem> PriResources
        {
            get
            {
                return this._priResources;
            }
            set
            {
                _priResources = value;
                NotifyOfPropertyChange(() => PriResources);
            }
        }

        public ComboBoxListItem SelectedPriResource
        {
            get
            {
                return this._selectedPriResource;
            }
            set
            {
                _selectedPriResource = value;
                NotifyOfPropertyChange(() => SelectedPriResource);
            }
        }

        public TreatProcDto Item
        {
            get
            {
                return this._treatProc;
            }
            // The order matters: the list and the default selection are set before the course's
            // resource is matched, and the client lookup comes last.
            set
            {
                _treatProc = value;
                NotifyOfPropertyChange(() => Item);
                List<ComboBoxListItem> cbItems = new List<ComboBoxListItem>();
                // The null-id entry stands for "no resource" and is also the selection whenever
                // the course's resource is not found.
                cbItems.Add(new ComboBoxListItem { Id = null, Display = "不指定" }); //empty item

                ColumnEventResult result2 = (ColumnEventResult)new EventDispatcher()
                .Dispatch(new ColumnEvent(ColumnEvent.FindAllByVenderId) { VenderId = this.VenderId }, null);
                // If the lookup fails or returns no items, the combo holds only the null-id entry.
                if (result2.Success && result2.Items != null)
                {
                    foreach (ResourceItem item in result2.Items)
                    {
                        // Inactive resources are left out, except the course's own resource,
                        // which stays listed so it remains selected.
                        if (item.IsActive || (this._treatProc != null && this._treatProc.ResourceId != null && this._treatProc.ResourceId.Equals(item.Id)))
                            cbItems.Add(new ComboBoxListItem { Id = item.Id, Display = item.Display });
                    }
                }

                this.PriResources = cbItems;
                // Selecting the empty entry first guarantees a defined selection; for example,
                // with ResourceId "R2" and list [null, R1, R2] the loop below then moves it to R2.
                this.SelectedPriResource = cbItems[0];

                if (this._treatProc != null && this._treatProc.ResourceId != null)
                {
                    foreach (ComboBoxListItem item in this.PriResources)
                    {
                        if (this._treatProc.ResourceId.Equals(item.Id))
                        {
                            this.SelectedPriResource = item;
                            break;
                        }
                    }
                }

                // Client is replaced only when the lookup succeeds; otherwise whatever client the
                // caller set earlier stays shown.
                CustEventResult custres = (CustEventResult)new EventDispatcher()
                        .Dispatch(new CustEvent(CustEvent.FindById) { CustId = this.Item.CustId }, null);

                if (custres.Success)
                {
                    this.Client = custres.Client;
                }

                // A newly assigned course always starts unsaved, so a stale true from an earlier
                // save cannot leak to the caller.
                IsSaved = false;


            }
        }

        #endregion

        #region saving related
        public bool IsSaved { get; internal set; }
        public void DoSave()
        {
            // Choosing the empty entry writes a null ResourceId, which clears the course's
            // resource.
            _treatProc.ResourceId = this.SelectedPriResource.Id;
            TreatProcEventResult result = (TreatProcEventResult)new EventDispatcher()
                .Dispatch(new TreatProcEvent(TreatProcEvent.MergeProc) { TreatProc = this._treatProc }, null);

            // On failure the message is shown, the dialog stays open and IsSaved remains false, so
            // the user can retry or cancel.
            if (!result.Success)
            {
                PopUpUtil.Error(result.Msg);
                return;
            }

            IsSaved = true;
            PopUpUtil.Info(AppResource.SchedulerResource.Msg_C_Saved);

            TryClose();
        }

        public void DoCancel()
        {
            TryClose();
        }

        /// <summary>
        /// The two checks are independent; Escape closes without saving and Return runs the full
        /// save path.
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
    }
}
