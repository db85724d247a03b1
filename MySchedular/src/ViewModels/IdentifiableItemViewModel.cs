/*
 * Base view model that holds a string Id for list items, with Caliburn change notification.
 */
using Caliburn.Micro;

namespace MySchedular.ViewModels
{
    public class IdentifiableItemViewModel:PropertyChangedBase
    {
        protected string _id;

        public string Id { get; set; }

    }
}
