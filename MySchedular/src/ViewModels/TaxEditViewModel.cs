/*
 * Edits a tax's name and rate in a dialog. Assigning TaxItem copies its values into local fields,
 * the bound TaxName and Rate change only those fields, and DoSave copies them into the item and
 * merges it through the event dispatcher. Escape cancels and Return saves.
 */
namespace MySchedular.ViewModels {
    using MySchedular.Util;
    using System;
    using System.ComponentModel.Composition;
    using System.Windows.Input;
    using Caliburn.Micro;
    using Dto;

    using AppResource;
    using AppEvent.Event;
    using AppEvent.Result;
    using AppEvent;

    [Export(typeof (TaxEditViewModel))]
    public class TaxEditViewModel : Screen {
        private string _displayName = SchedulerResource.DisplayName_TaxEdit;

        public override string DisplayName {
            get { return _displayName; }
            set { _displayName = value; }
        }

        private TaxItemDto _taxItem;
        public bool Saved = false;
        public bool IsCreating = false;

        string _name;
        decimal _rate;

        /// <summary>
        /// These setters raise no change notification and do not touch the item; edits take effect
        /// only when DoSave copies them.
        /// </summary>
        public string TaxName {
            get { return _name; }
            set { _name = value; }
        }

        public decimal Rate {
            get { return _rate; }
            set { _rate = value; }
        }

        public TaxItemDto TaxItem {
            get { return _taxItem; }
            set {
                _taxItem = value;
                // A null item clears the fields to an empty name and a zero rate.
                _name = (_taxItem == null)?"":_taxItem.Name;
                _rate = (_taxItem== null)?0m:_taxItem.TaxValue;

                NotifyOfPropertyChange(() => TaxName);
                NotifyOfPropertyChange(() => Rate);
            }
        }

        public void DoSave() {
            WaitCursor.Show();

            // With no item assigned, saving creates a new TaxItemDto from the current fields.
            if (_taxItem == null) {
                _taxItem = new TaxItemDto();
            }
            // The previous values are captured first so that a failed merge can put them back.
            string oldName = _taxItem.Name;
            decimal oldValue = _taxItem.TaxValue;
            _taxItem.Name = _name;
            _taxItem.TaxValue = _rate;

            IEventResult r = (new EventDispatcher()).Dispatch(new TaxItemEvent(TaxItemEvent.Merge) { TaxItem=this._taxItem }, null);
            if (!r.Success) {
                // The item is restored, so a cancel after a failed save leaves it unchanged.
                _taxItem.Name = oldName;
                _taxItem.TaxValue = oldValue;
                PopUpUtil.Error(r.Msg);
                return;
            }

            // Saved is set only after a successful merge; on error the dialog stays open.
            this.Saved = true;
            TryClose();
        }

        public void DoCancel() {
            TryClose();
        }

        public void PreviewKeyUp(KeyEventArgs e) {
            if (e.Key.Equals(System.Windows.Input.Key.Escape)) {
                DoCancel();
            }
            if (e.Key.Equals(System.Windows.Input.Key.Return)) {
                DoSave();
            }
        }
    }
}
