/*
 * Builds a menu of product views and refreshes the matching tab whenever one is chosen. Choosing
 * an entry parses its Id into SelectedIndex. The SelectedIndex setter then casts the model at that
 * position in CfgTabModels and reloads it. CfgTabModels must therefore hold the five tab models in
 * menu Id order before any entry is chosen.
 */
using Caliburn.Micro;
using Common;
using Dto;
using AppEvent.Event;
using AppResource;
using MySchedular.Com;
using MySchedular.Util;
using MySchedular.Views;
using System;
using System.ComponentModel.Composition;
using System.Collections.Generic;

namespace MySchedular.ViewModels
{
    /// <summary>
    /// Product management tabs. A coop vender gets only the service tab.
    /// </summary>
    [Export(typeof(ManageShangPinTabViewModel))]
    public class ManageShangPinTabViewModel : ManagedViewModel<ManageShangPinTabView>
    {
        /// <summary>
        /// SelectedIndex reads this store directly; only the CfgTabModels setter raises a change
        /// notice.
        /// </summary>
        private BindableCollection<PropertyChangedBase> _cfgTabModels
        {
            get;
            set;
        }

        protected override void RefreshView() { }
        /// <summary>
        /// The setter changes the caption without raising a change notice.
        /// </summary>
        private string _displayName = SchedulerResource.Title_Manage_ShangPin;
        public override string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                _displayName = value;
            }
        }

        private IList<ComboBoxListItem> _menus;

        public IList<ComboBoxListItem> Menus
        {
            get { return _menus; }
            set
            {
                _menus = value;
                NotifyOfPropertyChange(() => Menus);
            }
        }

        private ComboBoxListItem _selectedMenu;
        public ComboBoxListItem SelectedMenu
        {
            get { return _selectedMenu; }
            set
            {
                _selectedMenu = value;
                // A null selection is announced, but SelectedIndex keeps its last value.
                if (_selectedMenu == null)
                {
                    NotifyOfPropertyChange(() => SelectedMenu);
                    return;
                }
                // Int16.Parse throws on a null or non-numeric Id. The index changes before
                // SelectedMenu is notified.
                SelectedIndex = Int16.Parse(_selectedMenu.Id);                
                // SelectedMenu is announced only after the tab at the new index has reloaded.
                NotifyOfPropertyChange(() => SelectedMenu);
            }
        }

        public BindableCollection<PropertyChangedBase> CfgTabModels
        {
            get { return _cfgTabModels; }
            set
            {
                _cfgTabModels = value;
                NotifyOfPropertyChange(() => CfgTabModels);
            }
        }

        /// <summary>
        /// -1 means no tab has been chosen yet.
        /// </summary>
        private int _selectedIndex = -1;
        /// <summary>
        /// Each selection reloads that tab's data. The casts require CfgTabModels to already hold
        /// the service, product, JinTuiHuo, ItemConvertor and tax models at positions 0 to 4. Any
        /// other index only raises the notice.
        /// </summary>
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                // The notice and wait cursor come before the range checks, so -1 or an index past
                // 4 still raises them.
                _selectedIndex = value;

                NotifyOfPropertyChange(() => SelectedIndex);
                WaitCursor.Show();
                // The vender is set before LoadData so the service tab loads for the current
                // user's vender.
                if (_selectedIndex == 0)
                {
                    ((ServiceTabViewModel)_cfgTabModels[_selectedIndex]).SelectedVender = CurrentUser.Vender;
                    ((ServiceTabViewModel)_cfgTabModels[_selectedIndex]).LoadData();
                }
                if (_selectedIndex == 1)
                {
                    ((ProductTabViewModel)_cfgTabModels[_selectedIndex]).RefreshData(null);
                }
                // Indices 2 and 3 both call DoRefresh(null), on the JinTuiHuo and ItemConvertor
                // models respectively.
                if (_selectedIndex == 2)
                {
                    ((JinTuiHuoTabViewModel)_cfgTabModels[_selectedIndex]).DoRefresh(null);
                }
                // Menu Id "3" parses to 3 and lands here, so only the item convertor model is
                // refreshed.
                if (_selectedIndex == 3)
                {
                    ((ItemConvertorTabViewModel)_cfgTabModels[_selectedIndex]).DoRefresh(null);
                }
                if (_selectedIndex == 4)
                {
                    ((TaxTabViewModel)_cfgTabModels[_selectedIndex]).LoadData(null);
                }
            }
        }
        

        /// <summary>
        /// Each Id must equal the position of its tab in CfgTabModels.
        /// </summary>
        public void Prepare()
        {
            List<ComboBoxListItem> options = new List<ComboBoxListItem>();
            // The service entry is added whatever the vender, so the menu is never empty.
            options.Add(new ComboBoxListItem()
            {
                Id = "0",
                Display = SchedulerResource.Label_Service_ShangPin
            });
            // A coop vender gets only Id "0", so choosing from its menu can only reach the service
            // tab.
            if (!CurrentUser.Vender.IsCoop)
            {
                options.Add(new ComboBoxListItem()
                {
                    Id = "1",
                    Display = SchedulerResource.Label_Regular_ShangPin
                });

                options.Add(new ComboBoxListItem()
                {
                    Id = "2",
                    Display = "进/退货"
                });

                options.Add(new ComboBoxListItem()
                {
                    Id = "3",
                    Display = "商品转换"
                });

                options.Add(new ComboBoxListItem()
                {
                    Id = "4",
                    Display = SchedulerResource.Label_Tax_Cfg
                });
            }
            // Assigning through Menus notifies the view; SelectedMenu and SelectedIndex are left
            // as they were.
            Menus = options;
        }
    }
}
