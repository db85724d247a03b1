/*
 * Runs a dialog for editing one ServiceDto. PrepareData should run before MyService is assigned,
 * because the MyService setter builds the checkable tax list from the loaded tax items. The
 * service duration in minutes is split into day, hour and minute fields for editing and recombined
 * in DoSave. DoSave also writes the checked taxes back and sends a merge event carrying CatId.
 * Saved is set and the dialog closes only when that merge succeeds.
 */
using AppEvent.Event;
using AppEvent.Result;
using AppResource;
using Caliburn.Micro;
using Dto;
using MySchedular.Util;
using MySchedular.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows.Input;

namespace MySchedular.ViewModels
{
    [Export(typeof(ServiceEditViewModel))]
    public class ServiceEditViewModel : Screen
    {
        private string _displayName = SchedulerResource.DisplayName_ServiceEdit;
        /// <summary>
        /// Sent with the merge event next to the service.
        /// </summary>
        public string CatId = null;
        public string CatName { get; set; }
        private ServiceDto _myservice;
        /// <summary>
        /// Becomes true only after a successful merge, so the caller can tell a save from a cancel.
        /// </summary>
        public bool Saved = false;
        public bool IsCreating = false;
        private int _day = 0;
        private int _hour = 0;
        private int _minute = 0;

        private IList<TaxItemDto> _taxList;
        private IList<CheckableListBoxItem> _taxs;

        public override string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        public ServiceDto MyService
        {
            get { return _myservice; }
            set
            {
                _myservice = value;
                // The value must not be null. For example, a Duration of 1530 minutes gives 1 day,
                // 1 hour and 30 minutes.
                TimeSpan ts = TimeSpan.FromMinutes(_myservice.Duration);
                DurationDay = ts.Days;
                DurationHour = ts.Hours;
                DurationMinute = ts.Minutes;
                NotifyOfPropertyChange(() => MyService);

                _taxs = new List<CheckableListBoxItem>();
                // If the tax list never loaded, this produces an empty list. Each item is
                // pre-checked when the service already has that tax id.
                foreach (TaxItemDto ti in _taxList ?? new List<TaxItemDto>())
                {
                    _taxs.Add(new CheckableListBoxItem { Id = ti.Id, 
                        Display = ti.Name + " " + ti.ValueLabel,
                        IsChecked = _myservice.HasTax(ti.Id) 
                    });
                }
                NotifyOfPropertyChange(() => Taxs);
            }
        }

        public int DurationDay {
            get { return _day; }
            set
            {
                _day = value;
                NotifyOfPropertyChange(() => DurationDay);
            } 
        }
        public int DurationHour {
            get { return _hour; }
            set
            {
                _hour = value;
                NotifyOfPropertyChange(() => DurationHour);
            }
        }
        public int DurationMinute {
            get { return _minute; }
            set
            {
                _minute = value;
                NotifyOfPropertyChange(() => DurationMinute);
            }
        }

        public void PrepareData()
        {
            // On failure _taxList stays as it was, null on first use, which later makes DoSave
            // keep the service's stored taxes.
            TaxItemEventResult tiResult = (TaxItemEventResult)new EventDispatcher().Dispatch(
                new TaxItemEvent(TaxItemEvent.GetAll),
                null
                );
            if (tiResult.Success)
            {
                _taxList = tiResult.TaxItems;
            }
        }

        public IList<CheckableListBoxItem> Taxs
        {
            get { return _taxs; }
            set
            {
                _taxs = value;
                NotifyOfPropertyChange(() => Taxs);
            }
        }

        public void DoSave()
        {
            // Fields are not range-checked. For example, 1 day, 1 hour and 30 minutes gives 1440 +
            // 60 + 30 = 1530, and 0 days with 30 hours gives 1800.
            _myservice.Duration = _day * 24 * 60 + _hour * 60 + _minute;
            List<string> selectedTaxIds = new List<string>();
            // _taxs is built by the MyService setter, so MyService must have been assigned before
            // saving.
            foreach (CheckableListBoxItem cli in _taxs)
            {
                if (cli.IsChecked)
                {
                    selectedTaxIds.Add(cli.Id);
                }
            }
            // Stores the checked tax ids as one comma-separated string; with none checked it is
            // empty. If the tax list failed to load, the stored taxes are left unchanged.
            if (_taxList != null)
                _myservice.Taxs = string.Join(",", selectedTaxIds);
            EventResult result = new EventDispatcher().Dispatch(
                new MyServEvent(MyServEvent.Merge) { Service = MyService, CatId = CatId },
                null
                );
            // A failed merge is shown and the dialog stays open.
            if (!result.Success)
            {
                PopUpUtil.Error(result.Msg);
                return;
            }
            // This is reached only after the merge succeeded.
            Saved = true;
            TryClose();
        }

        public void DoCancel()
        {
            TryClose();
        }

        public void PreviewKeyUp(KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
            {
                DoCancel();
            }

            if (e.Key.Equals(Key.Return))
            {
                // Needs the view to be attached, since it is cast to ServiceEditView. Return saves
                // unless the description box has focus.
                if (!((ServiceEditView)GetView(null)).MyService_Description.IsFocused)
                {
                    DoSave();
                }
            }
        }
    }
}
