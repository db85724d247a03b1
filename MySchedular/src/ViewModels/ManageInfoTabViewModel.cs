/*
 * Backs a log tab whose single menu entry switches the view's tab and reloads the log text.
 * Choosing a menu sets the tab index from the entry's Id, and Id "0" starts a background fetch
 * through EventDispatcher. The fetched lines are joined and handed back to the UI thread through
 * Logs. Prepare must run before SelectedMenuIndex is set, because that setter indexes the menu
 * list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using System.Windows;
using AppEvent.Event;
using AppEvent.Result;
using AppResource;
using Caliburn.Micro;
using Dto;
using MySchedular.Util;
using MySchedular.Views;

namespace MySchedular.ViewModels
{
    /// <summary>
    /// Exported under this type so the composition container can supply it.
    /// </summary>
    [Export(typeof(ManageInfoTabViewModel))]
    public class ManageInfoTabViewModel : ManagedViewModel<ManageInfoTabView>
    {
        private string _displayName = SchedulerResource.Msg_App_Log;

        protected override void RefreshView()
        {
        }

        public override string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        private string _logs;
        public string Logs
        {
            get { return _logs; }
            set
            {
                _logs = value;
                NotifyOfPropertyChange(() => Logs);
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
                NotifyOfPropertyChange(() => SelectedMenu);
                // The Id doubles as the tab index, so "0" selects the first tab; a non-numeric Id
                // makes Convert throw.
                ThisView.tabs.SelectedIndex = Convert.ToInt16(_selectedMenu.Id);
                WaitCursor.Show();
                // Only the log entry reloads; any other Id just switches tabs.
                if (_selectedMenu.Id.Equals("0"))
                    refreshLogs();

            }
        }

        public int SelectedMenuIndex
        {
            set
            {
                // Reads _menus, which is null until Prepare runs; an out-of-range index throws.
                SelectedMenu = _menus[value];
            }
        }


        public void Prepare()
        {
            // The single entry's Id "0" matches the first tab and the reload check in
            // SelectedMenu.
            Menus = new List<ComboBoxListItem>
            {
                new ComboBoxListItem { Id = "0", Display = SchedulerResource.Msg_App_Log }
            };
        }

        public void DoRefresh()
        {
            refreshLogs();
        }


        private void refreshLogs()
        {
            WaitCursor.Show();
            Task.Factory.StartNew(() =>
            {
                var logs = "";
                var results = (SysLogEventResult)EventDispatcher.Instance.Dispatch(new SysLogEvent(SysLogEvent.GetAll), null);
                // On failure logs stays empty, so the shown text is cleared.
                if (results.Success)
                {
                    foreach (var log in results.Logs)
                    {
                        // Each entry ends with CRLF, so entries "a" and "b" give "a\r\nb\r\n".
                        logs += log.Display + "\r\n";
                    }
                }
                // The property-change notification for Logs is raised on the UI thread, which owns
                // the bound view.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    Logs = logs;
                });
            });
        }
    }
}
