/*
 * Loads or saves the dynamic fields of a named model through the property service, depending on
 * the event name. The event must be a DyFieldEvent and propertyService must be set.
 */
using AppEvent.Event;
using AppEvent.Result;
using AppEventHandler.Base;
using Service;

namespace AppEventHandler.Handler
{
	public class DyFieldEventHandler : IGenericEventHandler<IGenericEvent>
	{
		private IDyPropertyService _propertyService;

		public IDyPropertyService propertyService
		{
			get { return _propertyService; }
			set { _propertyService = value; }
		}

		public EventResult execute(IGenericEvent Event)
		{
			var evt = Event as DyFieldEvent;
			var result = new DyFieldEventResult(EventResult.Result);

			if (Event.getName().Equals(DyFieldEvent.LoadAllFields))
			{
				result.DyFields = propertyService.GetModelFields(evt.ModelName);
			}

			// Saving writes nothing to the result, so an update returns the result with its fields
			// unset.
			if (Event.getName().Equals(DyFieldEvent.UpdateAllFields))
			{
				propertyService.UpdatePropertiesForModel(evt.ModelName, evt.DyFields);
			}

			return result;
		}
	}
}
