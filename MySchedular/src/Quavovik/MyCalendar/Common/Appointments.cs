using System.Collections.ObjectModel;

namespace Quavovik.MyCalendar.Common
{
    /// <summary>
    /// The items a calendar shows; it redraws them whenever this collection changes.
    /// </summary>
    public class Appointments : ObservableCollection<Appointment>
    {
    }
}
