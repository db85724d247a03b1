/*
 * Drives a tab that lists referrers (CustRefDto) and, for the selected one, the clients linked to
 * it. Prepare and the refresh actions reload the list on a background task and rebuild Items on
 * the UI dispatcher. Setting SelectedItem then fetches that referrer's clients into ManagedCusts
 * synchronously. Referrer add and edit open CustRefEditViewModel as a dialog and reload when it
 * reports Saved. Client add, remove and modify check the ManageCustRef permission, dispatch an
 * event or open a patient dialog, and then re-query the linked clients; failures are shown through
 * PopUpUtil.
 */
using AppResource;
using Caliburn.Micro;
using MySchedular.Com;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using MySchedular.Util;
using MySchedular.Views;
using Dto;
using AppEvent.Event;
using AppEvent.Result;
using Common;

namespace MySchedular.ViewModels
{
    [Export(typeof(ManageCustRefTabViewModel))]
    public class ManageCustRefTabViewModel : ManagedViewModel<ManageCustRefTabView>
    {
        #region Field

        private string _displayName = "推荐人管理";

        /// <summary>
        /// Replaced with a new collection on every reload rather than cleared, and the change is
        /// announced through the Items setter.
        /// </summary>
        private BindableCollection<CustRefDto> _items = null;
        private CustRefDto _selectedItem = null;

        private List<ClientDto> _managedCusts = null;
        private ClientDto _selectedManagedCust = null;

        #endregion Field


        #region Method

        protected override void RefreshView()
        {
        }

        /// <summary>
        /// Refresh items, update SelectedItem to first item if SelectedItem is null.
        /// </summary>
        private void refreshItems()
        {
            // retrieve all items
            Task.Factory.StartNew(() => {
                var e = new CustRefEvent(CustRefEvent.GetAll);
                // Runs on a thread-pool task, so the dispatch does not block the UI. On failure
                // the error popup is raised from this background thread and Items is left
                // unchanged.
                var r = (CustRefEventResult)(new EventDispatcher().Dispatch(e, null));
                if (!r.Success)
                {
                    PopUpUtil.Error(r.Msg);
                    return;
                }

                // Items and SelectedItem raise property notifications bound to the view, so they
                // are changed on the UI thread.
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    Items = new BindableCollection<CustRefDto>();
                    foreach (var item in r.CustRefs)
                    {
                        Items.Add(item);
                    }

                    // Keeps the previous selection across reloads by matching Id and swapping in
                    // the fresh instance. For example, if Id 7 was selected and the new list
                    // contains Id 7, that new object becomes SelectedItem and its clients are
                    // re-queried. With no match, SelectedItem still holds the old object.
                    if (SelectedItem != null)
                    {
                        foreach (var item in Items)
                        {
                            if (item.Id.Equals(SelectedItem.Id))
                            {
                                this.SelectedItem = item;
                                return;
                            }
                        }
                    }
                    else
                    {
                        // On first load, or when nothing is selected, the first item is picked. An
                        // empty list gives null, which leaves ManagedCusts as it was.
                        this.SelectedItem = Items.Count > 0 ? Items[0] : null;
                    }
                });
            });

        }

        #endregion Method

        #region Property

        public override string DisplayName { get { return _displayName; } set { _displayName = value; } }

        public BindableCollection<CustRefDto> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                NotifyOfPropertyChange(() => Items);
            }
        }

        public CustRefDto SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                NotifyOfPropertyChange(() => SelectedItem);

                // Only a non-null selection triggers the client lookup; clearing the selection
                // keeps the previous ManagedCusts.
                if (SelectedItem != null)
                {
                    refreshItemContent();
                }
            }
        }

        /// <summary>
        /// Refresh the managed custs of the selected item
        /// </summary>
        private void refreshItemContent()
        {
            // Runs synchronously on the caller's thread, which is the UI dispatcher when reached
            // from refreshItems. It reads SelectedItem.Id, so a selection must exist.
            WaitCursor.Show();

            // retrieve managed custs
            var e = new CustRefEvent(CustRefEvent.GetReferedCustsByRefId)
            {
                RefId = SelectedItem.Id
            };
            var r = (CustRefEventResult)(new EventDispatcher().Dispatch(e, null));
            if (!r.Success)
            {
                PopUpUtil.Error(r.Msg);
                return;
            }
            // On failure the method returns before this assignment, so the list can still show the
            // previous referrer's clients.
            ManagedCusts = r.Clients;
        }

        #endregion Property

        #region Action

        public void DoRefresh()
        {
            // Shows the wait cursor before starting the background reload; DoRefreshRef runs the
            // same reload without it.
            WaitCursor.Show();
            refreshItems();
        }

        #region for Ref

        public void DoAddRef()
        {
            WaitCursor.Show();

            var newItem = new CustRefDto();
            OpenRefEditor(newItem, true);
        }

        public void DoEditRef()
        {
            if (SelectedItem != null)
            {
                OpenRefEditor(SelectedItem, true);
            }
        }

        public void DoRefreshRef()
        {
            refreshItems();
        }

        private void OpenRefEditor(CustRefDto item, bool isCreating)
        {
            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;

            if (item == null)
            {
                PopUpUtil.Error(SchedulerResource.C_ItemNotFound);
            }

            var editor = new CustRefEditViewModel();
            editor.LoadData();
            editor.Item = item;
            editor.IsCreating = isCreating;

            // The dialog is modal here, and editor.Saved is read once it returns.
            AppContext.Instance.windowManager.ShowDialog(editor, null, settings);

            if (editor.Saved)
            {
                // A successful save reloads the whole list, and the Id match in refreshItems keeps
                // the current selection.
                DoRefresh();
            }
        }

        public List<ClientDto> ManagedCusts {
            get { return _managedCusts; }
            set
            {
                _managedCusts = value;
                NotifyOfPropertyChange(() => ManagedCusts);
            }
        }
        public ClientDto SelectedManagedCust {
            get { return _selectedManagedCust; }
            set
            {
                _selectedManagedCust = value;
                NotifyOfPropertyChange(() => SelectedManagedCust);
            }
        }

        public void DoAddCust()
        {
            // A referrer must be selected because its Id is the target of the new link.
            if (SelectedItem == null) { return; }

            if (!HasPermission(Permission.ManageCustRef))
            {
                PopUpUtil.AccessDeny(Permission.ManageCustRef);
                return;
            }

            var search = new PatientSearchViewModel();

            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;

            AppContext.Instance.windowManager.ShowDialog(search, null, settings);

            // Only a confirmed search continues. The chosen patient is linked to the selected
            // referrer, and the client list is then re-queried from the server instead of being
            // patched locally.
            if (!search.IsCancelled)
            {
                var e = new CustRefEvent(CustRefEvent.AddCustToRef)
                {
                    RefId = SelectedItem.Id,
                    CustId = search.SelectedPatient.Id
                };
                var r = (CustRefEventResult)(new EventDispatcher().Dispatch(e, null));
                if (!r.Success)
                {
                    PopUpUtil.Error(r.Msg);
                    return;
                }

                refreshItemContent();
            }
        }

        public void DoRemoveCust()
        {
            if (SelectedManagedCust == null) { return; }

            if (!HasPermission(Permission.ManageCustRef))
            {
                PopUpUtil.AccessDeny(Permission.ManageCustRef);
                return;
            }

            // Asks for confirmation before unlinking; answering no leaves everything unchanged.
            if (PopUpUtil.YesOrNo("删除后, 此推荐人将不能查看此病患的治疗信息, 是否继续?"))
            {
                var e = new CustRefEvent(CustRefEvent.RemoveCustFromRef)
                {
                    RefId = SelectedItem.Id,
                    CustId = SelectedManagedCust.Id
                };
                var r = (CustRefEventResult)(new EventDispatcher().Dispatch(e, null));
                if (!r.Success)
                {
                    PopUpUtil.Error(r.Msg);
                    return;
                }

                refreshItemContent();
            }
        }

        public void DoModifyCust()
        {
            if (SelectedManagedCust == null) { return; }

            if (!HasPermission(Permission.ManageCustRef))
            {
                PopUpUtil.AccessDeny(Permission.ManageCustRef);
                return;
            }

            // The client is reloaded by Id instead of using the list entry, and a null Client
            // stops the action before any dialog opens.
            WaitCursor.Show();
            
            /* Retrieve Cust */
            CustEvent ce = new CustEvent(CustEvent.FindById)
            {
                CustId = _selectedManagedCust.Id
            };
            var cr = (CustEventResult)(new EventDispatcher().Dispatch(ce, null));
            if (cr.Client == null)
            {
                PopUpUtil.Error(SchedulerResource.ErrMsg_Appt_FindPatientRec);
                return;
            }

            var editor = new PatientEditViewModel();
            editor.PrepareData();
            editor.Patient = cr.Client;
            editor.EditingClient = true;


            /* Show Screen */
            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;

            AppContext.Instance.windowManager.ShowDialog(editor, null, settings);

            /* Refresh */
            if (editor.Saved)
            {
                // After a save the linked-client list is reloaded and the edited client is re-read
                // by Id. The backing field is assigned directly, so no change notification is
                // raised for SelectedManagedCust.
                refreshItemContent();

                ce = new CustEvent(CustEvent.FindById)
                {
                    CustId = editor.Patient.Id
                };
                cr = (CustEventResult)(new EventDispatcher().Dispatch(ce, null));
                _selectedManagedCust = cr.Client;
            }
        }


        #endregion for Ref

        #endregion Action

        #region Process After Dispay

        /// <summary>
        /// Called after the tab is shown. It starts the background list load, and the first item is
        /// selected when that load completes.
        /// </summary>
        public void Prepare()
        {
            // items
            refreshItems();
        }

        #endregion  Process After Dispay
    }
}
