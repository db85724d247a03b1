/*
 * Displays the in-memory application log as one block of text, and lets the user clear it or close
 * the window with Escape.
 */
using System;
using System.ComponentModel.Composition;
using Caliburn.Micro;
using AppEvent.Event;
using AppEvent.Result;
using Dto;
using MySchedular.Views;
using Xceed.Wpf.DataGrid;

using Common.Util;

using System.Windows.Input;

namespace MySchedular.ViewModels
{
    [Export(typeof(AppLogViewModel))]
    public class AppLogViewModel : BaseViewModel<AppLogView>
    {
        private string _displayName = "App Logs";

        protected override void RefreshView() { }       

        public override string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        public String Logs
        {
            get
            {
                // Each entry is prefixed with CRLF, so the text starts with a line break; with no
                // entries, the result is empty.
                string logStr = "";
                foreach (string log in AppUtil.Logs){
                    logStr += "\r\n" + log;
                }
                return logStr;
            }
        }

        public void Clean()
        {
            AppUtil.CleanLog();
            // Logs is rebuilt on every read, so the view needs this explicit notification to show
            // the cleared log.
            NotifyOfPropertyChange(() => Logs);
          
        }

        public void PreviewKeyUp(KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
            {
                base.TryClose();
            }
        }
    }
}
