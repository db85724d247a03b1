/*
 * Dispatches pre-purchased item events by name to the item service. Adds, updates and deletes
 * change data and return the result unfilled, while lookups fill ViewItems, Items or Item.
 * itemService must be set, and the event must be a PrePurchasedItemEvent, before execute runs.
 */
using System;
using AppEvent.Event;
using AppEvent.Result;
using AppEventHandler.Base;
using Service;

namespace AppEventHandler.Handler
{
	/// <summary>
	///   预购物件相关的信息处理方法
	/// </summary>
	public class PrePurchasedItemEventHandler : IGenericEventHandler<IGenericEvent>
	{
		/// <summary>
		///   预购物件Service
		/// </summary>
		private IPrePurchasedItemService _itemService;

		public IPrePurchasedItemService itemService
		{
			get { return _itemService; }
			set { _itemService = value; }
		}

		/// <summary>
		/// 处理预购物件事件
		/// </summary>
		public EventResult execute(IGenericEvent Event)
		{
			var evt = Event as PrePurchasedItemEvent;
			var result = new PrePurchasedItemEventResult(EventResult.Result);

			if (Event.getName().Equals(PrePurchasedItemEvent.AddBatchItems))
			{
				// Batch adds and updates pass the event's Op along, but deletion by id does not.
				itemService.addBatchItems(evt.Items, evt.Op);
			}

			if (Event.getName().Equals(PrePurchasedItemEvent.DeleteItemById))
			{
				itemService.deleteItemById(evt.ItemId);
			}
			if (Event.getName().Equals(PrePurchasedItemEvent.FindAllItemsByClientId))
			{
				// All items for a client go to ViewItems, while the consumable-only query below
				// fills Items, so callers read a different field for each query.
				result.ViewItems = itemService.findAllItemsByClientId(evt.ClientId);
			}

			if (Event.getName().Equals(PrePurchasedItemEvent.FindConsumableItemsByClientId))
			{
				result.Items = itemService.findConsumableItemsByClientId(evt.ClientId);
			}
			if (Event.getName().Equals(PrePurchasedItemEvent.GetItemById))
			{
				result.Item = itemService.getItemById(evt.ItemId);
			}
			if (Event.getName().Equals(PrePurchasedItemEvent.UpdateItem))
			{
				itemService.updateItem(evt.Item, evt.Op);
			}

			return result;
		}
	}
}
