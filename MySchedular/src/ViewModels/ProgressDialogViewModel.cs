/*
 * Progress dialog model that turns a raw ProgressValue into a display text and a 0–100 bar value.
 * TotalRecord selects the mode. Zero or less means ProgressValue is already a percentage; a
 * positive total means ProgressValue counts records done out of that total. Setting ProgressValue
 * notifies all three bound properties. DoCancel only raises the Cancel event, leaving the caller
 * to stop the work.
 */
using Caliburn.Micro;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using AppResource;

namespace MySchedular.ViewModels
{
    [Export(typeof(ProgressDialogViewModel))]
    public class ProgressDialogViewModel : Screen
    {
        private string _displayName = SchedulerResource.DisplayName_Progress;
        public override string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        private int _progressValue;

        /// <summary>
        /// Starts with an empty handler, so DoCancel can raise it with no subscribers and no null
        /// check.
        /// </summary>
        public event EventHandler Cancel = (a, b) => { };

        /// <summary>
        /// Not a notifying property, so it should be set before ProgressValue changes for the text
        /// and bar to reflect it.
        /// </summary>
        public int TotalRecord;
       
        public Boolean HasError { get; set; }

        public String Msg { get; set; }

        /// <summary>
        /// Percent mode shows e.g. "40%"; count mode with TotalRecord 200 and ProgressValue 37
        /// shows "37 of 200".
        /// </summary>
        public String ProgressText {
            get {
                if (TotalRecord <= 0)
                {
                    return this.ProgressValue.ToString() + "%";
                }
                else
                {
                    return this.ProgressValue.ToString() + " of " + TotalRecord.ToString();
                }
            }
        }

       
        public int ProgressValue
        {
            set
            {
                this._progressValue = value;
                NotifyOfPropertyChange(() => ProgressValue);
                NotifyOfPropertyChange(() => ProgressBarValue);
                NotifyOfPropertyChange(() => ProgressText);
            }
            get { return _progressValue; }
        }

        /// <summary>
        /// Percent mode clamps to 0..100, e.g. 130 gives 100 and -5 gives 0. Count mode takes
        /// ProgressValue/TotalRecord × 100, capped at 100 and floored. For example, 37 of 200 is
        /// 18.5, shown as 18.
        /// </summary>
        public int ProgressBarValue { 
            get {
                if (TotalRecord <= 0)
                {
                    while (this._progressValue > 100)
                    {
                        return 100;
                    }
                    while (this._progressValue < 0)
                    {
                        return 0;
                    }
                    return this._progressValue;
                }
                else
                {

                    float value = (float)this.ProgressValue / TotalRecord;
                    value*=100;
                    if (value > 100)
                        return 100;
                    return (int)Math.Floor(value);
                }
            }
        }

        public void DoCancel()
        {
            Cancel(this,new RoutedEventArgs());
        }

        public IEnumerable<IResult> StartAsyncWork()
        {
            return null;
        }
    }
}
