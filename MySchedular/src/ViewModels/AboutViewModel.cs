/*
 * Backs a dialog that shows a title taken from the app resources, a fixed product name and product
 * info read from the ProdManager singleton, along with a bindable product list and a selected
 * product that both raise change notifications. Both DoClose and pressing Escape close the screen
 * through TryClose.
 */
using System.ComponentModel.Composition;
using System.Windows.Input;
using Caliburn.Micro;
using Common.Util;

namespace MySchedular.ViewModels
{
    [Export(typeof(AboutViewModel))]
    public class AboutViewModel : Screen
    {
        private string _displayName = AppResource.SchedulerResource.Header_App_AboutQUAVOVIK;
        /// <summary>
        /// The setter stores the value without raising a change notification.
        /// </summary>
        public override string DisplayName
        {
            get => this._displayName;
            set => this._displayName = value;
        }

        private BindableCollection<string> _products;
        public BindableCollection<string> Products
        {
            get => this._products;
            set
            {
                _products = value;
                NotifyOfPropertyChange(() => Products);
            }
        }

        private string _selectedProduct;
        public string SelectedProduct
        {
            get => this._selectedProduct;
            set
            {
                _selectedProduct = value;
                NotifyOfPropertyChange(() => SelectedProduct);
            }
        }

        /// <summary>
        /// Read from the ProdManager singleton on every get rather than kept in a field.
        /// </summary>
        public string ProductInfo => ProdManager.Instance.ProductInfo;

        public string ProductName => "RMCIS预约和医疗管理系统";

        public void DoClose()
        {
            TryClose();
        }

        /// <summary>
        /// Escape takes the same path as DoClose; any other key is ignored.
        /// </summary>
        public void PreviewKeyUp(KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
            {
                DoClose();
            }
        }
    }
}
