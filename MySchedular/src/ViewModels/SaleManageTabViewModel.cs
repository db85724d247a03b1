/*
 * View model for a sales tab. It holds a date range and a resource filter, runs a sale search
 * through an event dispatcher, and exports the results as two kinds of PDF report. Assigning Items
 * also rebuilds Sums, so the per-seller totals always match the last list set. LoadData has to run
 * before DoSearch, because DoSearch reads SelectedResourceItem.Id and only LoadData gives that a
 * value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using MySchedular.Views;
using MySchedular.Util;
using AppEvent.Result;
using Dto;
using AppEvent.Event;
using AppResource;

namespace MySchedular.ViewModels
{
	[Export(typeof(SaleManageTabViewModel))]
	public class SaleManageTabViewModel : ManagedViewModel<SaleManageTabView>
	{
		private DateTime? _startDate = DateTime.Now;
		private DateTime? _endDate = DateTime.Now;
		private IList<SaleRecordItem> _item;
		private IList<ResourceItem> _resources;
		private ResourceItem _selectedResource;
		private IList<SaleSumItem> _sums;

		protected override void RefreshView()
		{
		}

		/// <summary>
		/// 查詢開始日期
		/// </summary>
		public DateTime? StartDate
		{
			set
			{
				this._startDate = value;
				NotifyOfPropertyChange(() => this.StartDate);
			}
			get { return this._startDate; }
		}

		/// <summary>
		/// 查詢結束日期
		/// </summary>
		public DateTime? EndDate
		{
			set
			{
				this._endDate = value;
				NotifyOfPropertyChange(() => this.EndDate);
			}
			get { return this._endDate; }
		}

		/// <summary>
		/// 銷售項目資料
		/// </summary>
		public IList<SaleRecordItem> Items
		{
			// Assigning this rebuilds Sums from the new list. A null list leaves a Sums list
			// holding only the grand-total row, with zero sale and commission.
			set
			{
				this._item = value;
				NotifyOfPropertyChange(() => this.Items);
				//計算總額及抽傭
				IList<SaleSumItem> sums = new List<SaleSumItem>();
				IDictionary<String, decimal> sale = new Dictionary<String, decimal>();//銷售人員及金額
				IDictionary<String, decimal> comm = new Dictionary<String, decimal>();//抽傭人員及金額

				IDictionary<String, String> names = new Dictionary<String, String>();//人名表
				decimal total = 0M;
				decimal totalComm = 0M;
				if (Items != null)
				{
					foreach (SaleRecordItem item in Items)
					{
						string sb = item.SoldBy;
						// Records with no seller are grouped under the anonymous label, so their
						// amounts add up in one row.
						if (string.IsNullOrEmpty(sb)) sb = SchedulerResource.C_Anonymous;
						// The first SoldByName seen for a seller key is kept, and later names for
						// that key are ignored.
						if (!names.ContainsKey(sb)) names[sb] = item.SoldByName;

						if (sale.ContainsKey(sb))
						{
							// The sale amount is unit price times quantity, added per seller. For
							// example, 100 × 2 and then 50 × 1 for seller A gives sale[A] = 250.
							sale[sb] = sale[sb] + item.UnitPrice * item.Qty;
						}
						else
						{
							sale[sb] = item.UnitPrice * item.Qty;
						}
						if (comm.ContainsKey(sb))
						{
							comm[sb] = comm[sb] + item.Commission;
						}
						else
						{
							comm[sb] = item.Commission;
						}
						total += item.UnitPrice * item.Qty;
						totalComm += item.Commission;
					}
				}
				// The names, sale and comm dictionaries always get the same keys, so the lookups
				// below cannot miss. One row is made per seller, in the dictionary's key order.
				foreach (string k in names.Keys)
				{
					SaleSumItem item2 = new SaleSumItem();
					item2.SoldBy = k;
					item2.SoldByName = names[k];
					item2.TotalSale = sale[k];
					item2.TotalCommission = comm[k];
					// When a seller has no name, the key itself is shown instead.
					if (string.IsNullOrEmpty(item2.SoldByName)) item2.SoldByName = k;
					sums.Add(item2);
				}
				// The grand-total row is added last and has no SoldBy value.
				sums.Add(new SaleSumItem { SoldByName = SchedulerResource.C_Total, TotalSale = total, TotalCommission = totalComm });
				this.Sums = sums;
			}
			get { return this._item; }
		}

		/// <summary>
		/// 資源清單
		/// </summary>
		public IList<ResourceItem> ResourceItems
		{
			set
			{
				this._resources = value;
				NotifyOfPropertyChange(() => this.ResourceItems);
			}
			get { return this._resources; }
		}

		/// <summary>
		/// 選取的資源對象
		/// </summary>
		public ResourceItem SelectedResourceItem
		{
			set
			{
				this._selectedResource = value;
				NotifyOfPropertyChange(() => this.SelectedResourceItem);
			}
			get { return this._selectedResource; }
		}

		/// <summary>
		/// 合計
		/// </summary>
		public IList<SaleSumItem> Sums
		{
			set
			{
				this._sums = value;
				NotifyOfPropertyChange(() => this.Sums);
			}
			get { return this._sums; }
		}

		/// <summary>
		/// 查詢
		/// </summary>
		public void DoSearch()
		{
			// The result is cast straight to SaleEventResult. The resource filter comes from the
			// selected item, which is null at startup until LoadData runs.
			SaleEventResult result = (SaleEventResult)new EventDispatcher().Dispatch(new SaleEvent(SaleEvent.Search)
			{
				StartDate = this.StartDate,
				EndDate = this.EndDate,
				ResourceId = SelectedResourceItem.Id,
				VenderId = CurrentUser.Vender.Id,
			});
			this.Items = result.SaleItems;
		}

		public void DoClear()
		{
			// Going through the setter also resets Sums to the zero total row.
			Items = null;
			StartDate = DateTime.Now;
			EndDate = DateTime.Now;
			LoadData();
		}

		public void LoadData()
		{
			WaitCursor.Show(); //顯示等候游標
			List<ResourceItem> items = new List<ResourceItem>();
			// The "All" entry has a null Id and sits at index 0, ahead of the vendor's resources.
			items.Add(new ResourceItem() { Id = null, Name = "All" });
			ColumnEventResult result = (ColumnEventResult)new EventDispatcher().Dispatch(new ColumnEvent(ColumnEvent.FindAllByVenderId)
			{
				VenderId = CurrentUser.Vender.Id
			});
			items.AddRange(result.Items);
			this.ResourceItems = items;
			// Selecting index 0 makes the search default to the "All" entry.
			SelectedResourceItem = items[0];
		}

		/// <summary>
		/// 匯出PDF完整報表
		/// </summary>
		public void PdfFull()
		{
			WaitCursor.Show();
			SaleFullPdf pdf = new SaleFullPdf();
			pdf.CompanyName = CurrentUser.Vender.Name;
			pdf.ReportName = SchedulerResource.PDF_Title_SaleDetail;
			pdf.sales = Items;
			pdf.sums = Sums;
			pdf.StartDate = StartDate;
			pdf.EndDate = EndDate;
			try
			{
				pdf.Open();
			}
			catch (Exception ex)
			{
				// An error from opening the report is shown to the user in a popup and is not
				// passed up to the caller.
				PopUpUtil.Error(ex.Message);
			}
		}

		/// <summary>
		/// 匯出PDF統計報表
		/// </summary>
		public void PdfSummary()
		{
			WaitCursor.Show();
			SaleSumPdf pdf = new SaleSumPdf();
			pdf.CompanyName = CurrentUser.Vender.Name;
			pdf.ReportName = SchedulerResource.PDF_Title_SaleSummary;
			// The summary report gets the full Items list as well as Sums.
			pdf.sales = Items;
			pdf.sums = Sums;
			pdf.StartDate = StartDate;
			pdf.EndDate = EndDate;
			try
			{
				pdf.Open();
			}
			catch (Exception ex)
			{
				PopUpUtil.Error(ex.Message);
			}
		}
	}
}
