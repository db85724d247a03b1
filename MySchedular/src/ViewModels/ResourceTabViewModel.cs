/*
 * Runs a tab for managing one vendor's resources. RefreshData loads the vendor's items into Items
 * and picks a selection. Each change of SelectedItem looks up the item's full ResourceInfoDto by
 * dispatching a ColumnEvent Find through EventDispatcher. Setting SelectedDto raises change
 * notices for every display property derived from it. Create and edit open ResourceEditViewModel
 * as a modal dialog and refresh the list if it was saved. Move up and move down dispatch a reorder
 * event and then refresh.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Caliburn.Micro;
using Common;
using Common.Util;
using Dto;
using AppEvent.Event;
using AppEvent.Result;
using MySchedular.Com;
using MySchedular.Util;
using MySchedular.Views;
using MySchedular.Models;
using LocalService;
using AppResource;

namespace MySchedular.ViewModels
{
    /// <summary>
    /// Exported to MEF under its concrete type, so the container can supply this tab by that type.
    /// </summary>
    [Export(typeof(ResourceTabViewModel))]
    public class ResourceTabViewModel : ManagedViewModel<ResourceTabView>
    {
        /// <summary>
        /// Bound list of resources; RefreshData replaces the whole collection instead of changing
        /// it in place.
        /// </summary>
        private BindableCollection<ResourceItem> _items;
        private ResourceItem _selectedItem;

        /// <summary>
        /// Decides which vendor RefreshData loads and which vendor new resources belong to; its
        /// setter raises no change notice.
        /// </summary>
        private VenderCfgDto _selectedVender;
        /// <summary>
        /// Full details of the selected item; while null, ViewItem hides the detail area.
        /// </summary>
        public ResourceInfoDto _selectedDto;

        public override string DisplayName
        {
            get { return SchedulerResource.Msg_Manage_Resource; }
        }

        public VenderCfgDto SelectedVender
        {
            get { return _selectedVender; }
            set
            {
                _selectedVender = value;
            }
        }
        public BindableCollection<ResourceItem> Items
        {
            get
            {
                return _items;
            }
            set
            {
                _items = value;
                this.NotifyOfPropertyChange(() => Items);
            }
        }

        public ResourceItem SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                this.NotifyOfPropertyChange(() => SelectedItem);

                // Clearing the selection clears the details at once, without any lookup.
                if (SelectedItem == null)
                {
                    SelectedDto = null;
                    return;
                }

                // The task only hands the work back to the UI dispatcher, so the dispatch itself
                // runs on the UI thread, and this setter returns before SelectedDto changes.
                Task.Factory.StartNew(delegate
                {
                    Application.Current.Dispatcher.Invoke(delegate()
                    {
                        ColumnEvent columnEvent = new ColumnEvent(ColumnEvent.Find);
                        columnEvent.Id = _selectedItem.Id;
                        ColumnEventResult eventResult = (ColumnEventResult)new EventDispatcher().Dispatch(columnEvent, null);
                        // On failure the error is shown and the details are cleared, so the
                        // previous item's data does not stay on screen.
                        if (eventResult.Success)
                        {
                            SelectedDto = eventResult.Dto;
                        }
                        else
                        {
                            PopUpUtil.Error(eventResult.Msg);
                            SelectedDto = null;
                        }
                    });
                });
            }
        }

        public ResourceInfoDto SelectedDto
        {
            get { return _selectedDto; }
            set
            {
                // The display properties below have no backing fields and are computed from
                // SelectedDto, so each one must be notified here; a new derived property needs its
                // own notice.
                _selectedDto = value;
                NotifyOfPropertyChange(() => SelectedDto);
                NotifyOfPropertyChange(() => ResourceDesc);
                NotifyOfPropertyChange(() => WorkingHourInfo);
                NotifyOfPropertyChange(() => DisplayOrder);
                NotifyOfPropertyChange(() => ViewItem);
            }
        }

        public Visibility ViewItem
        {
            get
            {
                if (_selectedDto != null)
                    return Visibility.Visible;
                // Hidden, not Collapsed, so the detail area keeps its layout space when nothing is
                // selected.
                return Visibility.Hidden;
            }
        }
        public string ResourceDesc
        {
            get
            {
                if (SelectedDto == null)
                    return "";
                // Every line starts with CRLF, so the text begins with a line break; email and
                // extra appear only when non-empty, while branch, rate and status always appear.
                string s = "";

                s += "\r\n" + SchedulerResource.C_Branch + ": 当前";

                if (!String.IsNullOrEmpty(SelectedDto.Email))
                    s += "\r\n" + SchedulerResource.C_Email + ": " + SelectedDto.Email;

                if (!String.IsNullOrEmpty(SelectedDto.Extra))
                    s += "\r\n" + SchedulerResource.Label_Resource_Extra + ": " + SelectedDto.Extra;

                // RateInfo may be empty for other rate types, which leaves this line with nothing
                // after the colon.
                s += "\r\n" + SchedulerResource.C_Rate + "(" + SchedulerResource.C_CurrencySymbol + "): " + RateInfo;
                if(SelectedDto.IsActive)
                    s += "\r\n" + SchedulerResource.C_Status + ": " + SchedulerResource.C_Active;
                else
                    s +=  "\r\n" + SchedulerResource.C_Status + ": " + SchedulerResource.C_Inactive;

                return s;
            }
        }
        public string RateInfo
        {
            get
            {
                // RateType is compared as a string with the enum member names, and Equals is
                // case-sensitive, so HOURLY and Hourly each need their own check.
                string info = "";
                if (SelectedDto == null)
                    return info;

                // The hourly kinds (as the sale records read them) and Daily show HourRate; any
                // other rate type leaves the rate blank.
                if (ResourceRateType.HOURLY.ToString().Equals(SelectedDto.RateType)
                    || ResourceRateType.HOURLY_RATE.ToString().Equals(SelectedDto.RateType)
                    || ResourceRateType.Hourly.ToString().Equals(SelectedDto.RateType))
                {
                    info = SelectedDto.HourRate.ToString() + " " + ConstantUtil.getResourceRateType(SelectedDto.RateType);
                }
                // Daily also shows HourRate: for example, HourRate 200 with Daily gives "200 "
                // followed by the label getResourceRateType returns for Daily.
                if (SelectedDto.RateType == ResourceRateType.Daily.ToString())
                {
                    info = SelectedDto.HourRate.ToString() + " " + ConstantUtil.getResourceRateType(SelectedDto.RateType);
                }
                return info;
            }
        }
        public string DisplayOrder
        {
            get
            {
                // DisplayOrder is stored zero-based and shown one-based, so 0 is shown as "1".
                if (SelectedDto != null)
                    return (SelectedDto.DisplayOrder + 1).ToString();
                return "";
            }
        }

        public string WorkingHourInfo
        {
            get
            {
                string info = "";
                if (SelectedDto != null)
                {
                    // Each working hour is one Desc followed by CRLF, so the text ends with a line
                    // break; with no entries it stays empty.
                    foreach (TimeSpanInfoDto dto in SelectedDto.WorkingHours)
                    {
                        info = info + dto.Desc + "\r\n";
                    }
                }
                return info;
            }
        }

        /// <summary>
        /// SelectedVender must be set, because the new resource, its default hours and the dialog
        /// title all use it.
        /// </summary>
        public void DoCreate()
        {
            WaitCursor.Show();
            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            ResourceEditViewModel context = new ResourceEditViewModel();
            context.PrepareData();
            ResourceInfoDto dto = new ResourceInfoDto() { VenderId = this.SelectedVender.Id };
           

            // The default working hours are Monday to Friday, 9:00 to 17:00, at the vendor's
            // location; dto.Id is whatever the new DTO holds at construction.
            dto.AddWorkingHour(new TimeSpanInfoDto(dto.Id, SelectedVender.Id, DayOfWeek.Monday, 9, 0, 17, 0) { LocationName = SelectedVender.Name });
            dto.AddWorkingHour(new TimeSpanInfoDto(dto.Id, SelectedVender.Id, DayOfWeek.Tuesday, 9, 0, 17, 0) { LocationName = SelectedVender.Name });
            dto.AddWorkingHour(new TimeSpanInfoDto(dto.Id, SelectedVender.Id, DayOfWeek.Wednesday, 9, 0, 17, 0) { LocationName = SelectedVender.Name });
            dto.AddWorkingHour(new TimeSpanInfoDto(dto.Id, SelectedVender.Id, DayOfWeek.Thursday, 9, 0, 17, 0) { LocationName = SelectedVender.Name });
            dto.AddWorkingHour(new TimeSpanInfoDto(dto.Id, SelectedVender.Id, DayOfWeek.Friday, 9, 0, 17, 0) { LocationName = SelectedVender.Name });

            context.EmployeeResource = dto;
            context.IsAdding = true;
            context.VenderName = SelectedVender.Name;
            // ShowDialog blocks until the dialog closes, so Saved can be read right after it.
            AppContext.Instance.windowManager.ShowDialog(context, null, settings);

            if (context.Saved)
            {
                // Refreshing with the new resource's id selects it once it appears in the reloaded
                // list.
                RefreshData(context.EmployeeResource.Id);
            }
        }

        /// <summary>
        /// The resource is fetched again with Find rather than reusing SelectedDto, so the dialog
        /// edits current data.
        /// </summary>
        public void DoEdit()
        {
            WaitCursor.Show();
            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            ResourceEditViewModel context = new ResourceEditViewModel();
            context.PrepareData();
            ColumnEventResult _eventResult;
            ColumnEvent columnEvent = new ColumnEvent(ColumnEvent.Find);
            columnEvent.Id = SelectedItem.Id;
            _eventResult = (ColumnEventResult)new EventDispatcher().Dispatch(columnEvent, null);
            context.EmployeeResource = _eventResult.Dto;
            context.VenderName = SelectedVender.Name;
            AppContext.Instance.windowManager.ShowDialog(context, null, settings);

            if (context.Saved)
            {
                RefreshData(SelectedItem.Id);
            }
        }

        /// <summary>
        /// A null id falls back to the current selection. The item with the target id is selected,
        /// otherwise the first item, otherwise nothing. For example, with ids A, B, C and target B
        /// the index is 1; with target X it falls to 0.
        /// </summary>
        public void RefreshData(string id)
        {
            WaitCursor.Show();
            string target = id;
            if (target == null && SelectedItem != null)
                target = SelectedItem.Id;

            BindableCollection<ResourceItem> items = new BindableCollection<ResourceItem>();

            ColumnEvent columnEvent;
            ColumnEventResult eventResult;

            // With no vendor the list stays empty, and below the selection becomes null.
            if (SelectedVender != null)
            {
                columnEvent = new ColumnEvent(ColumnEvent.FindAllByVenderId);
                columnEvent.VenderId = SelectedVender.Id;

                eventResult = (ColumnEventResult)new EventDispatcher().Dispatch(columnEvent, null);

                IList<ResourceItem> list = eventResult.Items;
                // Items are sorted by DisplayOrder, so the list shows the order that the move
                // events change.
                foreach (ResourceItem dto in list.OrderBy(x => x.DisplayOrder).ToList())
                {
                    // An item is kept when BelongToVender accepts its VenderId or when the user
                    // holds the R_36_ResourceTab permission.
                    if (BelongToVender(dto.VenderId) || HasPermission(Permission.R_36_ResourceTab))
                    {
                        items.Add(dto);
                    }
                }
            }

            int index = -1;
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].Id.Equals(target))
                {
                    index = i;
                    break;
                }
            }

            if (index < 0 && items.Count > 0)
            {
                index = 0;
            }

            // Items is assigned before SelectedItem, so the selection points into the new
            // collection; setting SelectedItem then starts the detail lookup.
            Items = items;
            SelectedItem = (index < 0 ? null : items[index]);
        }

        /// <summary>
        /// Needs a selected item. Refreshing with the same id keeps it selected at its new
        /// position.
        /// </summary>
        public void DoMoveUp()
        {
            ColumnEvent columnEvent = new ColumnEvent(ColumnEvent.MoveUp);
            columnEvent.Id = _selectedItem.Id;
            new EventDispatcher().Dispatch(columnEvent, null);

            RefreshData(_selectedItem.Id);
        }

        /// <summary>
        /// Same as DoMoveUp, but moves the item the other way.
        /// </summary>
        public void DoMoveDown()
        {
            ColumnEvent columnEvent = new ColumnEvent(ColumnEvent.MoveDown);
            columnEvent.Id = _selectedItem.Id;
            new EventDispatcher().Dispatch(columnEvent, null);
            RefreshData(_selectedItem.Id);
        }

        /// <summary>
        /// No-op: this tab updates itself through RefreshData and selection changes instead.
        /// </summary>
        protected override void RefreshView()
        {
            // DoNothing
        }
    }
}
