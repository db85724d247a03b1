/*
 * A product picker dialog. The caller fills Prods and the user picks SelectedProd. DoSelect and
 * DoOk close the screen with IsCancelled cleared, while DoClose and Escape close it with
 * IsCancelled still true. IsItemSelected is derived from the selection, so both setters raise its
 * change.
 */
namespace MySchedular.ViewModels
{
	using System.ComponentModel.Composition;
	using System.Linq.Expressions;
	using System.Windows.Input;
	using Caliburn.Micro;
	using Com;
	using AppEvent.Event;
	using AppEvent.Result;
	using Dto;

	[Export(typeof(ProductSelectViewModel))]
    public class ProductSelectViewModel : Screen
	{
		private string _displayName = AppResource.SchedulerResource.DisplayName_ProdSelect;
		public override string DisplayName {
			get { return _displayName; }
			set { _displayName = value; }
		}
		public bool IsCancelled = true;

		private BindableCollection<MyProductDto> _prods;
		private MyProductDto _selectedProd;

		public BindableCollection<MyProductDto> Prods {
			get { return _prods; }
			set {
				_prods = value;
				NotifyOfPropertyChange (() => Prods);
                NotifyOfPropertyChange (() => IsItemSelected);
			}
		}
		public MyProductDto SelectedProd {
			get { return _selectedProd; }
			set {
				_selectedProd = value;
				NotifyOfPropertyChange (() => SelectedProd);
                NotifyOfPropertyChange (() => IsItemSelected);
			}
		}

		/// <summary>
		/// Ignores the call when nothing is selected, unlike DoOk, which closes as accepted even
		/// with a null selection.
		/// </summary>
		public void DoSelect() {
			if (_selectedProd == null)
				return;	
			DoOk ();
		}

		public void DoOk() {
			IsCancelled = false;
			TryClose ();
		}

		public void DoClose() {
			TryClose ();
		}

		public void PreviewKeyUp(KeyEventArgs e)
		{
			if (Key.Equals (e.Key, Key.Escape)) {
				DoClose ();
				return;	
			}
		}
        public bool IsItemSelected {
            get {
                return _selectedProd != null;
            }
        }
	}
}
