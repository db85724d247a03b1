/*
 * Hands the form editor's import request to MyFormService and returns one MyFormEventResult that
 * carries nothing beyond the default.
 */
using AppEventHandler.Base;
using AppEvent.Event;
using AppEvent.Result;
using Service;

namespace AppEventHandler.Handler
{
    /// <summary>
    /// Imports a custom form from the XML the form editor sends.
    /// </summary>
    public class MyFormEventHandler : IGenericEventHandler<IGenericEvent>
    {
        public MyFormService formService { get; set; }

        public EventResult execute(IGenericEvent Event)
        {
            MyFormEvent e = Event as MyFormEvent;
            MyFormEventResult result = new MyFormEventResult(EventResult.Result);

            if (Event.getName().Equals(MyFormEvent.ImportForm))
            {
                // FormData goes to Import as received, with the operator, and any exception Import
                // throws is not caught here.
                formService.Import(e.FormData, e.Op);
            }

            return result;
        }
    }
}
