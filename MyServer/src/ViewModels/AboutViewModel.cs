/*
 * Backs the About dialog. DisplayName is a settable title that starts from a resource string. The
 * product name and info are read from the LicenseManager singleton on each get. Escape or DoClose
 * closes the screen through Caliburn.Micro's TryClose.
 */
using System.ComponentModel.Composition;
using Caliburn.Micro;
using Common.Util;
using System;
using System.Windows.Input;

namespace MyServer.ViewModels
{
    [Export(typeof (AboutViewModel))]
    public class AboutViewModel : Screen
    {
        private string _displayName = AppResource.SchedulerResource.Header_App_AboutQUAVOVIK;

        private BindableCollection<string> _products;
        private string _selectedProduct;

        public override string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        public BindableCollection<string> Products
        {
            get { return _products; }
            set
            {
                _products = value;
                NotifyOfPropertyChange(() => Products);
            }
        }

        public string SelectedProduct
        {
            get { return _selectedProduct; }
            set
            {
                _selectedProduct = value;
                NotifyOfPropertyChange(() => SelectedProduct);
            }
        }

        /// <summary>
        /// Raises no change notification, so the view shows the value read when it binds.
        /// </summary>
        public string ProductInfo
        {
            get { return LicenseManager.Instance.ProductInfo; }
        }
        public String ProductName
        {
            get { return LicenseManager.Instance.ProductTitle; }
        }

        public void DoClose()
        {
            TryClose();
        }

        public void PreviewKeyUp(KeyEventArgs e)
        {
            // Only Escape closes the dialog, and other keys are ignored.
            if (e.Key.Equals(Key.Escape)) DoClose();
        }
    }
}
