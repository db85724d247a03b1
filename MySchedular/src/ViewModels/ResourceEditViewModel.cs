/*
 * Backs a dialog that edits one resource's details and its list of working-hour time spans, then
 * sends both out as a merge event. Assigning EmployeeResource copies the resource's working hours
 * into a bindable list and dispatches a title lookup for the resource's vendor. PrepareData has to
 * run before SelectedRateType is read, because the rate-type lookup walks RateTypes. Spans are
 * added or edited through a modal WorkingHourEditViewModel dialog, and the list is then reassigned
 * so the view refreshes. DoSave dispatches the resource with copies of every span, then sets Saved
 * and closes on success, or shows the error and stays open.
 */
using AppEvent.Event;
using AppEvent.Result;
using AppResource;
using Caliburn.Micro;
using Common.Util;
using Dto;
using MySchedular.Com;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace MySchedular.ViewModels
{
    [Export(typeof(ResourceEditViewModel))]
    public class ResourceEditViewModel : ManagedViewModel<Views.ResourceEditView>
    {
        private IList<string> _titles;
        /// <summary>
        /// Set to true only by a DoSave whose merge event succeeds.
        /// </summary>
        public bool Saved;
        private string _displayName = SchedulerResource.DisplayName_ResourceEdit;
        public bool IsAdding;
        private IList<OptionItem> _rateTypes;
        private ResourceInfoDto _resource;
        private TimeSpanInfoDto _selectedTimespan;
        private IList<TimeSpanInfoDto> _timespans;

        protected override void RefreshView()
        {
        }

        #region properties
        public override string DisplayName
        {
            get { return _displayName; }
            // Unlike the other setters, this raises no change notification.
            set
            {
                _displayName = value;
            }
        }
        public IList<string> Titles
        {
            get { return _titles; }
            set
            {
                _titles = value;
                NotifyOfPropertyChange(() => Titles);
            }
        }

        public string Name
        {
            get { return _resource == null ? "" : _resource.Name; }
            set
            {
                _resource.Name = value;
                NotifyOfPropertyChange(() => Name);
            }
        }

        /// <summary>
        /// Reads and writes the same EmployeeResource.Title as CurrentTitle, but stores the value
        /// untrimmed.
        /// </summary>
        public string SelectedTitle
        {
            get { return EmployeeResource.Title; }
            set
            {
                EmployeeResource.Title = value;

                NotifyOfPropertyChange(() => SelectedTitle);
            }
        }

        /// <summary>
        /// Use to accept and sideeffect user input in the text box
        /// </summary>
        public string CurrentTitle
        {
            get { return EmployeeResource.Title; }
            set
            {
                // A null value is stored as null, and any other text is trimmed first, so "  Nurse
                // " is stored as "Nurse".
                EmployeeResource.Title = value == null ? value : value.Trim();

                NotifyOfPropertyChange(() => CurrentTitle);
            }
        }

        public IList<OptionItem> RateTypes
        {
            get { return _rateTypes; }
            set
            {
                _rateTypes = value;
                NotifyOfPropertyChange(() => RateTypes);
            }
        }

        public OptionItem SelectedRateType
        {
            get
            {
                // An unmatched key falls back to the first option. A resource with a null RateType
                // therefore shows the hourly option, since PrepareData adds it first.
                return findFromList(EmployeeResource.RateType);
            }
            set
            {
                // The key is stored only when a resource is loaded, but the change notification is
                // raised either way.
                if (_resource != null) EmployeeResource.RateType = value.Key;
                NotifyOfPropertyChange(() => SelectedRateType);
            }
        }
        /// <summary>
        /// Matches on Key with Equals, so a null RateType never matches and always takes the
        /// fallback at index 0.
        /// </summary>
        private OptionItem findFromList(string rt)
        {
            foreach (OptionItem i in RateTypes)
            {
                if (i.Key.Equals(rt)) return i;
            }
            return RateTypes[0];
        }
        public int ResourceNo { get { return _resource.ResourceNo; } }

        public IList<TimeSpanInfoDto> Timespans
        {
            get { return _timespans; }
            set
            {
                _timespans = value;
                NotifyOfPropertyChange(() => Timespans);
            }
        }

        public TimeSpanInfoDto SelectedTimespan
        {
            get { return _selectedTimespan; }
            set
            {
                _selectedTimespan = value;
                NotifyOfPropertyChange(() => SelectedTimespan);
                NotifyOfPropertyChange(() => IsTsSelected);
            }
        }
        public ResourceInfoDto EmployeeResource
        {
            get { return _resource; }
            set
            {
                _resource = value;

                // Adding or removing spans changes only this new collection, not
                // _resource.WorkingHours, although the span objects in both are the same.
                BindableCollection<TimeSpanInfoDto> ts = new BindableCollection<TimeSpanInfoDto>();

                if (_resource != null)
                {
                    foreach (TimeSpanInfoDto s in _resource.WorkingHours)
                    {
                        ts.Add(s);
                    }

                    // The dispatcher's result is cast to ColumnEventResult to read the vendor's
                    // titles. With no resource, Titles keeps its previous value.
                    ColumnEventResult cer = (ColumnEventResult)new Util.EventDispatcher().Dispatch
                        (new ColumnEvent(ColumnEvent.FindTitles) { VenderId = _resource.VenderId });
                    Titles = cer.Titles;
                }
                // With a null resource this becomes an empty collection.
                Timespans = ts;

                NotifyOfPropertyChange(() => EmployeeResource);
                NotifyOfPropertyChange(() => SelectedTitle);
                NotifyOfPropertyChange(() => SelectedRateType);
            }
        }

        public string ExtraToolTip
        {
            get { return SchedulerResource.ExtraToolTip_ResourceEdit; }
        }

        public string IsReadOnly
        {
            // Returns the text "True" or "False" rather than a bool, and is read-only only while
            // no resource is loaded.
            get { return _resource != null ? "False" : "True"; }
        }

        #endregion

        public void PrepareData()
        {
            List<OptionItem> rt = new List<OptionItem>();
            // Order matters: the hourly option at index 0 is the fallback used by findFromList.
            rt.Add(new OptionItem { Key = Common.ResourceRateType.HOURLY_RATE.ToString(), Label = SchedulerResource.RATETYPE_HOURLY });
            rt.Add(new OptionItem { Key = Common.ResourceRateType.FEE_PERCENTAGE.ToString(), Label = SchedulerResource.RATETYPE_PERCENTAGE });
            RateTypes = rt;
        }

        public void RemoveTimeSpan()
        {
            if (_selectedTimespan == null) return;
            // The index is taken before removal so the selection can stay at the same position
            // afterwards.
            int index = Timespans.IndexOf(_selectedTimespan);
            _timespans.Remove(_selectedTimespan);

            IList<TimeSpanInfoDto> curr = Timespans;
            // Setting the list to null and back forces bindings to re-read the list after the
            // in-place removal.
            Timespans = null;
            Timespans = curr;
            // Keeps the selection in range. Removing the third of three spans leaves index 2 with
            // Count 2, so the second span is selected. Removing the only span gives index -1, so
            // nothing is selected.
            if (index >= curr.Count) index = curr.Count - 1;
            SelectedTimespan = index < 0 ? null : curr[index];

            NotifyOfPropertyChange(() => Timespans);
            ((Views.ResourceEditView)GetView()).DoSave.Focus();
        }

        public string VenderName { get; set; }

        public void AddNewTimeSpan()
        {
            dynamic settings = new ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            WorkingHourEditViewModel newTsVm = new WorkingHourEditViewModel();
            newTsVm.PrepareData();
            // Preselects the location whose Id equals the resource's VenderId.
            int toselect = newTsVm.Locations.FindIndex(x => x.Id == _resource.VenderId);
            newTsVm.SelectedLocation = newTsVm.Locations[toselect];


            newTsVm.Timespan = new TimeSpanInfoDto();
            // Ties the new span to the resource being edited.
            newTsVm.Timespan.ResourceId = _resource.Id;
            // ShowDialog blocks until the dialog closes, so Saved is known on the next line.
            AppContext.Instance.windowManager.ShowDialog(newTsVm, null, settings);
            if (newTsVm.Saved)
            {
                Timespans.Add(newTsVm.Timespan);
                // Re-sorts by DayOfWeek and assigns a new List in place of the current collection.
                Timespans = Timespans.OrderBy(t => t.DayOfWeek).ToList();
                SelectedTimespan = newTsVm.Timespan;
            }
        }

        public void EditTimeSpan()
        {
            dynamic settings = new ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            WorkingHourEditViewModel vendorTsVm = new WorkingHourEditViewModel();
            vendorTsVm.PrepareData();

            // The dialog edits a copy, so cancelling leaves the selected span unchanged. The copy
            // is written back only when Saved is true.
            TimeSpanInfoDto one = new TimeSpanInfoDto();
            one.PopulateWith(SelectedTimespan);
            vendorTsVm.Timespan = one;

            AppContext.Instance.windowManager.ShowDialog(vendorTsVm, null, settings);

            if (vendorTsVm.Saved)
            {
                SelectedTimespan.PopulateWith(vendorTsVm.Timespan);

                // NotifyOfPropertyChange() doesn't work here
                // Simulate the binding over complex object by a very tricky way:

                IList<TimeSpanInfoDto> temp = _timespans;
                // The Id is captured before the list is reset so the selection can be restored by
                // Id afterwards.
                String id = _selectedTimespan.Id;
                Timespans = null;
                Timespans = temp;

                SelectedTimespan = findFromList(_timespans, id);
            }
        }

        private TimeSpanInfoDto findFromList(IList<TimeSpanInfoDto> list, String id)
        {
            foreach (var t in list)
            {
                // Returns null when no Id matches, which clears the selection.
                if (t.Id.Equals(id)) return t;
            }
            return null;
        }

        public bool IsTsSelected { get { return _selectedTimespan != null; } }

        public void DoSave()
        {
            Util.WaitCursor.Show();

            // prepare resource & working hours
            ColumnEvent cevent = new ColumnEvent(ColumnEvent.Merge);
            cevent.Item = EmployeeResource;

            // Each span is copied, so the event carries its own objects rather than the ones bound
            // to the view.
            cevent.TimeSpans = new List<TimeSpanInfoDto>();
            foreach (TimeSpanInfoDto t in Timespans)
            {
                TimeSpanInfoDto one = new TimeSpanInfoDto();
                one.PopulateWith(t);
                cevent.TimeSpans.Add(one);
            }

            IEventResult result = new Util.EventDispatcher().Dispatch(cevent);
            if (!result.Success)
            {
                // On failure the window stays open and Saved stays false, so the user can correct
                // the data and retry.
                Util.PopUpUtil.Error(result.Msg);
                return;
            }
            Saved = true;
            TryClose();
        }

        public void DoCancel()
        {
            TryClose();
        }

        public void PreviewKeyUp(KeyEventArgs e)
        {
            // Escape cancels and Enter saves; every other key is ignored.
            if (e.Key.Equals(Key.Escape))
            {
                DoCancel();
            }
            else if (e.Key.Equals(Key.Return))
            {
                DoSave();
            }
        }
    }
}
