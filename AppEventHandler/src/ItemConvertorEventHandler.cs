/*
 * Passes each convertor-rule event to ItemConvertorService and returns one
 * ItemConvertorEventResult. Only FindAll fills the result; saving and deleting report nothing
 * beyond the default result.
 */
using AppEventHandler.Base;
using AppEvent.Event;
using AppEvent.Result;
using Service;

namespace AppEventHandler.Handler
{
    /// <summary>
    /// Convertor rules: save, list and delete.
    /// </summary>
    public class ItemConvertorEventHandler : IGenericEventHandler<IGenericEvent>
    {
        public ItemConvertorService convertorService { get; set; }

        public EventResult execute(IGenericEvent Event)
        {
            ItemConvertorEvent e = Event as ItemConvertorEvent;
            ItemConvertorEventResult result = new ItemConvertorEventResult(EventResult.Result);

            if (Event.getName().Equals(ItemConvertorEvent.CreateOrUpdate))
            {
                // The handler makes no new-or-stored choice; Save gets the rule as it was sent,
                // with the operator.
                convertorService.Save(e.Dto, e.Op);
            }

            if (Event.getName().Equals(ItemConvertorEvent.FindAll))
            {
                result.Dtos = convertorService.FindAll();
            }

            if (Event.getName().Equals(ItemConvertorEvent.DeleteById))
            {
                // Deletes by Id with no existence check here.
                convertorService.DeleteById(e.Id);
            }

            return result;
        }
    }
}
