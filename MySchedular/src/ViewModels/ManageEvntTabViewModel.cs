/*
 * Lists the current vendor's events in a tab and lets the user add, edit and delete them.
 * DoRefresh loads every event for CurrentVender.Id on a background task, then rebuilds Items on
 * the UI thread and restores the selection. DoAdd, DoEdit and DoDelete each end by calling it once
 * something has changed. Add and edit open MyEventEditViewModel as a centered dialog and read its
 * IsSaved flag after it closes. Deletion also sends a notification on the event channel through
 * sigRClient.
 */
using AppResource;
using Caliburn.Micro;
using RemoteAppEvent.Result;
using RemoteDto;
using RemoteAppEvent.Event;
using System.ComponentModel.Composition;

using MySchedular.Com;
using MySchedular.Util;
using MySchedular.Views;
using System.Threading.Tasks;
using System;
using Common.Util;
using System.Globalization;
using System.Collections.Generic;
using MySchedular.Other;
using System.Linq;

namespace MySchedular.ViewModels
{
    [Export(typeof(ManageEvntTabViewModel))]
    public class ManageEvntTabViewModel : ManagedViewModel<ManageEvntTabView>
    {
        /// <summary>
        /// Tab header text comes from the localized resources; DisplayName reads and writes it
        /// without raising a change notification.
        /// </summary>
        private string _displayName = SchedulerResource.C_Events;
        private BindableCollection<EvntListItemModel> _events;
        private EvntListItemModel _selectedEvent;


        protected override void RefreshView()
        {
        }

        public override string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        /// <summary>
        /// Reload runs in three phases. The time-zone map is chosen on the calling thread, the
        /// FindAll request runs on a worker task, and the list is rebuilt inside Dispatcher.Invoke
        /// because bound collections must be changed on the UI thread. The method returns before
        /// the data arrives, so callers still see the old Items until the UI callback runs.
        /// </summary>
        public void DoRefresh()
        {
            WaitCursor.Show();
            // Time-zone names are picked by UI culture: the Chinese table when the culture name
            // equals ChineseCHS, the English table otherwise. The same dictionary instance is
            // shared by every list item built below.
            var tzs = new Dictionary<string, string>();
            if (CultureInfo.CurrentUICulture.Name == Common.SupportedCulture.ChineseCHS)
            {
                foreach (var d in Common.Util.DateUtil.TIME_ZONES_CN)
                {
                    tzs.Add(d.Key, d.Value);
                }
            }
            else
            {
                foreach (var d in Common.Util.DateUtil.TIME_ZONES_EN)
                {
                    tzs.Add(d.Key, d.Value);
                }
            }
            Task.Factory.StartNew(() =>
            {
                // The request is filtered by CurrentVender.Id, which is read on the worker thread.
                var result = (MyEventEventResult)new EventDispatcher().Dispatch(new MyEventEvent(MyEventEvent.FindAll)
                {
                    VernderId = CurrentVender.Id
                });
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    // A fresh collection is assigned instead of clearing the old one, so the Items
                    // setter raises one change notification and the view rebinds to it.
                    Items = new BindableCollection<EvntListItemModel>();
                    // Events are sorted by Subject, descending: subjects A, C, B appear as C, B,
                    // A. A null Items result yields an empty list rather than an exception.
                    foreach (var a in result.Items?.OrderByDescending(x => x.Subject) ?? Enumerable.Empty<MyEventDto>())
                    {
                        Items.Add(new EvntListItemModel()
                        {
                            Tzs = tzs,
                            Item = a,
                            ForceLoad = true,
                        });
                    }
                    // The old selection object belongs to the discarded collection, so the item
                    // with the same id is looked up again. If it was removed, the first event is
                    // selected, or nothing if the list is empty.
                    if (SelectedItem != null)
                    {
                        foreach (var a in Items)
                        {
                            if (a.Data.Id.Equals(SelectedItem.Data.Id))
                            {
                                SelectedItem = a;
                                // This return leaves only the Invoke lambda, skipping the fallback
                                // below once a match is found.
                                return;
                            }
                        }

                        SelectedItem = Items.Count > 0 ? Items[0] : null;
                    }
                    else
                    {
                        SelectedItem = Items.Count > 0 ? Items[0] : null;
                    }
                });
            });
        }

        public BindableCollection<EvntListItemModel> Items
        {
            get { return _events; }
            set
            {
                _events = value;
                NotifyOfPropertyChange(() => Items);
            }
        }
        public EvntListItemModel SelectedItem
        {
            get { return _selectedEvent; }
            set
            {
                _selectedEvent = value;
                NotifyOfPropertyChange(() => SelectedItem);
            }
        }


        public void DoAdd()
        {
            WaitCursor.Show();
            if (!CheckAccount()) return;
            // New events start and end at the current time and are tied to the current vendor
            // through LocationId. The dialog is put in creating mode before it is shown.
            var item = new MyEventDto();
            item.StartFrom = DateTime.Now;
            item.EndAt = DateTime.Now;
            item.LocationId = CurrentVender.Id;
            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            var vm = new MyEventEditViewModel();
            vm.LoadData();
            vm.CurrentEvent = item;
            vm.IsCreating = true;
            // ShowDialog is modal, so IsSaved is read only after the user closes the dialog; a
            // dialog closed without saving leaves the list untouched.
            AppContext.Instance.windowManager.ShowDialog(vm, null, settings);
            if (vm.IsSaved)
            {
                DoRefresh();
            }
        }

        public void DoDelete()
        {
            WaitCursor.Show();
            if (!CheckAccount()) return;
            if (SelectedItem != null)
            {
                if (!PopUpUtil.YesOrNo(SchedulerResource.Msg_ConfirmToRemove)) return;
                WaitCursor.Show();
                var result = new EventDispatcher().Dispatch(new MyEventEvent(MyEventEvent.DeleteEventById)
                {
                    EventId = SelectedItem.Item.Id
                });
                if (HasErrorWithMsg(result)) return;
                // The notification carries the current user's id and the deleted event's id. It is
                // sent before DoRefresh, while SelectedItem still refers to the removed event.
                AppContext.Instance.sigRClient.SendNotify(CurrentUser.Id, SigRClient.CHANNEL_EVNT, SelectedItem.Item.Id);
                DoRefresh();
            }
        }

        public void DoEdit()
        {
            WaitCursor.Show();
            if (!CheckAccount()) return;
            if (SelectedItem != null)
            {
                // The event is fetched again by id instead of editing the list item, so the dialog
                // works on the stored copy. If that copy is gone, the user is told and the list is
                // reloaded.
                var result = (MyEventEventResult)new EventDispatcher().Dispatch(
                    new MyEventEvent(MyEventEvent.FindEventById)
                    {
                        EventId = SelectedItem.Item?.Id
                    });
                if (HasErrorWithMsg(result)) return;
                if (result.Item == null)
                {
                    PopUpUtil.NotFound();
                    DoRefresh();
                    return;
                }
                dynamic settings = new System.Dynamic.ExpandoObject();
                settings.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                var vm = new MyEventEditViewModel();
                vm.LoadData();
                vm.CurrentEvent = result.Item;
                vm.IsCreating = false;
                AppContext.Instance.windowManager.ShowDialog(vm, null, settings);
                if (vm.IsSaved)
                {
                    DoRefresh();
                }
            }
        }
    }
}
