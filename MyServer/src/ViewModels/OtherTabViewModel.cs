/*
 * Backs the settings tab for automatic backups and the license summary, keeping the combo
 * selections and the ServerCfg held in Cfg in sync. LoadData must run before Cfg is assigned,
 * because the Cfg setter reads the first item of BkIntervals, HourOptions and MinOptions. Each
 * Selected* setter writes the chosen Id back into Cfg, so assigning Cfg also replaces a stored
 * value that matches no option with that list's first Id. The backup-path and method properties
 * read and write Cfg directly, and DoSave persists it, publishes it to AppContext and then calls
 * Start on the backup runner.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using AppResource;
using Caliburn.Micro;
using Common.Util;
using Dto;
using MyServer.Com;
using AppContext = MyServer.Com.AppContext;
using MyServer.Serv;
using MyServer.Util;
using MyServer.Views;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;

namespace MyServer.ViewModels {
    [Export(typeof (OtherTabViewModel))]
    public class OtherTabViewModel : Screen {
        private ServerCfgService serverCfgService = new ServerCfgService();
        private ServerCfg _cfg;

        /// <summary>
        /// The setter stores the new config first, so the Selected* setters below see a non-null
        /// Cfg and write their matched or fallback Id straight back into it.
        /// </summary>
        public ServerCfg Cfg {
            get { return _cfg; }
            set {
                _cfg = value;
                NotifyOfPropertyChange(() => Cfg);

                // The first option is the fallback. A stored interval of "30" matches nothing, so
                // "60" is selected and written back into Cfg.AutoBkInterval.
                var sel = BkIntervals[0];
                foreach (ComboBoxListItem item in BkIntervals) {
                    if (item.Id.Equals(_cfg.AutoBkInterval)) {
                        sel = item;
                        break;
                    }
                }
                SelectedBkInterval = sel;

                var hourSel = HourOptions[0];
                foreach (ComboBoxListItem item in HourOptions) {
                    // Hour Ids are zero-padded, so a stored hour of 7 or "7" does not equal "07"
                    // and falls back to "00".
                    if (item.Id.Equals(Cfg.AutoBkHour)) {
                        hourSel = item;
                        break;
                    }
                }
                SelectedHourOption = hourSel;

                var minSel = MinOptions[0];
                foreach (ComboBoxListItem item in MinOptions) {
                    // Minutes are offered only in steps of ten. A stored "15" falls back to "00",
                    // which is then written into Cfg.AutoBkMinue.
                    if (item.Id.Equals(Cfg.AutoBkMinue)) {
                        minSel = item;
                        break;
                    }
                }
                SelectedMinOption = minSel;

                // These properties are computed from Cfg and hold no field of their own, so they
                // must be raised by hand whenever the config object is replaced.
                NotifyOfPropertyChange(() => AutoBkEnabled);
                NotifyOfPropertyChange(() => BkPath);
                NotifyOfPropertyChange(() => SelectedBkInterval);
                NotifyOfPropertyChange(() => UseFixedAutoBk);
                NotifyOfPropertyChange(() => UseIntervalAutoBk);
            }
        }

        /// <summary>
        /// The dialog is modal, so ProductName is refreshed only after it closes and shows any
        /// change made to the license.
        /// </summary>
        public void ChangeLicense() {
            var licenseVm = new LicenseViewModel();
            licenseVm.LoadData();
            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            var manager = AppContext.Instance.windowManager;
            manager.ShowDialog(licenseVm, null, settings);
            NotifyOfPropertyChange(()=>ProductName);
        }


        public string ProductName {
            // Puts each licensed product on its own line, joined with CRLF.
            get { return string.Join("\r\n", LicenseManager.Instance.Products); }
        }


        /// <summary>
        /// Order matters: the config is written through the service before the app-wide copy in
        /// AppContext is replaced, and the backup runner is started only after both.
        /// </summary>
        public void DoSave() {
            WaitCursor.Show();
            serverCfgService.Update(Cfg);
            AppContext.Instance.serverCfg = Cfg;
            PopUpUtil.Info(SchedulerResource.Msg_C_Saved);

            AppContext.Instance.bkRunner.Start();
        }

        public void LoadData() {
            List<ComboBoxListItem> list = new List<ComboBoxListItem>();
            // Ids are in minutes and the labels are in hours. For example, "240" is 4 × 60 and is
            // shown as every 4 hours.
            list.Add(new ComboBoxListItem {Id = "60", Display = string.Format(SchedulerResource.Msg_EveryXHour, "1")});
            list.Add(new ComboBoxListItem {Id = "240", Display = string.Format(SchedulerResource.Msg_EveryXHour, "4")});
            list.Add(new ComboBoxListItem {Id = "720", Display = string.Format(SchedulerResource.Msg_EveryXHour, "12")});
            list.Add(new ComboBoxListItem {Id = "1440", Display = string.Format(SchedulerResource.Msg_EveryXHour, "24")});
            list.Add(new ComboBoxListItem {Id = "2880", Display = string.Format(SchedulerResource.Msg_EveryXHour, "48")});
            BkIntervals = list;
            // If Cfg is still null here, the setter stores the selection but writes nothing into a
            // config.
            SelectedBkInterval = list[0];

            List<ComboBoxListItem> list1 = new List<ComboBoxListItem>();
            // Hour Ids are two-digit strings from "00" to "23", and each label matches its Id.
            list1.Add(new ComboBoxListItem {Id = "00", Display = "00"});
            list1.Add(new ComboBoxListItem {Id = "01", Display = "01"});
            list1.Add(new ComboBoxListItem {Id = "02", Display = "02"});
            list1.Add(new ComboBoxListItem {Id = "03", Display = "03"});
            list1.Add(new ComboBoxListItem {Id = "04", Display = "04"});
            list1.Add(new ComboBoxListItem {Id = "05", Display = "05"});
            list1.Add(new ComboBoxListItem {Id = "06", Display = "06"});
            list1.Add(new ComboBoxListItem {Id = "07", Display = "07"});
            list1.Add(new ComboBoxListItem {Id = "08", Display = "08"});
            list1.Add(new ComboBoxListItem {Id = "09", Display = "09"});
            list1.Add(new ComboBoxListItem {Id = "10", Display = "10"});
            list1.Add(new ComboBoxListItem {Id = "11", Display = "11"});
            list1.Add(new ComboBoxListItem {Id = "12", Display = "12"});
            list1.Add(new ComboBoxListItem {Id = "13", Display = "13"});
            list1.Add(new ComboBoxListItem {Id = "14", Display = "14"});
            list1.Add(new ComboBoxListItem {Id = "15", Display = "15"});
            list1.Add(new ComboBoxListItem {Id = "16", Display = "16"});
            list1.Add(new ComboBoxListItem {Id = "17", Display = "17"});
            list1.Add(new ComboBoxListItem {Id = "18", Display = "18"});
            list1.Add(new ComboBoxListItem {Id = "19", Display = "19"});
            list1.Add(new ComboBoxListItem {Id = "20", Display = "20"});
            list1.Add(new ComboBoxListItem {Id = "21", Display = "21"});
            list1.Add(new ComboBoxListItem {Id = "22", Display = "22"});
            list1.Add(new ComboBoxListItem {Id = "23", Display = "23"});
            HourOptions = list1;


            List<ComboBoxListItem> listMin = new List<ComboBoxListItem>();
            // There are six minute slots, from "00" to "50" in steps of ten.
            listMin.Add(new ComboBoxListItem {Id = "00", Display = "00"});
            listMin.Add(new ComboBoxListItem {Id = "10", Display = "10"});
            listMin.Add(new ComboBoxListItem {Id = "20", Display = "20"});
            listMin.Add(new ComboBoxListItem {Id = "30", Display = "30"});
            listMin.Add(new ComboBoxListItem {Id = "40", Display = "40"});
            listMin.Add(new ComboBoxListItem {Id = "50", Display = "50"});
            MinOptions = listMin;
        }

        public List<ComboBoxListItem> BkIntervals {
            get { return _bkintervals; }
            set {
                _bkintervals = value;
                NotifyOfPropertyChange(() => BkIntervals);
            }
        }

        private List<ComboBoxListItem> _bkintervals;
        private ComboBoxListItem _selectedBkInterval;

        public ComboBoxListItem SelectedBkInterval {
            get { return _selectedBkInterval; }
            set {
                _selectedBkInterval = value;
                NotifyOfPropertyChange(() => SelectedBkInterval);
                // The guard skips the write before a config exists, or when the selection is
                // cleared to null.
                if (Cfg != null && _selectedBkInterval != null) Cfg.AutoBkInterval = _selectedBkInterval.Id;
            }
        }

        /// <summary>
        /// Opens a fixed web address. A non-null result from OpenUrl is treated as a message and
        /// shown to the user.
        /// </summary>
        public void Trial() {
            string url = "http://www.vendor.example/quavovik/trial";
            string fail = AppUtil.OpenUrl(url);
            if (fail != null) PopUpUtil.Info(fail);
        }


        public bool AutoBkEnabled {
            // Reads as false while no config is loaded.
            get { return Cfg != null && Cfg.AutoBkEnabled; }
            set {
                // Writes through _cfg, so this setter needs Cfg to be assigned first.
                _cfg.AutoBkEnabled = value;
                NotifyOfPropertyChange(() => AutoBkEnabled);
                // Enabling auto backup without a folder sets a prompt. Otherwise the message is
                // reset to a single space rather than to an empty string.
                if (AutoBkEnabled == true && string.IsNullOrEmpty(Cfg.BkPath)) {
                    BkPathErrMsg = SchedulerResource.Msg_SelectDefaultBkPath;
                }
                else {
                    BkPathErrMsg = " ";
                }
                
                // The fixed and interval options both depend on the enabled flag, so both are
                // raised here.
                NotifyOfPropertyChange(() => UseFixedAutoBk);
                NotifyOfPropertyChange(() => UseIntervalAutoBk);
            }
        }


        public void SelectBkPath() {
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            dialog.Description = SchedulerResource.Msg_App_SaveBackupTo;
            var result = dialog.ShowDialog();
            // Cancel leaves the current path alone. Any other result assigns through BkPath so the
            // folder is validated.
            if (result == System.Windows.Forms.DialogResult.Cancel) {
                return;
            }
            var path = dialog.SelectedPath;
            BkPath = path;
        }

        public string BkPath {
            // Reads Cfg with no null check, so a config must be loaded before this is bound.
            get { return Cfg.BkPath; }
            set {
                Cfg.BkPath = value;
                NotifyOfPropertyChange(() => BkPath);
                // The error is cleared first. An empty path counts as an error only when auto
                // backup is enabled, and a non-empty path must pass the writability check.
                BkPathErrMsg = " ";
                if (string.IsNullOrEmpty(Cfg.BkPath)) {
                    if (AutoBkEnabled == true) BkPathErrMsg = SchedulerResource.Msg_SelectDefaultBkPath;
                }
                else {
                    if (!FileUtil.CheckDirectoryWritable(Cfg.BkPath)) {
                        BkPathErrMsg = SchedulerResource.ErrMsg_Dir_NotAccessable;
                    }
                }
            }
        }

        private string _bkPathErrMsg;

        public string BkPathErrMsg {
            get { return _bkPathErrMsg; }
            set {
                _bkPathErrMsg = value;
                NotifyOfPropertyChange(() => BkPathErrMsg);
            }
        }

        //自动备份方式~~~~~~~
        public bool AutoBkByInterval {
            // Any method other than "FIXED", null included, counts as interval mode.
            get {
                if (Cfg == null) return false;
                return !"FIXED".Equals(Cfg.AutoBkMethod);
            }
            set {
                if (Cfg == null) return;
                // Only true is acted on; false is ignored. The paired AutoBkFixed setter switches
                // the method the other way.
                if (value) {
                    Cfg.AutoBkMethod = "INTERVAL";
                }
                NotifyOfPropertyChange(() => UseFixedAutoBk);
                NotifyOfPropertyChange(() => UseIntervalAutoBk);
            }
        }

        public bool AutoBkFixed {
            get {
                if (Cfg == null) return false;
                return "FIXED".Equals(Cfg.AutoBkMethod);
            }
            set {
                if (Cfg == null) return;
                // As with AutoBkByInterval, only true changes the method.
                if (value) {
                    Cfg.AutoBkMethod = "FIXED";
                }
                NotifyOfPropertyChange(() => UseFixedAutoBk);
                NotifyOfPropertyChange(() => UseIntervalAutoBk);
            }
        }

        /// <summary>
        /// UseFixedAutoBk and UseIntervalAutoBk are never both true, and both are false while auto
        /// backup is disabled.
        /// </summary>
        public bool UseFixedAutoBk {
            get { return AutoBkEnabled && AutoBkFixed; }
        }

        public bool UseIntervalAutoBk {
            get { return AutoBkEnabled && !AutoBkFixed; }
        }

        public List<ComboBoxListItem> HourOptions {
            get { return _hourOptions; }
            set {
                _hourOptions = value;
                NotifyOfPropertyChange(() => HourOptions);
            }
        }

        private List<ComboBoxListItem> _hourOptions;
        private ComboBoxListItem _selectedHourOption;

        public ComboBoxListItem SelectedHourOption {
            get { return _selectedHourOption; }
            set {
                _selectedHourOption = value;
                NotifyOfPropertyChange(() => SelectedHourOption);
                // Stores the selected hour Id, such as "07", into Cfg.AutoBkHour once a config is
                // loaded.
                if (Cfg != null && _selectedHourOption != null)
                    Cfg.AutoBkHour = _selectedHourOption.Id;
            }
        }

        #region bk min
        public List<ComboBoxListItem> MinOptions {
            get { return _minOptions; }
            set {
                _minOptions = value;
                NotifyOfPropertyChange(() => MinOptions);
            }
        }

        private List<ComboBoxListItem> _minOptions;
        private ComboBoxListItem _selectedMinOption;

        public ComboBoxListItem SelectedMinOption {
            get { return _selectedMinOption; }
            set {
                _selectedMinOption = value;
                NotifyOfPropertyChange(() => SelectedMinOption);
                // Stores the selected minute Id into Cfg.AutoBkMinue, guarded the same way as the
                // hour.
                if (Cfg != null && _selectedMinOption != null)
                    Cfg.AutoBkMinue = _selectedMinOption.Id;
            }
        }
        #endregion

    }
}
