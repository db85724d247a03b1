/*
 * A tab for listing and maintaining services through the event dispatcher. DoRefresh dispatches
 * FindAll, rebuilds Items and selects the first row. DoDelete asks for confirmation, dispatches
 * Delete, then reloads the list. DoEdit fetches a fresh copy with Find, edits it in a modal
 * ServiceEditViewModel and saves it with Merge, updating the selected row in place. DoCreate edits
 * a new ServiceDto and, if Merge succeeds, appends it and selects it.
 */
using System;
using System.ComponentModel.Composition;
using Caliburn.Micro;
using MySchedular.Com;
using MySchedular.Util;

using RemoteAppEvent.Result;
using System.Windows;
using RemoteAppEvent.Event;
using MySchedular.Other;
using AppResource;
using System.Linq.Expressions;
using System.Windows.Media.Animation;
using RemoteDto;
using MySchedular.Views;
using Common.Util;

namespace MySchedular.ViewModels
{
    [Export(typeof(ManageServiceTabViewModel))]
    public class ManageServiceTabViewModel : ManagedViewModel<ManageServiceTabView>
    {
        public override string DisplayName { get { return SchedulerResource.C_Service; } }

        /// <summary>
        /// Reads the field directly; the SelectedItem setter raises its change notification.
        /// </summary>
        public bool ItemSelected { get { return _selectedItem != null; } }
        private BindableCollection<ServiceListItemModel> _items;
        private ServiceListItemModel _selectedItem;

        public BindableCollection<ServiceListItemModel> Items
        {
            get => _items;
            set
            {
                _items = value;
                NotifyOfPropertyChange(() => Items);
            }
        }

        public ServiceListItemModel SelectedItem
        {
            get => _selectedItem;
            set
            {
                _selectedItem = value;
                NotifyOfPropertyChange(() => SelectedItem);
                NotifyOfPropertyChange(() => ItemSelected);
            }
        }

        public void DoRefresh()
        {
            WaitCursor.Show();
            if (!CheckAccount()) return;
            // The selection is cleared first, so ItemSelected is false while the list is replaced.
            SelectedItem = null;
            MyServEventResult res = (MyServEventResult)new EventDispatcher().Dispatch(new MyServEvent(MyServEvent.FindAll), null);
            BindableCollection<ServiceListItemModel> list = new BindableCollection<ServiceListItemModel>();
            // A null Services result gives an empty list, and the selection then stays null.
            if (res.Services != null)
            {
                // The object initializer assigns ForceLoad before Item, the same order DoEdit uses
                // when it updates a row.
                foreach (ServiceDto tmp in res.Services) { list.Add(new ServiceListItemModel() { ForceLoad = true, Item = tmp }); }
            }
            Items = list;
            if (_items.Count > 0) { SelectedItem = _items[0]; }
        }

        public void DoDelete()
        {
            WaitCursor.Show();
            // With no selection DoDelete returns before the account check and the confirmation
            // prompt.
            if (SelectedItem == null) return;
            if (!CheckAccount()) return;
            if (PopUpUtil.YesOrNo(SchedulerResource.Msg_ConfirmToRemove))
            {
                MyServEventResult res = (MyServEventResult)new EventDispatcher().Dispatch(new MyServEvent(MyServEvent.Delete) { Id = SelectedItem.Data.Id}, null);
                // The list is reloaded only on success; on error the message is shown and Items is
                // left unchanged.
                if (!HasErrorWithMsg(res))
                {
                    DoRefresh();
                }
            }
        }

        public void DoEdit()
        {
            WaitCursor.Show();
            if (!CheckAccount()) return;
            // DoEdit needs a selected row, because it reads SelectedItem.Data.Id. It fetches the
            // current service from the server instead of editing the row's cached copy.
            MyServEventResult res = (MyServEventResult)new EventDispatcher().Dispatch(new MyServEvent(MyServEvent.Find) { Id = SelectedItem.Data.Id }, null);
            if (HasErrorWithMsg(res)) return;
            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            ServiceEditViewModel viewModel = new ServiceEditViewModel();
            viewModel.PrepareData();
            viewModel.MyService = res.Service;
            viewModel.IsCreating = false;
            // ShowDialog is modal, so Saved is read only after the dialog has closed.
            AppContext.Instance.windowManager.ShowDialog(viewModel, null, settings);
            if (viewModel.Saved)
            {
                MyServEventResult r = (MyServEventResult)new EventDispatcher().Dispatch(new MyServEvent(MyServEvent.Merge) { Service = viewModel.MyService }, null);
                if (!HasErrorWithMsg(r))
                {
                    // The existing row is updated in place, which keeps its position and the
                    // selection without a full reload.
                    SelectedItem.ForceLoad = true;
                    SelectedItem.Item = r.Service;
                }
            }
        }


        public void DoCreate()
        {
            WaitCursor.Show();
            if (!CheckAccount()) return;
            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            ServiceEditViewModel viewModel = new ServiceEditViewModel();
            viewModel.PrepareData();
            viewModel.MyService = new ServiceDto() { Name = SchedulerResource.C_New_Service };
            viewModel.IsCreating = true;
            AppContext.Instance.windowManager.ShowDialog(viewModel, null, settings);
            if (viewModel.Saved)
            {
                MyServEventResult res = (MyServEventResult)new EventDispatcher().Dispatch(new MyServEvent(MyServEvent.Merge) { Service = viewModel.MyService }, null);
                // Unlike DoEdit, this path checks Success itself and shows res.Msg on failure.
                if (res.Success)
                {
                    ServiceListItemModel si = new ServiceListItemModel() { ForceLoad=true, Item = res.Service };
                    // The new row goes at the end of the list and is not placed among the reloaded
                    // rows.
                    Items.Add(si);
                    SelectedItem = si;
                }
                else
                {
                    PopUpUtil.Error(res.Msg);
                }
            }
        }

        protected override void RefreshView()
        {
        }
    }
}
