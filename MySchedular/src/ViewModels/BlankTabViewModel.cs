/*
 * Exported screen with no state or behaviour of its own.
 */
using Caliburn.Micro;
using System.ComponentModel.Composition;

namespace MySchedular.ViewModels
{
    [Export(typeof(BlankTabViewModel))]
    public class BlankTabViewModel : Screen
    {

    }
}
