/*
 * Backs a two-tab management screen: one tab lists the current vendor's events, the other edits
 * the list of event definitions. Prepare builds the two menu entries, and choosing one switches
 * the view's tab and reloads that tab's data. Loads dispatch a MyEventEvent through
 * EventDispatcher on a background task, then replace the bound collection on the UI thread. Adding
 * or editing an event opens a modal MyEventEditViewModel and reloads the list only when it reports
 * a save, while removal deletes by id, sends a notification and reloads. Definitions are added and
 * removed only in memory until SaveData sends the whole list in one update.
 */
using AppEvent.Event;
using AppEvent.Result;
using AppResource;
using Caliburn.Micro;
using Common;
using Dto;
using MySchedular.Com;
using MySchedular.Util;
using MySchedular.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using System.Windows;
using System.Dynamic;

namespace MySchedular.ViewModels {

    [Export(typeof(ManageEventTabViewModel))]
    public class ManageEventTabViewModel : ManagedViewModel<ManageEventTabView> {

        private String _displayName = SchedulerResource.Title_Manage_Event;

        private BindableCollection<MyEvent> _events;
        private MyEvent _selectedEvent;

        private BindableCollection<MyEventDef> _eventDefs;
        private MyEventDef _selectedEventDef;

        private IList<ComboBoxListItem> _menus;
        private ComboBoxListItem _selectedMenu;

        public ManageEventTabViewModel() {
        }

        protected override void RefreshView() {
        }

        public override string DisplayName {
            get => _displayName;
            set => _displayName = value;
        }

        private void refreshEvent() {
            Task.Factory.StartNew(() => {
                // FindAll is scoped to the logged-in user's vendor id. On failure the error is
                // shown and the existing collection is left untouched.
                var result = (MyEventEventResult)new EventDispatcher().Dispatch(new MyEventEvent(MyEventEvent.FindAll) { VernderId = CurrentUser.Vender.Id });
                if (!result.Success) {
                    PopUpUtil.Error(result.Msg);
                    return;
                }

                // WPF-bound collections must be changed on the dispatcher thread, so the list is
                // rebuilt inside Dispatcher.Invoke rather than on the background task.
                Application.Current.Dispatcher.Invoke(() => {
                    // item source
                    Events = new BindableCollection<MyEvent>();
                    foreach (MyEvent c in result.Items)
                        Events.Add(c);

                    // The loaded items are new instances, so the previous selection is found again
                    // by Id to keep the same row selected. If no item matches, SelectedEvent keeps
                    // the old object. On a first load the first item is chosen, or null when the
                    // list is empty.
                    if (SelectedEvent != null) {
                        foreach (MyEvent c in Events) {
                            if (c.Id.Equals(SelectedEvent.Id)) {
                                SelectedEvent = c;
                                return;
                            }
                        }
                    } else
                        SelectedEvent = Events.Count > 0 ? Events[0] : null;
                });
            });
        }

        private void refreshEventDef() {
            Task.Factory.StartNew(() => {
                // Replacing EventDefs wholesale discards any definitions added or removed locally
                // that SaveData has not yet sent.
                var result = (MyEventEventResult)new EventDispatcher().Dispatch(new MyEventEvent(MyEventEvent.LoadAllDefs));
                if (!result.Success) {
                    PopUpUtil.Error(result.Msg);
                    return;
                }

                Application.Current.Dispatcher.Invoke(() => {
                    // item source
                    EventDefs = new BindableCollection<MyEventDef>();
                    foreach (MyEventDef c in result.Defs)
                        EventDefs.Add(c);
                });
            });
        }

        // Event

        public BindableCollection<MyEvent> Events {
            get {
                return _events;
            }
            set {
                _events = value;
                NotifyOfPropertyChange(() => Events);
            }
        }

        public MyEvent SelectedEvent {
            get {
                return _selectedEvent;
            }
            set {
                _selectedEvent = value;
                NotifyOfPropertyChange(() => SelectedEvent);
            }
        }

        public void DoRefresh() {
            refreshEvent();
        }

        public void DoAdd() {
            WaitCursor.Show();

            // A new event starts and ends at the current time and takes the vendor id as its
            // LocationId. It opens in creating mode.
            MyEvent evnt = new MyEvent();
            evnt.StartFrom = DateTime.Now;
            evnt.EndAt = DateTime.Now;
            evnt.LocationId = CurrentUser.Vender.Id;
            OpenEventEditor(evnt, true);
        }

        public void DoRemove() {
            if (SelectedEvent != null) {
                if (!PopUpUtil.YesOrNo(SchedulerResource.Msg_ConfirmToRemove))
                    return;

                // The delete runs synchronously on the calling thread, and only after the user
                // confirms.
                var result = (IEventResult)new EventDispatcher().Dispatch(new MyEventEvent(MyEventEvent.DeleteEventById) { EventId = SelectedEvent.Id });
                if (!result.Success) {
                    PopUpUtil.Error(result.Msg);
                    return;
                }

                // The open calendars are told by event id; their handlers run off the UI thread.
                AppContext.Instance.sigRClient.SendNotify(CurrentUser.Id, SigRClient.CHANNEL_EVNT, SelectedEvent.Id);
            }
            // The reload also runs when nothing is selected, so the command then acts as a plain
            // refresh.
            refreshEvent();
        }

        public void DoEdit() {
            if (SelectedEvent != null) {
                WaitCursor.Show();
                // The event is fetched again by id, so the editor works on the stored state rather
                // than the list row. A failed call or a missing item stops before any dialog
                // opens.
                MyEventEventResult result = (MyEventEventResult)new EventDispatcher().Dispatch(new MyEventEvent(MyEventEvent.FindEventById) { EventId = SelectedEvent.Id });
                if (!result.Success) {
                    PopUpUtil.Error(result.Msg);
                    return;
                }

                if (result.Item == null) {
                    PopUpUtil.Error(SchedulerResource.C_ItemNotFound);
                    return;
                }

                OpenEventEditor(result.Item, false);
            }
        }

        private void OpenEventEditor(MyEvent evnt, bool isCreating) {
            if (evnt == null) {
                PopUpUtil.Error(SchedulerResource.Msg_Event_Not_Found);
            }

            // ShowDialog blocks until the editor closes, which lets IsSaved be read straight
            // afterwards. LoadData runs before CurrentEvent and IsCreating are set.
            dynamic cfg = new ExpandoObject();
            cfg.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            MyEventEditViewModel v = new MyEventEditViewModel();
            v.LoadData();
            v.CurrentEvent = evnt;
            v.IsCreating = isCreating;
            AppContext.Instance.windowManager.ShowDialog(v, null, cfg);
            if (v.IsSaved) {
                DoRefresh();
            }
        }

        // Event Types

        public BindableCollection<MyEventDef> EventDefs {
            get {
                return _eventDefs;
            }
            set {
                _eventDefs = value;
                NotifyOfPropertyChange(() => EventDefs);
            }
        }

        public MyEventDef SelectedEventDef {
            get {
                return _selectedEventDef;
            }
            set {
                _selectedEventDef = value;
                NotifyOfPropertyChange(() => SelectedEventDef);
            }
        }

        public void DoAddDef() {
            // A new definition is only added to the bound list and selected. It is persisted later
            // by SaveData.
            MyEventDef def = new MyEventDef { Name = SchedulerResource.Msg_NewEvent, BkColor = "#FFFFFFFF" };
            EventDefs.Add(def);
            SelectedEventDef = def;
            NotifyOfPropertyChange(() => EventDefs);
        }

        public void DoRemoveDef() {
            if (SelectedEventDef != null) {
                int idx = 0;
                // Example: with three definitions and the last one removed, idx 2 equals the new
                // count 2, so it is clamped to 1 and the new last item is selected. Removing the
                // only definition gives idx -1, and the selection becomes null.
                for (idx = 0; idx < EventDefs.Count; idx++) {
                    if (EventDefs[idx].Id.Equals(SelectedEventDef.Id)) {
                        EventDefs.RemoveAt(idx);
                        if (idx >= EventDefs.Count) {
                            idx = EventDefs.Count - 1;
                        }
                        SelectedEventDef = (idx >= 0) ? EventDefs[idx] : null;
                        break;
                    }
                }
            }
            NotifyOfPropertyChange(() => EventDefs);
        }

        public void SaveData() {
            WaitCursor.Show();

            // The whole current list is sent as a plain List in one UpdateAllDefs call, so removed
            // definitions are simply absent from it.
            List<MyEventDef> evntDefs = new List<MyEventDef>();
            foreach (MyEventDef evntDef in EventDefs) {
                evntDefs.Add(evntDef);
            }

            MyEventEventResult result = (MyEventEventResult)new EventDispatcher().Dispatch(
                new MyEventEvent(MyEventEvent.UpdateAllDefs) { Defs = evntDefs }
            );

            if (!result.Success) {
                PopUpUtil.Error(result.Msg);
                return;
            }

            PopUpUtil.Info(SchedulerResource.Msg_C_SettingIsSaved);
        }

        // right top menu

        public IList<ComboBoxListItem> Menus {
            get {
                return _menus;
            }
            set {
                _menus = value;
                NotifyOfPropertyChange(() => Menus);
            }
        }

        public ComboBoxListItem SelectedMenu {
            get {
                return _selectedMenu;
            }
            set {
                _selectedMenu = value;
                NotifyOfPropertyChange(() => SelectedMenu);
                if (_selectedMenu == null) return;
                // The menu Id is also the tab index: "0" shows tab 0 and reloads events, and "1"
                // shows tab 1 and reloads definitions. Convert.ToInt16 throws on any Id that is
                // not numeric.
                ThisView.tabs.SelectedIndex = Convert.ToInt16(_selectedMenu.Id);
                WaitCursor.Show();
                if (_selectedMenu.Id.Equals("0")) {
                    refreshEvent();
                }
                if (_selectedMenu.Id.Equals("1")) {
                    refreshEventDef();
                }
            }
        }

        public int SelectedMenuIndex {
            set {
                // This write-only index setter needs Prepare to have filled _menus first. An index
                // outside 0..Count-1 throws.
                SelectedMenu = _menus[value];
            }
        }

        // System

        public void Prepare() {
            // Menu
            List<ComboBoxListItem> mns = new List<ComboBoxListItem>();
            // These Ids are read by SelectedMenu as tab indexes and as the choice of which data to
            // reload.
            mns.Add(new ComboBoxListItem { Id = "0", Display = SchedulerResource.Msg_Manage_Event });
            mns.Add(new ComboBoxListItem { Id = "1", Display = SchedulerResource.Msg_Manage_Event_Type });

            Menus = mns;
        }
    }
}
