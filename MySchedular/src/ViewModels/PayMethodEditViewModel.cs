/*
 * Edits one payment method in a dialog. Assigning Item copies its name, label, background color
 * and enabled flag into bindable properties. DoSave writes those values back into the same DTO
 * object, sets Saved and closes the dialog, which leaves the caller to read Saved and send the
 * changed object on. Escape cancels and Return saves.
 */
using Caliburn.Micro;
using Common;
using MySchedular.Com;
using MySchedular.Util;
using MySchedular.Views;
using RemoteAppEvent.Event;
using RemoteAppEvent.Result;
using RemoteDto;
using System;
using System.ComponentModel.Composition;
using System.Windows.Media;
using Xceed.Wpf.Toolkit;

namespace MySchedular.ViewModels
{
    [Export(typeof(PayMethodEditViewModel))]
    public class PayMethodEditViewModel:ManagedViewModel<PayMethodEditView>
    {
        private string _displayName = AppResource.SchedulerResource.DisplayName_TaxEdit;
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
        private string _name;
        public string PmName
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                NotifyOfPropertyChange(() => PmName);
            }
        }
        private string _display;
        public string PmDisplay
        {
            get
            {
                return _display;
            }
            set
            {
                _display = value;
                NotifyOfPropertyChange(() => PmDisplay);
            }
        }
        /// <summary>
        /// Black is the default color before any item is assigned.
        /// </summary>
        private Color _bkcolor = new MyColor().FromStr("#000000").ToColor();
        public Color PmBkColor
        {
            get
            {
                return _bkcolor;
            }
            set
            {
                _bkcolor = value;
                NotifyOfPropertyChange(() => PmBkColor);
            }
        }
        private bool _isEnabled;

        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                _isEnabled = value;
            }
        }
        /// <summary>
        /// Setting this property resets every edit field from the DTO, so it is expected to be set
        /// before the dialog is shown.
        /// </summary>
        private PaymentMethodDto _item;
        public PaymentMethodDto Item
        {
            get
            {
                return _item;
            }
            set
            {
                _item = value;
                // A null item gives empty text fields rather than nulls.
                PmName = Item == null ? "" : Item.Name;
                PmDisplay = Item == null ? "" : Item.Label;
                try
                {
                    // A null item, or a stored color string that throws while parsing, both fall
                    // back to black, so a bad stored value never stops the dialog from opening.
                    if (_item == null)
                    {
                        PmBkColor = new MyColor().FromStr("#000000").ToColor();
                    }
                    else
                    {
                        PmBkColor = new MyColor().FromStr(_item.BkColor).ToColor();
                    }
                }
                catch
                {
                    PmBkColor = new MyColor().FromStr("#000000").ToColor();
                }
                // A null item defaults to enabled.
                IsEnabled = _item == null ? true : _item.IsEnabled;
            }
        }
        public bool Saved;
        public bool IsCreating;
        public void DoSave()
        {
            WaitCursor.Show();
            // Edits are written into the object the caller passed in, so the caller sees them
            // through its own reference even before reading Saved.
            _item.Name = _name;
            _item.Label = PmDisplay;
            // The color is turned back into its HTML string form for storage.
            _item.BkColor = new MyColor(PmBkColor).ToHtmlStr();
            _item.IsEnabled = IsEnabled;
            // Saved is set only here; cancelling leaves it at its default of false.
            Saved = true;
            TryClose();
        }
        public void DoCancel()
        {
            TryClose(); 
        }
        /// <summary>
        /// The two checks are separate, and a key matches at most one of them, so each key triggers
        /// at most one action.
        /// </summary>
        public void PreviewKeyUp(System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key.Equals(System.Windows.Input.Key.Escape))
            {
                DoCancel();
            }
            if (e.Key.Equals(System.Windows.Input.Key.Return))
            {
                DoSave();
            }
        }
        protected override void RefreshView()
        {
        }
    }
}
