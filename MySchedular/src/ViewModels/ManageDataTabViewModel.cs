/*
 * Backs the data backup tab. It lists stored backups, removes or restores the selected one, and
 * edits the automatic backup settings. Prepare must run first, because it fills the menu,
 * interval, hour and minute lists that SelectedMenuIndex, SelectedMenu and the Cfg setter index
 * into. Backups are fetched on a worker task and copied into Items on the UI thread, keeping the
 * selection by Id. Assigning Cfg maps its stored interval, hour and minute strings onto matching
 * list entries, and the Selected setters write back into that same BkCfg, so the combo boxes and
 * the config object stay in step.
 */
using Caliburn.Micro;
using Dto;
using MySchedular.Util;
using AppResource;
using AppEvent.Event;
using AppEvent.Result;
using MySchedular.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using Common.Util;
using System.Windows;

namespace MySchedular.ViewModels
{
    [Export(typeof(ManageDataTabViewModel))]
    public class ManageDataTabViewModel : ManagedViewModel<ManageDataTabView>
    {
        private String _displayName = "数据备份和设置";
        public ManageDataTabViewModel():base(){ }
        /// <summary>
        /// Empty, so nothing here reacts to the base class's refresh request.
        /// </summary>
        protected override void RefreshView() {
           
        }
        public override string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }
        
        private BindableCollection<DbBkItem> _items;
        private DbBkItem _selectedItem;
        private IList<ComboBoxListItem> _menus;
        private ComboBoxListItem _selectedMenu;
        /// <summary>
        /// Settings being edited; the interval, hour and minute Selected setters write into this
        /// same instance.
        /// </summary>
        private BkCfg _cfg;
        /// <summary>
        /// Holds the same BkCfg that was assigned to Cfg; here it is read only to supply BkInfo.
        /// </summary>
        private BkCfg _bkInfoCfg;
        /// <summary>
        /// Interval options whose Ids are minutes, filled by Prepare.
        /// </summary>
        private List<ComboBoxListItem> _bkintervals;
        private ComboBoxListItem _selectedBkInterval;
        private List<ComboBoxListItem> _hourOptions;
        private ComboBoxListItem _selectedHourOption;
        private List<ComboBoxListItem> _minOptions;
        private ComboBoxListItem _selectedMinOption;
       
        /// <summary>
        /// Loads backups off the UI thread, then builds a fresh collection on the UI thread because
        /// Items is bound to the view. A failed result shows its message and leaves Items and
        /// SelectedItem as they were.
        /// </summary>
        private void refreshItems(){
            Task.Factory.StartNew(() =>
            {
                AppInfoEvent e = new AppInfoEvent(AppInfoEvent.GetBackups);
                var result = new EventDispatcher().Dispatch(e) as AppInfoEventResult;
                if (!result.Success)
                {
                    PopUpUtil.Error(result.Msg);
                    return;
                }
                // Invoke blocks the worker task until the UI thread has rebuilt Items and chosen
                // SelectedItem.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // A new collection replaces the old one instead of clearing it, so the view
                    // rebinds once through the Items change notice.
                    Items = new BindableCollection<DbBkItem>();
                    foreach (var dbBkItem in result.BkItems)
                    {
                        Items.Add(dbBkItem);
                    }
                    //try to find the original item then set this item to new instance
                    if (SelectedItem != null)
                    {
                        // Matching is by Id because the refreshed list holds new instances. If the
                        // old Id no longer exists, the first item is selected, or nothing when the
                        // list is empty.
                        foreach (var dbBkItem in Items)
                        {
                            if (dbBkItem.Id.Equals(SelectedItem.Id))
                            {
                                SelectedItem = dbBkItem;
                                // Returns from the UI lambda only, which skips the first-item
                                // fallback below.
                                return;
                            }
                        }

                        SelectedItem = Items.Count > 0 ? Items[0] : null;
                    }
                    else
                    {
                        //if nothing selcted before , simply select the first 
                        SelectedItem = Items.Count > 0 ? Items[0] : null;
                    }
                }));
                
            });
        }
       
        public BindableCollection<DbBkItem> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                NotifyOfPropertyChange(()=>Items);
            }
        }

        /// <summary>
        /// Target of DoRemove and DoRestore; while it is null both of them skip their dispatch.
        /// </summary>
        public DbBkItem SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                NotifyOfPropertyChange(()=>SelectedItem);
            }
        }

        /// <summary>
        /// Shows the wait cursor and dispatches nothing; SelectedMenu calls it whenever the backup
        /// menu entry is chosen.
        /// </summary>
        public void DoRefresh(){
            WaitCursor.Show();
        }

        public void DoBackup(){
            WaitCursor.Show();
            PopUpUtil.YesOrNo("数据备份期间，请确认所有用户停止事务性操作,是否继续?");
        }

        /// <summary>
        /// Deletes the selected backup after confirmation, then reloads the list. With no selection
        /// it only reloads. Cancelling or a failed delete returns before the reload, so the shown
        /// list stays as it was.
        /// </summary>
        public void DoRemove(){
            if (SelectedItem != null)
            {
                if (!PopUpUtil.YesOrNo(SchedulerResource.Msg_ConfirmToRemove))
                    return;
                // The backup is identified to the dispatcher only by its Id.
                AppInfoEvent e = new AppInfoEvent(AppInfoEvent.DeleteBkItemById) { BkItemId = SelectedItem.Id };
                var result = new EventDispatcher().Dispatch(e);
                if (!result.Success)
                {
                    PopUpUtil.Error(result.Msg);
                    return;
                }
            }
            refreshItems();
        }

        /// <summary>
        /// Restores the selected backup after a warning that current data will be overwritten.
        /// Nothing happens with no selection, and the list is not reloaded afterwards.
        /// </summary>
        public void DoRestore(){
            if (SelectedItem != null)
            {
                if(!PopUpUtil.YesOrNo("警告，恢复所选数据会导致当前数据被覆盖，是否继续?"))
                    return;
                WaitCursor.Show();
                AppInfoEvent e = new AppInfoEvent(AppInfoEvent.DoRestore) { BkItemId = SelectedItem.Id };
                var result = new EventDispatcher().Dispatch(e) as AppInfoEventResult;
                if (!result.Success)
                {
                    PopUpUtil.Error(result.Msg);
                    return;
                }
            }
        }
        #region setting

        public IList<ComboBoxListItem> Menus
        {
            get { return _menus; }
            set
            {
                _menus = value;
                NotifyOfPropertyChange(() => Menus);
            }
        }

        /// <summary>
        /// Switches the tab control to the index given by the menu's Id, so each Id must be a valid
        /// tab index. "0" selects the backup tab and calls DoRefresh. "1" selects settings and
        /// calls DoRefreshCfg only while Cfg is still null, so later visits don't reload it.
        /// </summary>
        public ComboBoxListItem SelectedMenu
        {
            get { return _selectedMenu; }
            set
            {
                _selectedMenu = value;
                NotifyOfPropertyChange(() => SelectedMenu);
                // A null selection changes neither the tab nor anything else.
                if (_selectedMenu == null) return;
                // Convert.ToInt16 throws on an Id that is not a number.
                ThisView.tabs.SelectedIndex = Convert.ToInt16(_selectedMenu.Id);
                WaitCursor.Show();
                
                if (_selectedMenu.Id.Equals("0"))
                {
                    DoRefresh();
                }
                
                if (_selectedMenu.Id.Equals("1") && Cfg == null)
                {
                    DoRefreshCfg();
                }
            }
        }
        /// <summary>
        /// Write-only index entry point. Prepare must have filled Menus, and an index outside 0..1
        /// throws.
        /// </summary>
        public int SelectedMenuIndex
        {
            set
            {
                SelectedMenu = _menus[value];
            }
        }
        /// <summary>
        /// Builds every option list. It must run before Cfg or SelectedMenuIndex is set. The
        /// interval defaults to the first entry, while hour and minute stay unselected until a Cfg
        /// is assigned.
        /// </summary>
        public void Prepare()
        {
            var menus = new List<ComboBoxListItem>();
            menus.Add(new ComboBoxListItem{Id="0",Display="数据备份"});
            menus.Add(new ComboBoxListItem { Id = "1", Display = "设置" });
            Menus = menus;

            var bkIntervals = new List<ComboBoxListItem>();
            // Ids are minutes and the display is hours: "60" shows as every 1 hour, "240" as every
            // 4, "2880" as every 48.
            bkIntervals.Add(new ComboBoxListItem { Id = "60", Display = string.Format(SchedulerResource.Msg_EveryXHour,"1") });
            bkIntervals.Add(new ComboBoxListItem { Id = "240", Display = string.Format(SchedulerResource.Msg_EveryXHour, "4") });
            bkIntervals.Add(new ComboBoxListItem { Id = "720", Display = string.Format(SchedulerResource.Msg_EveryXHour, "12") });
            bkIntervals.Add(new ComboBoxListItem { Id = "1440", Display = string.Format(SchedulerResource.Msg_EveryXHour, "24") });
            bkIntervals.Add(new ComboBoxListItem { Id = "2880", Display = string.Format(SchedulerResource.Msg_EveryXHour, "48") });
            BkIntervals = bkIntervals;
            // Cfg is normally still null at this point, so this default is not written into any
            // config.
            SelectedBkInterval = bkIntervals[0];
            
            var hourOptions = new List<ComboBoxListItem>();
            hourOptions.Add(new ComboBoxListItem { Id = "00", Display = "00" });
            hourOptions.Add(new ComboBoxListItem { Id = "01", Display = "01" });
            hourOptions.Add(new ComboBoxListItem { Id = "02", Display = "02" });
            hourOptions.Add(new ComboBoxListItem { Id = "03", Display = "03" });
            hourOptions.Add(new ComboBoxListItem { Id = "04", Display = "04" });
            hourOptions.Add(new ComboBoxListItem { Id = "05", Display = "05" });
            hourOptions.Add(new ComboBoxListItem { Id = "06", Display = "06" });
            hourOptions.Add(new ComboBoxListItem { Id = "07", Display = "07" });
            hourOptions.Add(new ComboBoxListItem { Id = "08", Display = "08" });
            hourOptions.Add(new ComboBoxListItem { Id = "09", Display = "09" });
            hourOptions.Add(new ComboBoxListItem { Id = "10", Display = "10" });
            hourOptions.Add(new ComboBoxListItem { Id = "11", Display = "11" });
            hourOptions.Add(new ComboBoxListItem { Id = "12", Display = "12" });
            hourOptions.Add(new ComboBoxListItem { Id = "13", Display = "13" });
            hourOptions.Add(new ComboBoxListItem { Id = "14", Display = "14" });
            hourOptions.Add(new ComboBoxListItem { Id = "15", Display = "15" });
            hourOptions.Add(new ComboBoxListItem { Id = "16", Display = "16" });
            hourOptions.Add(new ComboBoxListItem { Id = "17", Display = "17" });
            hourOptions.Add(new ComboBoxListItem { Id = "18", Display = "18" });
            hourOptions.Add(new ComboBoxListItem { Id = "19", Display = "19" });
            hourOptions.Add(new ComboBoxListItem { Id = "20", Display = "20" });
            hourOptions.Add(new ComboBoxListItem { Id = "21", Display = "21" });
            hourOptions.Add(new ComboBoxListItem { Id = "22", Display = "22" });
            hourOptions.Add(new ComboBoxListItem { Id = "23", Display = "23" });
            HourOptions = hourOptions;

            var minOptions = new List<ComboBoxListItem>();
            // Minutes step by ten, so a stored minute such as "15" has no entry and falls back to
            // "00" once Cfg is assigned.
            minOptions.Add(new ComboBoxListItem { Id = "00", Display = "00" });
            minOptions.Add(new ComboBoxListItem { Id = "10", Display = "10" });
            minOptions.Add(new ComboBoxListItem { Id = "20", Display = "20" });
            minOptions.Add(new ComboBoxListItem { Id = "30", Display = "30" });
            minOptions.Add(new ComboBoxListItem { Id = "40", Display = "40" });
            minOptions.Add(new ComboBoxListItem { Id = "50", Display = "50" });
            MinOptions = minOptions;
        }
        /// <summary>
        /// Aligns the three combo boxes with the assigned config's stored strings. value must not
        /// be null and Prepare must have run, since _cfg and each list's first entry are read. A
        /// stored value missing from its list selects the first entry. Because the Selected setters
        /// write back, the config itself changes: an AutoBkInterval of "300" becomes "60".
        /// </summary>
        public BkCfg Cfg
        {
            get { return _cfg; }
            set
            {
                _cfg = value;
                NotifyOfPropertyChange(() => Cfg);
                // The first entry is the fallback when no Id matches.
                var intervalOption = BkIntervals[0];
                foreach (var comboBoxListItem in BkIntervals)
                {
                    if (comboBoxListItem.Id.Equals(_cfg.AutoBkInterval))
                    {
                        intervalOption = comboBoxListItem;
                        break;
                    }
                }
                SelectedBkInterval = intervalOption;

                var hourOption = this.HourOptions[0];
                foreach (var comboBoxListItem in HourOptions)
                {
                    if (comboBoxListItem.Id.Equals(Cfg.AutoBkHour))
                    {
                        hourOption = comboBoxListItem;
                        break;
                    }
                }
                SelectedHourOption = hourOption;
                
                var minOption = this.MinOptions[0];
                foreach (var comboBoxListItem in MinOptions)
                {
                    if (comboBoxListItem.Id.Equals(Cfg.AutoBkMinue))
                    {
                        minOption = comboBoxListItem;
                        break;
                    }
                }
                SelectedMinOption = minOption;

                // These getters all read Cfg, so the view is told to re-read them for the new
                // config.
                NotifyOfPropertyChange(()=>AutoBkEnabled);
                NotifyOfPropertyChange(() => SelectedBkInterval);
                NotifyOfPropertyChange(() => UseFixedAutoBk);
                NotifyOfPropertyChange(() => UseIntervalAutoBk);
                NotifyOfPropertyChange(() => AutoBkByInterval);
                NotifyOfPropertyChange(() => AutoBkFixed);
                NotifyOfPropertyChange(()=>BkPath);

                // Points BkInfoCfg at the same instance, which raises the change notice for
                // BkInfo.
                BkInfoCfg = value;
            }
        }

        /// <summary>
        /// Returns an empty string when there is no config or path. Otherwise it returns the path
        /// with only its first underscore doubled, so "D:\bk_data" yields "D:\bk__data".
        /// </summary>
        public string BkPath
        {
            get
            {
                if (Cfg == null || Cfg.BkPath == null)
                {
                    return "";
                }
                else
                {
                    return Cfg.BkPath.ReplaceFirst("_", "__");
                }
            }
        }

        public BkCfg BkInfoCfg
        {
            get
            {
                return _bkInfoCfg;
            }
            set
            {
                _bkInfoCfg = value;
                NotifyOfPropertyChange(() => BkInfo);
            }
        }

        /// <summary>
        /// Empty string when no config has been assigned, otherwise the config's Info text.
        /// </summary>
        public String BkInfo
        {
            get
            {
                if (_bkInfoCfg != null)
                {
                    return _bkInfoCfg.Info;
                }
                return "";
            }
        }

        public List<ComboBoxListItem> BkIntervals
        {
            get { return _bkintervals; }
            set
            {
                _bkintervals = value;
                NotifyOfPropertyChange(() => BkIntervals);
            }
        }

        /// <summary>
        /// Writes the chosen Id straight into Cfg.AutoBkInterval, so picking an entry edits the
        /// config in place. value must not be null once Cfg is set.
        /// </summary>
        public ComboBoxListItem SelectedBkInterval
        {
            get
            {
                return _selectedBkInterval;
            }
            set
            {
                _selectedBkInterval = value;
                NotifyOfPropertyChange(() => SelectedBkInterval);
                if (Cfg != null)
                {
                    Cfg.AutoBkInterval = _selectedBkInterval.Id;
                }
            }
        }
        
        /// <summary>
        /// False without a config. The setter needs Cfg assigned because it writes _cfg directly,
        /// and it refreshes the two derived flags that depend on it.
        /// </summary>
        public bool AutoBkEnabled{
            get { return Cfg != null && Cfg.AutoBkEnabled; }
            set {
                _cfg.AutoBkEnabled = value;
                NotifyOfPropertyChange(() => AutoBkEnabled);
                NotifyOfPropertyChange(() => UseFixedAutoBk);
                NotifyOfPropertyChange(() => UseIntervalAutoBk);
            }
        }

        /// <summary>
        /// Any method other than "FIXED", including null, counts as interval. Setting false leaves
        /// AutoBkMethod unchanged; only true writes "INTERVAL".
        /// </summary>
        public bool AutoBkByInterval
        {
            get
            {
                if (Cfg == null)
                {
                    return false;
                }
                return !"FIXED".Equals(Cfg.AutoBkMethod);
            }
            set {
                if (Cfg == null)
                { return; }
                if (value)
                {
                    Cfg.AutoBkMethod = "INTERVAL";
                }
                NotifyOfPropertyChange(() => UseFixedAutoBk);
                NotifyOfPropertyChange(() => UseIntervalAutoBk);
            }
        }

        /// <summary>
        /// Mirror of AutoBkByInterval: only true writes "FIXED", and once Cfg is set exactly one of
        /// the two getters returns true.
        /// </summary>
        public bool AutoBkFixed
        {
            get
            {
                if (Cfg == null)
                {
                    return false;
                }
                return "FIXED".Equals(Cfg.AutoBkMethod);
            }
            set
            {
                if (Cfg == null)
                { return; }
                if (value)
                {
                    Cfg.AutoBkMethod = "FIXED";
                }
                NotifyOfPropertyChange(() => UseFixedAutoBk);
                NotifyOfPropertyChange(() => UseIntervalAutoBk);
            }
        }

        /// <summary>
        /// True only when automatic backup is enabled and the method is fixed; UseIntervalAutoBk is
        /// its complement under the same condition, so at most one of them is true.
        /// </summary>
        public bool UseFixedAutoBk
        {
            get { return AutoBkEnabled && AutoBkFixed; }
        }

        public bool UseIntervalAutoBk
        {
            get { return AutoBkEnabled && !AutoBkFixed; }
        }

        public List<ComboBoxListItem> HourOptions
        {
            get { return _hourOptions; }
            set
            {
                _hourOptions = value;
                NotifyOfPropertyChange(() => HourOptions);
            }
        }
        /// <summary>
        /// Ignores null and a missing Cfg; otherwise it writes the Id, for example "07", into
        /// Cfg.AutoBkHour.
        /// </summary>
        public ComboBoxListItem SelectedHourOption
        {
            get{
                return _selectedHourOption;
            }
            set
            {
                _selectedHourOption = value;
                NotifyOfPropertyChange(() => SelectedHourOption);
                if (Cfg != null && _selectedHourOption != null) { Cfg.AutoBkHour = _selectedHourOption.Id; }
            }
        }

        public List<ComboBoxListItem> MinOptions
        {
            get { return _minOptions; }
            set
            {
                _minOptions = value;
                NotifyOfPropertyChange(() => MinOptions);
            }
        }

        /// <summary>
        /// Same write-back as the hour option, into Cfg.AutoBkMinue.
        /// </summary>
        public ComboBoxListItem SelectedMinOption
        {
            get
            {
                return _selectedMinOption;
            }
            set
            {
                _selectedMinOption = value;
                NotifyOfPropertyChange(() => SelectedMinOption);
                if (Cfg != null && _selectedMinOption != null) { Cfg.AutoBkMinue = _selectedMinOption.Id; }
            }
        }

        /// <summary>
        /// Shows the wait cursor; nothing is dispatched and Cfg is not sent anywhere.
        /// </summary>
        public void DoSaveCfg()
        {
            WaitCursor.Show();
        }
        /// <summary>
        /// Shows the wait cursor only. SelectedMenu calls it when the settings tab opens with no
        /// config, and Cfg stays null afterwards.
        /// </summary>
        public void DoRefreshCfg()
        {
            WaitCursor.Show();
        }
        #endregion
    }
}
