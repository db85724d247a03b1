/*
 * Lets the user pick one of the printers installed on the machine. LoadData lists each installed
 * printer name as a ComboBoxListItem and preselects the first; DoOk, directly or through
 * SelectItem, clears IsCancelled before closing, so the caller reads SelectedItem after the dialog
 * returns.
 */
using Caliburn.Micro;
using Common.Util;
using Dto;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Drawing.Printing;
using System.Windows;
using System.Windows.Input;

namespace MySchedular.ViewModels
{
    [Export(typeof(PrinterSearchViewModel))]
    public class PrinterSearchViewModel : Screen
    {
        private string _displayName = "选择打印机";

        public PrinterSearchViewModel()
        {

        }


        public override string DisplayName
        {
            set
            {
                _displayName = value;
            }
            get
            {
                return _displayName;
            }
        }

        private ComboBoxListItem _selectedItem;

        private List<ComboBoxListItem> _items;
        public List<ComboBoxListItem> Items
        {
            set
            {
                _items = value;
                NotifyOfPropertyChange(() => Items);
            }
            get
            {
                return _items;
            }
        }

        public ComboBoxListItem SelectedItem
        {
            set
            {
                _selectedItem = value;
                NotifyOfPropertyChange(() => SelectedItem);
            }
            get
            {
                return _selectedItem;
            }
        }

        /// <summary>
        /// Id and Display both hold the printer name; with no printers installed, Items is empty
        /// and SelectedItem keeps its previous value.
        /// </summary>
        public void LoadData()
        {
            var items = new List<ComboBoxListItem>();

            foreach (var item in PrinterSettings.InstalledPrinters)
            {
                items.Add(new ComboBoxListItem()
                {
                    Id = item.ToString(),
                    Display = item.ToString()
                });
            }
            Items = items;
            if (Items.Count > 0)
            {
                SelectedItem = Items[0];
            }
        }

        /// <summary>
        /// SelectedItem's setter does not raise a change notification for this property.
        /// </summary>
        public bool IsItemSelected
        {
            get
            {
                return _selectedItem.IsNull() == false;
            }
        }

        /// <summary>
        /// Confirms only when an item is selected; otherwise nothing happens.
        /// </summary>
        public void SelectItem()
        {
            if (_selectedItem.IsNotNull())
            {
                DoOk();
            }
        }

        public void DoOk()
        {
            IsCancelled = false;
            TryClose();
        }

        public void DoClose()
        {
            TryClose();
        }

        public void PreviewKeyUp(KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
            {
                DoClose();
            }
        }

        /// <summary>
        /// Remains true unless DoOk runs, so Escape, DoClose or closing the window reads as
        /// cancelled.
        /// </summary>
        public bool IsCancelled = true; //默认为取消
    }
}
