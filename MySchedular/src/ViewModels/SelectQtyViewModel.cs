/*
 * Asks the user for a quantity, such as the quantity to return. The caller sets MaxQty and
 * LabelName before showing the dialog, then reads Saved and Qty after it closes. DoOk accepts the
 * value only when it lies between 1 and MaxQty.
 */
using Caliburn.Micro;
using MySchedular.Com;
using System;
using System.ComponentModel.Composition;
using Xceed.Wpf.Toolkit;
using RemoteAppEvent;
using System.Windows.Input;
using MySchedular.Util;

namespace MySchedular.ViewModels
{
    [Export(typeof(SelectQtyViewModel))]
    public class SelectQtyViewModel:ManagedViewModel<Views.SelectQtyView>
    {
        private string _displayName = "Select quantity to return";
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
        public bool Saved;
        public int MaxQty;
        private string _name;
        public string LabelName
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }
        private int _qty;
        public int Qty
        {
            get
            {
                return _qty;
            }
            set
            {
                _qty = value;
            }
        }
        public void DoOk()
        {
            WaitCursor.Show();
            // The accepted range is 1 through MaxQty inclusive: with MaxQty 5, a quantity of 0 or
            // 6 is rejected and 5 is accepted. If MaxQty is 0 or less, no value passes, and a
            // rejected value leaves the dialog open.
            if (_qty <= 0 || _qty > MaxQty)
            {
                PopUpUtil.Error("Invalid Quantity");
                return;
            }
            Saved = true;
            TryClose();
        }
        public void DoCancel()
        {
            // Saved is reset explicitly, so a dialog instance that is reused after an earlier OK
            // reports a cancel correctly.
            Saved = false;
            TryClose();
        }
        public void PreviewKeyUp(KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
            {
                DoCancel();
            }
            if (e.Key.Equals(Key.Return))
            {
                DoOk();
            }
        }
        protected override void RefreshView()
        {
        }
    }
}
