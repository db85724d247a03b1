/*
 * View model for a tab that lists one employee's fixed working hours and lets the user create,
 * edit or delete entries. Setting Employee updates the tab title and EmployeeInfo. DoRefresh loads
 * the hours through a WorkShiftEvent under a timed monitor lock, rebuilds Items and restores or
 * defaults the selection. DoCreate and DoEdit open WorkingHourEditViewModel as a modal dialog and
 * act on its Saved flag, and DoDelete confirms, dispatches a removal and reloads. Each action
 * first requires CheckAccount to pass.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Threading;

using System.Dynamic;

using AppResource;
using RemoteAppEvent.Event;
using RemoteAppEvent.Result;
using RemoteDto;
using MySchedular.Com;
using MySchedular.Other;
using MySchedular.Util;
using MySchedular.Views;
using Common.Util;
using Caliburn.Micro;

namespace MySchedular.ViewModels
{
	[Export(typeof(ManageWorkHourTabViewModel))]
	public class ManageWorkHourTabViewModel : ManagedViewModel<ManageWorkShiftTabView>
	{
		public override string DisplayName
		{
			get {
				return _displayName;
			}
			set {
				_displayName = value;
				NotifyOfPropertyChange(() => DisplayName);
			}
		}

		public ResourceInfoDto Employee
		{
			get { return _employee; }
			set
			{
				_employee = value;
				NotifyOfPropertyChange(() => Employee);
				NotifyOfPropertyChange(() => EmployeeInfo);
				// The title is set through the DisplayName setter so its change is raised; it is
				// empty when the employee is cleared.
				DisplayName = (_employee == null) ? "" : (SchedulerResource.C_WorkingHour+">>" + Employee.NameAndNo);
			}
		}

		public string EmployeeInfo
		{
			get
			{
				if (Employee == null)
				{
					return "";
				}
				else
				{
					return Employee.NameAndNo;
				}
			}
		}

		/// <summary>
		/// Replaced as a whole on each refresh, so bindings see a new collection.
		/// </summary>
		public BindableCollection<WorkHourListItemModel> Items {
			get {
				return _items;
			}
			set {
				_items = value;
				NotifyOfPropertyChange(() => Items);
			}
		}
		public string ItemInto {
			get { return _itemInfo; }
			set {
				_itemInfo = value;
				NotifyOfPropertyChange(() => ItemInto);
			}
		}

		private void _refreshPage()
		{
			WaitCursor.Show();
			var start = DateTime.Now;
			
			var end = DateTime.Now;
			// Logs the elapsed milliseconds at debug level under the "refreshItem" category.
			AppUtil.Log(LogLevel.DEBUG, "_refreshPage takes: " + (end - start).TotalMilliseconds, "refreshItem");
		}

		public void PrepareDate()
		{
			
		}
		
		public bool ItemSelected
		{
			get { return _selectedItem != null; }
		}
		/// <summary>
		/// The setter also raises ItemSelected, which is derived from the selection.
		/// </summary>
		public WorkHourListItemModel SelectedItem
		{
			get { return _selectedItem; }
			set
			{
				_selectedItem = value;
				NotifyOfPropertyChange(() => SelectedItem);
				NotifyOfPropertyChange(() => ItemSelected);
			
			}
		}

		public void DoSearch()
		{
			DoRefresh();
		}
		
		public void DoRefresh()
		{
			WaitCursor.Show();
			if (!CheckAccount())
			{
				return;
			}
			
			// With no employee nothing is loaded and Items keeps its previous contents.
			if (null == Employee)
			{
				return;
			}

			bool lockTaken = false;
			try
			{
				// Waits up to _lockTimeout for the lock; if it is not acquired the whole reload is
				// skipped silently.
				System.Threading.Monitor.TryEnter(_lock, _lockTimeout, ref lockTaken);
				if (lockTaken)
				{
					
					var result = (WorkShiftEventResult) new EventDispatcher().Dispatch(new WorkShiftEvent(WorkShiftEvent.FindFixedWorhHour){
						ResourceId = this.Employee.Id
					});
					if (!result.Success)
					{
						PopUpUtil.Error(result.Msg);
						// Returning here still runs the finally block, which releases the lock.
						return;
					}

					// Each TimeSpanInfoDto is wrapped in a new list item with only Data set.
					Items = new BindableCollection<WorkHourListItemModel>();
					foreach (TimeSpanInfoDto v in result.WorkHours)
					{
						Items.Add(new WorkHourListItemModel()
						{
							
							Data = v
						});
					}
					
					// The previous selection is saved and cleared, then matched by Id against the
					// new items so it survives the reload.
					WorkHourListItemModel sel = SelectedItem;
					SelectedItem = null;
					if (null != sel)
					{
						if (null != Items)
						{
							foreach (WorkHourListItemModel one in Items)
							{
								if (null != one.Item && one.Item.Id == sel.Item.Id)
								{
									SelectedItem = one;
									break;
								}
							}
						}
					}

					// Falls back to the first item; with an empty list SelectedItem stays null.
					if (null == SelectedItem)
					{
						if (_items.Count > 0)
						{
							SelectedItem = _items[0];
						}
					}
				}
			}
			finally
			{
				// Exit is called only when TryEnter succeeded, as exiting an unheld monitor
				// throws.
				if (lockTaken)
				{
					Monitor.Exit(_lock);
				}
			}

		}
		public void DoCreate()
		{
			WaitCursor.Show();
			if (!CheckAccount())
			{
				return;
			}
			
			dynamic settings = new ExpandoObject();
			settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			
			WorkingHourEditViewModel vm = new WorkingHourEditViewModel();
			vm.PrepareData();
			vm.Employee = Employee;
			// A new entry starts on Monday with IsAdding set.
			vm.Timespan = new TimeSpanInfoDto() { DayOfWeek =  DayOfWeek.Monday };
			vm.IsAdding = true;
			// ShowDialog blocks until the dialog closes, so Saved is read afterwards.
			MySchedular.Com.AppContext.Instance.windowManager.ShowDialog(vm, null, settings);
			if (vm.Saved)
			{
				// The list is reloaded only when the dialog reports a save.
				DoRefresh();
			}
		}
		public void DoEdit()
		{
			WaitCursor.Show();
			if (!CheckAccount())
			{
				return;
			}
			
			if (null == SelectedItem || null == SelectedItem.Data)
			{
				return;
			}
			
			dynamic settings = new ExpandoObject();
			settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			
			WorkingHourEditViewModel vm = new WorkingHourEditViewModel();
			vm.PrepareData();
			vm.Employee = Employee;
			// The dialog receives the selected item's own DTO rather than a fresh object.
			vm.Timespan = SelectedItem.Data;
			vm.IsAdding = false;
			MySchedular.Com.AppContext.Instance.windowManager.ShowDialog(vm, null, settings);
			if (vm.Saved)
			{
				// After a save only the selected item is updated; no reload is made.
				this.SelectedItem.Item = vm.Timespan;
			}
		}
		public void DoDelete()
		{
			WaitCursor.Show();
			if (!CheckAccount())
			{
				return;
			}
			
			// Deletion needs a selected item whose Data has a non-empty Id.
			if (null == SelectedItem || null == SelectedItem.Data || string.IsNullOrEmpty(this._selectedItem.Data.Id))
			{
				return;
			}
			WaitCursor.Show();
			if (PopUpUtil.ConfirmDelete())
			{
				// On success the list is reloaded; the deleted entry can no longer match, so
				// selection falls back to the first item.
				var result = (WorkShiftEventResult) new EventDispatcher().Dispatch(new WorkShiftEvent(WorkShiftEvent.RemoveTimeSpan){ TimeSpanInfoId = this.SelectedItem.Data.Id});
				if (!result.Success)
				{
					PopUpUtil.Error(result.Msg);
					return;
				}

				DoRefresh();
			}
		}


		protected override void RefreshView()
		{
		}


		private object _lock = new object();
		/// <summary>
		/// The lock wait is 20 000 ms, that is 20 seconds.
		/// </summary>
		private System.TimeSpan _lockTimeout = System.TimeSpan.FromMilliseconds(20000);

		private string _displayName = SchedulerResource.Msg_Work_Hour_Work_Shift;
		private ResourceInfoDto _employee;
		private BindableCollection<WorkHourListItemModel> _items;
		private string _itemInfo;
		private WorkHourListItemModel _selectedItem;
	}
}
