/*
 * Drives an account, role and permission tab panel from a three-item menu. Prepare fills Menus
 * with entries whose Ids are "0", "1" and "2". Choosing an entry through SelectedMenu, or by
 * position through SelectedMenuIndex, sets SelectedIndex to the matching tab position and raises a
 * change notification. SelectedIndex starts at -1, so no tab is selected until a menu entry is
 * chosen. CfgTabModels holds the tab view models. Prepare must run before SelectedMenuIndex is
 * set, because that setter indexes into Menus.
 */
using Caliburn.Micro;
using Dto;
using MySchedular.Com;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace MySchedular.ViewModels
{
    [Export(typeof(ManageAccountTabViewModel))]
    public class ManageAccountTabViewModel : ManagedViewModel<Views.ManageAccountTabView>
    {

        /// <summary>
        /// Starts with the localized title; the setter stores a new name without raising a change
        /// notification.
        /// </summary>
        private string _displayName = AppResource.SchedulerResource.Title_Manage_Account;
        // Name to be displayed for this viewmodel
        public override string DisplayName
        {
            get => _displayName;
            set => _displayName = value;
        }

        #region Right Tabs Selection

        /// <summary>
        /// Private wrapper over _cfgTabModelsValue, so CfgTabModels reads and writes that field
        /// through it.
        /// </summary>
        private BindableCollection<PropertyChangedBase> _cfgTabModels
        {
            get => _cfgTabModelsValue;
            set => _cfgTabModelsValue = value;
        }

        public BindableCollection<PropertyChangedBase> CfgTabModels
        {
            get => _cfgTabModels;
            set
            {
                _cfgTabModels = value;
                NotifyOfPropertyChange(() => CfgTabModels);
            }
        }

        private int _selectedIndex = -1;
        public int SelectedIndex
        {
            get => _selectedIndex;
            set
            {
                _selectedIndex = value;
                NotifyOfPropertyChange(() => SelectedIndex);
            }
        }

        private void SelectAccount()
        {
            SelectedIndex = 0;
        }


        private void SelectRoles()
        {
            SelectedIndex = 1;
        }

        private void SelectPermission()
        {
            SelectedIndex = 2;
        }

        #endregion

        private IList<ComboBoxListItem> _menus;
        private ComboBoxListItem _selectedMenu;
        private BindableCollection<PropertyChangedBase> _cfgTabModelsValue;

        public IList<ComboBoxListItem> Menus
        {
            get => _menus;
            set
            {
                _menus = value;
                NotifyOfPropertyChange(() => Menus);
            }
        }

        public ComboBoxListItem SelectedMenu
        {
            get => _selectedMenu;
            set
            {
                _selectedMenu = value;
                NotifyOfPropertyChange(() => SelectedMenu);
                // A null selection still raises the notification above, but it skips the wait
                // cursor and leaves SelectedIndex unchanged.
                if (_selectedMenu == null) return;

                Util.WaitCursor.Show();
                // Menu Ids map to tab indexes. An Id other than "0" to "2" leaves the selection
                // unchanged.
                if (_selectedMenu.Id.Equals("0"))
                    this.SelectAccount();
                if (_selectedMenu.Id.Equals("1"))
                    this.SelectRoles();
                if (_selectedMenu.Id.Equals("2"))
                    this.SelectPermission();
            }
        }

        public int SelectedMenuIndex
        {
            set
            {
                // Example: after Prepare, value 1 picks the entry with Id "1", which calls
                // SelectRoles and sets SelectedIndex to 1. An index outside 0 to 2 throws from the
                // list, and a null Menus throws before any change.
                this.SelectedMenu = _menus[value];
            }
        }

        public void Prepare()
        {
            var menus = new List<ComboBoxListItem>();
            menus.Add(new ComboBoxListItem
            {
                Id = "0",
                Display = AppResource.SchedulerResource.Label_Manage_Account
            });
            menus.Add(new ComboBoxListItem
            {
                Id = "1",
                Display = AppResource.SchedulerResource.Label_Manage_Role
            });
            menus.Add(new ComboBoxListItem
            {
                Id = "2",
                Display = AppResource.SchedulerResource.Label_Manage_Permission
            });
            // Assigning through the property raises the Menus notification; each call builds a
            // fresh list that replaces the previous one.
            this.Menus = menus;
        }

        protected override void RefreshView()
        {
           
        }        
    }
}
