/*
 * Reads and maintains a client's prepurchased items, each of which counts as consumed once a sale
 * record has the item id as its product id. The read methods run SQL joined to services, sale
 * records, invoice lines and invoices, then map each row by column position into a DTO.
 * getSaleRecordByItemId is the consumed test. deleteItemById and updateItem refuse an item that
 * has a sale record or converted points. findConsumableItemsByClientId lists only items with no
 * sale record.
 */
using Common.Util;
using Dao;
using Dao.Generic;
using Dto;
using System;
using System.Collections.Generic;
using System.Linq;
using AppResource;

namespace Service
{
	public class PrePurchasedItemService : IPrePurchasedItemService
	{

		public IPrePurchasedItemDao itemDao { set; get; }

		public ISaleRecordService saleRecordService { set; get; }

		public PrePurchasedItemDto getItemById (string id)
		{
			// A null or empty id returns null without querying.
			if (string.IsNullOrEmpty (id))
				return null;
			// Sale records join on productid = item id and invoice lines on refid = sale record
			// id, so an item with two sale records or two lines yields several rows.
			string query = "select p.id, p.createdby, p.createdat, p.updatedby , p.updatedat, p.name, p.itemvalue, p.refid, ms.taxs, p.sourceinvoiceid, p.clientid, p.convertedpoints, sr.id as SaleRecordId, il.invoiceid from prepurchaseditem p left join myservice ms on ms.id = p.refId left join salerecord sr on sr.productid = p.id left join invoiceline il on il.refid = sr.id ";
			query += "where p.Id = :id ";
			Dictionary<string, object> parms = new Dictionary<string, object> ();
			parms.Add ("id", id);
			IList<object[]> list = itemDao.QueryList (query, parms);
			// Both zero rows and several rows return null rather than picking one.
			if (list.Count == 0 || list.Count > 1)
				return null;
			object[] values = list [0];
			PrePurchasedItemDto dto = new PrePurchasedItemDto ();
			dto.Id = values [0] as string;
			dto.CreatedBy = values [1] as string;
			// This is a direct cast, so createdat must be non-null in the row.
			dto.CreatedAt = (DateTime)values [2];
			dto.UpdatedBy = values [3] as string;
			dto.UpdatedAt = values [4] != null ? values [4] as DateTime? : default(System.DateTime?);
			dto.Name = values [5] as string;
			// Convert.ToDecimal and Convert.ToInt32 turn a null column into 0, so an item with no
			// converted points reads as 0.
			dto.ItemValue = Convert.ToDecimal (values [6]);
			dto.RefId = values [7] as string;
			dto.Taxs = values [8] as string;
			dto.SourceInvoiceId = values [9] as string;
			dto.ClientId = values [10] as string;
			dto.ConvertedPoints = Convert.ToInt32 (values [11]);
			dto.SaleRecordId = values [12] as string;
			dto.InvoiceId = values [13] as string;
			return dto;
		}

		/// <summary>
		/// Returns the client's items newest first, consumed or not, each with the invoice it came
		/// from and, if consumed, the invoice it was billed on.
		/// </summary>
		public IList<PrePurchasedItemViewItem> findAllItemsByClientId (string clientId)
		{
			List<PrePurchasedItemViewItem> ret = new List<PrePurchasedItemViewItem> ();
			string query = "select p.id, p.createdby, p.createdat, p.updatedby , p.updatedat, p.name, p.itemvalue, p.refid, p.sourceinvoiceid, i.invoiceno as sourceinvoiceno, il.invoiceid, inv.invoiceno, sr.id as SaleRecordId from prepurchaseditem p left join salerecord sr on sr.productid = p.id left join invoice i on i.id = p.sourceinvoiceid left join invoiceline il on il.refid = sr.id left join invoice inv on inv.id = il.invoiceid ";
			query += "where p.clientid = :clientId order by p.createdat desc";
			Dictionary<string, object> parms = new Dictionary<string, object> ();
			parms.Add ("clientId", clientId);
			IList<object[]> list = itemDao.QueryList (query, parms);

			foreach (object[] values in list) {
				PrePurchasedItemViewItem dto = new PrePurchasedItemViewItem ();
				dto.Id = values [0] as string;
				dto.CreatedBy = values [1] as string;
				dto.CreatedAt = (DateTime)values [2];
				dto.UpdatedBy = values [3] as string;
				dto.UpdatedAt = values [4] != null ? values [4] as DateTime? : default(System.DateTime?);
				dto.Name = values [5] as string;
				dto.ItemValue = Convert.ToDecimal (values [6]);
				dto.RefId = values [7] as string;
				dto.SourceInvoiceId = values [8] as string;
				// Convert.ToInt32 maps a null column to 0, so an item with no source invoice shows
				// SourceInvoiceNo 0, and an unconsumed item shows InvoiceNo 0.
				dto.SourceInvoiceNo = Convert.ToInt32 (values [9]);
				dto.InvoiceId = values [10] as string;
				dto.InvoiceNo = Convert.ToInt32 (values [11]);
				dto.SaleRecordId = values [12] as string;
				ret.Add (dto);
			}
			return ret;
		}

		public IList<PrePurchasedItemDto> findConsumableItemsByClientId (string clientId)
		{
			List<PrePurchasedItemDto> ret = new List<PrePurchasedItemDto> ();
			string query = "select p.id, p.createdby, p.createdat, p.updatedby , p.updatedat, p.name, p.itemvalue, p.refid, ms.taxs, p.sourceinvoiceid, p.clientid, p.convertedpoints, sr.id as SaleRecordId, il.invoiceid from prepurchaseditem p left join myservice ms on ms.id = p.refId left join salerecord sr on sr.productid = p.id left join invoiceline il on il.refid = sr.id ";
			// Keeps only rows whose sale record id is null or empty, so only unconsumed items are
			// returned, newest first.
			query += "where p.clientid = :clientId  and (sr.id is null or sr.id = '') order by p.createdat desc";
			Dictionary<string, object> parms = new Dictionary<string, object> ();
			parms.Add ("clientId", clientId);
			IList<object[]> list = itemDao.QueryList (query, parms);

			foreach (object[] values in list) {
				PrePurchasedItemDto dto = new PrePurchasedItemDto ();
				dto.Id = values [0] as string;
				dto.CreatedBy = values [1] as string;
				dto.CreatedAt = (DateTime)values [2];
				dto.UpdatedBy = values [3] as string;
				dto.UpdatedAt = values [4] != null ? values [4] as DateTime? : default(System.DateTime?);
				dto.Name = values [5] as string;
				dto.ItemValue = Convert.ToDecimal (values [6]);
				dto.RefId = values [7] as string;
				dto.Taxs = values [8] as string;
				dto.SourceInvoiceId = values [9] as string;
				dto.ClientId = values [10] as string;
				dto.ConvertedPoints = Convert.ToInt32 (values [11]);
				dto.SaleRecordId = values [12] as string;
				dto.InvoiceId = values [13] as string;
				ret.Add (dto);
			}
			return ret;
		}

		/// <summary>
		/// A missing item is ignored, and a consumed or point-converted item throws, so only
		/// untouched items are deleted.
		/// </summary>
		public void deleteItemById (string id)
		{
			PrePurchasedItem item = itemDao.Get (id);
			if (item == null)
				return;
			if (getSaleRecordByItemId (item.Id) != null)
				throw new Exception (SchedulerResource.Err_Msg_InStoreItem_Consumed_NotRemove);
			if (item.ConvertedPoints > 0)
				throw new Exception ("Converted item can't be removed");
			itemDao.Delete (item);
		}

		[UnitOfWork]
		public void addBatchItems (IList<PrePurchasedItemDto> items, string op)
		{
			foreach (PrePurchasedItemDto x in items) {
				PrePurchasedItem item = x.TranslateTo<PrePurchasedItem> ();
				// CreatedAt and CreatedBy are set here and override any values carried by the DTO.
				item.CreatedAt = DateTime.Now;
				item.CreatedBy = op;
				itemDao.Save (item);
			}
		}

		public void updateItem (PrePurchasedItemDto item, string op)
		{
			// Unlike deleteItemById, a missing item throws here.
			PrePurchasedItem oldItem = itemDao.Get (item.Id);
			if (oldItem == null)
				throw new Exception ("Item not found");
			if (getSaleRecordByItemId (oldItem.Id) != null)
				throw new Exception (SchedulerResource.Err_Msg_InStoreItem_Consumed_NotUpdate);
			if (oldItem.ConvertedPoints > 0)
				throw new Exception ("can't modify converted item");
			// Only Name and ItemValue are copied; every other stored field is kept.
			oldItem.Name = item.Name;
			oldItem.ItemValue = item.ItemValue;
			oldItem.UpdatedAt = DateTime.Now;
			oldItem.UpdatedBy = op;
			itemDao.Update (oldItem);
		}

		/// <summary>
		/// Returns null for none and the record for one. It throws for more than one, which also
		/// makes deleteItemById and updateItem throw.
		/// </summary>
		public SaleRecordDto getSaleRecordByItemId (string itemId)
		{
			IList<SaleRecordDto> list = saleRecordService.getSaleItemByProductId (itemId);
			if (list == null || list.Count == 0)
				return null;
			if (list.Count > 1)
				throw new Exception ("Error, multiple salerecord found for InStore item, please contact support");
			return list [0];
		}
	}
}
