/*
 * Edit dialog for one payout. It mirrors the item's amount as text and its vendor as a selected
 * location, then saves the item through a PayoutEvent merge. LoadData must run before Item is
 * assigned, because the Item setter searches the location list to preselect the item's vendor. On
 * a successful save Saved is set and the dialog closes.
 */
using Dto;
using MySchedular.Util;
using MySchedular.Views;
using AppResource;
using AppEvent.Event;
using System.ComponentModel.Composition;
using System.Windows.Input;
using Common.Util;
using AppEvent.Result;
using System.Collections.Generic;
using Common;

namespace MySchedular.ViewModels
{
    [Export(typeof(PayoutEditViewModel))]
    public class PayoutEditViewModel : ManagedViewModel<PayoutEditView>
    {
        private string _displayName = SchedulerResource.Msg_Add_Payout;
        /// <summary>
        /// Set true only after a successful merge, so the caller can read it once the dialog
        /// closes.
        /// </summary>
        public bool Saved;
        public bool IsCreating = false;
        public PayoutEditViewModel() : base() { }
        protected override void RefreshView()
        { }

        public override string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        private PayoutDto _item;
        private string _amount;
        private List<ComboBoxListItem> _locations;
        public ComboBoxListItem _selectedLocation;
        /// <summary>
        /// Copies the amount into the editable text and selects the location whose Id equals
        /// VenderId. With no match the previous selection stays. value must not be null.
        /// </summary>
        public PayoutDto Item { 
            get { return _item; } 
            set {
                _item = value;
                NotifyOfPropertyChange(() => Item);
                Amount = _item.Amount.ToString();
                if(!string.IsNullOrEmpty(_item.VenderId)){
                    foreach (var comboBoxListItem in _locations)
                    {
                        if (comboBoxListItem.Id.Equals(_item.VenderId))
                        {
                            SelectedLocation = comboBoxListItem;
                            break;
                        }
                    }
                }
                
            } 
        }
        /// <summary>
        /// Text bound to the input, parsed into the item on each change. null stores zero. Text
        /// that fails to convert leaves the item's amount unchanged, while Amount keeps what was
        /// typed.
        /// </summary>
        public string Amount
        {
            get
            {
                return _amount;
            }
            set
            {
                _amount = value;
                NotifyOfPropertyChange(()=>Amount);
                if (_item != null)
                {
                    if (value == null)
                    {
                        _item.Amount = decimal.Zero;
                    }
                    try
                    {
                        _item.Amount = AppUtil.decimalToCurrency(System.Convert.ToDecimal(value));
                    }
                    catch
                    {

                    }
                }
            }
        }

        public List<ComboBoxListItem> Locations
        {
            get { return _locations; }
            set
            {
                _locations = value;
                NotifyOfPropertyChange(() => Locations);
            }
        }

        /// <summary>
        /// Selecting a location immediately sets the item's VenderId; value must not be null while
        /// an item is loaded.
        /// </summary>
        public ComboBoxListItem SelectedLocation
        {
            get { return _selectedLocation; }
            set
            {
                _selectedLocation = value;
                if (_item != null)
                {
                    _item.VenderId = _selectedLocation.Id;
                }
                NotifyOfPropertyChange(() => SelectedLocation);
            }
        }

        /// <summary>
        /// Users with VenderCfg_Edit permission get every configured vendor. Others get only their
        /// own vendor, so it is the only location they can pick.
        /// </summary>
        public void LoadData()
        {
            //load drop down items

            var result = new EventDispatcher().Dispatch(new VenderCfgEvent(VenderCfgEvent.GetAll)) as VenderCfgEventResult;
            List<ComboBoxListItem> locations = new List<ComboBoxListItem>();
            if (HasPermission(Permission.VenderCfg_Edit))
            {
                foreach (var venderCfgDto in result.Items)
                {
                    locations.Add(new ComboBoxListItem { Id = venderCfgDto.Id, Display = venderCfgDto.Name });
                }
            }
            else
            {
                locations.Add(new ComboBoxListItem { Id = CurrentUser.Vender.Id, Display = CurrentUser.Vender.Name });
            }
            Locations = locations;
        }

        public void DoSave()
        {
            WaitCursor.Show();
            // Applies the same currency conversion as the Amount setter, so an amount that was
            // never edited is converted too.
            Item.Amount = AppUtil.decimalToCurrency(Item.Amount);
            // This falls back to the selected location when the item has none; with neither, the
            // save is refused.
            if (string.IsNullOrEmpty(Item.VenderId))
            {
                if (SelectedLocation == null)
                {
                    PopUpUtil.Error(SchedulerResource.Msg_Please_Select + " " + SchedulerResource.C_Location);
                    return;
                }
                Item.VenderId = SelectedLocation.Id;
            }
            PayoutEvent e = new PayoutEvent(PayoutEvent.Merge)
            {
                Item = Item,
            };
            var result = new EventDispatcher().Dispatch(e);
            if (!result.Success)
            {
                PopUpUtil.Error(result.Msg);
                return;
            }

            Saved = true;
            TryClose();
        }

        public void DoCancel()
        {
            TryClose();
        }

        /// <summary>
        /// Escape closes without saving; Return runs the full save, including its location check.
        /// </summary>
        public void PreviewKeyUp(KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
            {
                DoCancel();
            }
            if (e.Key.Equals(Key.Return))
            {
                DoSave();
            }
        }

    }
}
