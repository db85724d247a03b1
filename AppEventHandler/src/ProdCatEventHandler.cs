/*
 * Maps each product-category event name to one call on the category service, covering reads, adds,
 * updates, moves, removal and locking. Reads write a single category to ProdCat or a list to
 * ProdCats. AddCat writes the new id to CatId, and the other branches leave the result unfilled.
 * prodCatService must be set, and the event must be a ProdCatEvent, before execute runs.
 */
using System;
using AppEvent.Event;
using AppEvent.Result;
using AppEventHandler.Base;
using Service;

namespace AppEventHandler.Handler
{
	/// <summary>
	/// 事件处理方法：处理产品类别相关的事件。
	/// </summary>
	public class ProdCatEventHandler : IGenericEventHandler<IGenericEvent>
	{
		private IProdCatService _prodCatService;

		public IProdCatService prodCatService
		{
			get { return _prodCatService; }
			set { _prodCatService = value; }
		}

		/// <summary>
		/// 具体的执行方法，处理相关的产品类别事件。
		/// </summary>
		public EventResult execute(IGenericEvent Event)
		{
			var evt = Event as ProdCatEvent;
			var result = new ProdCatEventResult(EventResult.Result);

			if (Event.getName().Equals(ProdCatEvent.GetAllCats))
			{
				result.ProdCats = prodCatService.getAllCats();
			}

			// A single category, the service root and the regular product root all land in the
			// same ProdCat field, told apart only by the event name.
			if (Event.getName().Equals(ProdCatEvent.GetCatById))
			{
				result.ProdCat = prodCatService.getCatById(evt.CatId);
			}

			if (Event.getName().Equals(ProdCatEvent.GetChildCats))
			{
				result.ProdCats = prodCatService.getChildCats(evt.CatId);
			}

			if (Event.getName().Equals(ProdCatEvent.MoveCatById))
			{
				// Moves the category CatId with DestCatId as the target, whereas MoveProdsToCat
				// below moves the listed products from SourceCatId to DestCatId.
				prodCatService.MoveCat(evt.CatId, evt.DestCatId, evt.Op);
			}

			if (Event.getName().Equals(ProdCatEvent.MoveProdsToCat))
			{
				prodCatService.moveProdsToCat(evt.ProdIds,evt.SourceCatId,evt.DestCatId);
			}

			if (Event.getName().Equals(ProdCatEvent.RemoveCatById))
			{
				prodCatService.RemoveCat(evt.CatId);
			}

			if (Event.getName().Equals(ProdCatEvent.UpdateCat))
			{
				prodCatService.updateCat(evt.CatId,evt.Name,evt.Code,evt.Op);
			}

			if (Event.getName().Equals(ProdCatEvent.AddCat))
			{
				// The service's return value becomes CatId, so the caller learns the new
				// category's id.
				result.CatId = prodCatService.AddNewCat(evt.Name,evt.Code,evt.ParentId,evt.Op);
			}

            if (Event.getName().Equals(ProdCatEvent.GetServiceRootCat))
            {
                result.ProdCat = prodCatService.getServiceRootCat();
            }

			if (Event.getName().Equals(ProdCatEvent.GetProdRootCat))
			{
				result.ProdCat = prodCatService.getRegularProdRootCat();
			}

			if (Event.getName().Equals(ProdCatEvent.LockCatById))
			{
				prodCatService.lockCatById(evt.CatId,evt.Op);
			}

			if (Event.getName().Equals(ProdCatEvent.UnLockCatById))
			{
				prodCatService.unlockCatById(evt.CatId,evt.Op);
			}

			return result;
		}
	}
}
