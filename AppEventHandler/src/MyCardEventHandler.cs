using AppEventHandler.Base;
using AppEvent.Event;
using AppEvent.Result;
using Service;

namespace AppEventHandler.Handler
{
    /// <summary>
    /// Member cards as the appointment, sale and payment screens read them: by customer, by id,
    /// by number, and searched by holder and number.
    /// </summary>
    public class MyCardEventHandler : IGenericEventHandler<IGenericEvent>
    {
        public MyCardService cardService { get; set; }

        public EventResult execute(IGenericEvent Event)
        {
            MyCardEvent e = Event as MyCardEvent;
            MyCardEventResult result = new MyCardEventResult(EventResult.Result);

            if (Event.getName().Equals(MyCardEvent.GetByCustId))
            {
                result.cards = cardService.FindByCustId(e.CustId);
            }

            if (Event.getName().Equals(MyCardEvent.GetById))
            {
                result.dto = cardService.FindById(e.Id);
            }

            if (Event.getName().Equals(MyCardEvent.GetByCardNo))
            {
                result.dto = cardService.FindByCardNo(e.CardNo);
            }

            if (Event.getName().Equals(MyCardEvent.FindMyCardItems))
            {
                result.cardItems = cardService.FindItems(e.clientName, e.CardNo);
            }

            return result;
        }
    }
}
