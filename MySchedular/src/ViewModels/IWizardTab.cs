using System;

namespace MySchedular.ViewModels
{
    /// <summary>
    /// A step of the sale wizard (AppDoSaleTabViewModel): it asks for the next or previous step
    /// and tells the wizard when its model or its info has changed.
    /// </summary>
    public interface IWizardTab
    {
        event EventHandler<EventArgs> GoNextEventHandler;
        event EventHandler<EventArgs> GoPreviousEventHandler;
        event EventHandler<EventArgs> ModelChangeEventHandler;
        event EventHandler<EventArgs> InfoChangeEventHandler;
    }
}
