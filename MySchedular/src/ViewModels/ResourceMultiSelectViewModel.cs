/*
 * A multi-select dialog for resources. Assigning EmployeeResources builds a matching list of
 * checkbox items in Columns, pre-checking those whose Id is contained in SelectedCols.
 * SelectedCols must therefore be set before EmployeeResources for those checks to apply. DoOk
 * clears IsCancelled before closing, while DoClose and Escape leave it true.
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

	[Export(typeof(ResourceMultiSelectViewModel))]
	public class ResourceMultiSelectViewModel : Screen
	{
		private string _displayName = AppResource.SchedulerResource.DisplayName_ResourceSelect;
		public override string DisplayName {
			get { return _displayName; }
			set { _displayName = value; }
		}
		public bool IsCancelled = true;

		private BindableCollection<ResourceItem> _resources;
		private ResourceInfoDto _selectedResource;
		/// <summary>
		/// Read only when EmployeeResources is assigned. It is tested with Contains against each
		/// resource Id, and a null value leaves every box unchecked.
		/// </summary>
		public string SelectedCols;

		public BindableCollection<ResourceItem> EmployeeResources {
			get { return _resources; }
			set {
				_resources = value;
				NotifyOfPropertyChange (() => EmployeeResources);
				var cols = new BindableCollection<CheckBoxListItem> ();
				// The new resources are enumerated at once, so assigning null throws here.
				foreach (var res in _resources) {
					cols.Add (new CheckBoxListItem () { 
						Id = res.Id, 
						Display = res.Display,
						IsChecked = SelectedCols!=null && SelectedCols.Contains(res.Id)
					});
				}
				Columns = cols;
			}
		}

		private BindableCollection<CheckBoxListItem> _columns;
		public BindableCollection<CheckBoxListItem> Columns {
			get { return _columns; }
			set {
				_columns = value;
				NotifyOfPropertyChange (() => Columns);
			}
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
		/// <summary>
		/// Rebuilds Columns from the current resources with every box checked, which discards any
		/// earlier check states. SelectedCols is left unchanged.
		/// </summary>
		public void DoSelectAll() {
			var cols = new BindableCollection<CheckBoxListItem> ();
			foreach (var res in _resources) {
				cols.Add (new CheckBoxListItem () {
					Id = res.Id, 
					Display = res.Display,
					IsChecked = true
				});
			}
			Columns = cols;
		}
	}
}
