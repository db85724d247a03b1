/*
 * Holds an editable list of event definitions and the currently selected one for binding to a
 * view. DoAdd and DoRemove change only the in-memory collection. LoadData fetches all definitions
 * through the event dispatcher and replaces the collection. SaveData sends a copy of the whole
 * list back in one update event. The other actions expect LoadData to have filled EventDefs first,
 * because the collection is null until then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dto;
using Caliburn.Micro;
using System.ComponentModel.Composition;
using System.Windows;

namespace MySchedular.ViewModels
{
    [Export(typeof(CompanyEventCfgTabViewModel))]
    public class CompanyEventCfgTabViewModel : PropertyChangedBase
    {
        private BindableCollection<MyEventDef> _eventDefs;
        private MyEventDef _selectedEventDef;

        public BindableCollection<MyEventDef> EventDefs
        {
            get { return _eventDefs; }
            set { 
                _eventDefs = value;
                NotifyOfPropertyChange(() => EventDefs);
            }
        }
        public MyEventDef SelectedEventDef
        {
            get { return _selectedEventDef; }
            set
            {
                _selectedEventDef = value;
                NotifyOfPropertyChange(() => SelectedEventDef);
            }
        }

        public void DoAdd()
        {
            // New entries get the localized default name and an opaque white background, written
            // as an #AARRGGBB string.
            MyEventDef myEventDef = new MyEventDef { Name = AppResource.SchedulerResource.Msg_NewEvent, BkColor="#FFFFFFFF" };
            EventDefs.Add(myEventDef);
            SelectedEventDef = myEventDef;
            // Raised as well as the selection change so bindings on the list itself refresh.
            NotifyOfPropertyChange(() => EventDefs);
        }

        public void DoRemove()
        {
            if (SelectedEventDef != null)
            {
                int i = 0;
                for (i = 0; i < EventDefs.Count; i++)
                {
                    // Entries are matched by Id rather than by reference, so the first entry with
                    // an equal Id is the one removed.
                    if (EventDefs[i].Id.Equals(SelectedEventDef.Id))
                    {
                        EventDefs.RemoveAt(i);
                        // Selection moves to the item that took the removed slot, or to the new
                        // last item. With 3 items, removing index 2 gives i = 1; removing the only
                        // item gives -1 and a null selection.
                        if (!(i < EventDefs.Count)) i = EventDefs.Count - 1;
                        SelectedEventDef = (i >= 0) ? EventDefs[i] : null;
                        break;
                    }
                }
            }
            NotifyOfPropertyChange(() => EventDefs);
        }

        public void SaveData()
        {
            Util.WaitCursor.Show();
            // The dispatched event carries a plain list snapshot of the bindable collection.
            List<MyEventDef> defs = new List<MyEventDef>();
            foreach (MyEventDef def in EventDefs)
            {
                defs.Add(def);
            }
            AppEvent.Result.MyEventEventResult result = (AppEvent.Result.MyEventEventResult)Util.EventDispatcher.Instance.Dispatch(new AppEvent.Event.MyEventEvent(AppEvent.Event.MyEventEvent.UpdateAllDefs) { Defs = defs });

            // The result only reports Success and Msg here; the list is not reloaded after saving.
            if (!result.Success)
            {
                Util.PopUpUtil.Error(result.Msg);
            }
            else
            {
                Util.PopUpUtil.Info(AppResource.SchedulerResource.Msg_C_SettingIsSaved);
            }
        }

        public void LoadData()
        {
            Util.WaitCursor.Show();
            AppEvent.Result.MyEventEventResult result = (AppEvent.Result.MyEventEventResult)Util.EventDispatcher.Instance.Dispatch(new AppEvent.Event.MyEventEvent(AppEvent.Event.MyEventEvent.LoadAllDefs));

            if (!result.Success)
            {
                Util.PopUpUtil.Error(result.Msg);
            }
            else
            {
                // A fresh collection goes through the property setter, so the view is notified of
                // the replacement.
                EventDefs = new BindableCollection<MyEventDef>();
                foreach (MyEventDef def in result.Defs)
                {
                    EventDefs.Add(def);
                }

            }
        }
    }

}
