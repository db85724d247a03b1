/*
 * Extends Caliburn.Micro's window manager so each window it builds keeps a manual size rather than
 * sizing itself to its content.
 */
using System.ComponentModel.Composition;
using System.Windows;
using Caliburn.Micro;

namespace MySchedular
{
    public class AppWindowManager : WindowManager
    {
        protected override Window EnsureWindow(object model, object view, bool isDialog)
        {
            var window = base.EnsureWindow(model, view, isDialog);
            window.SizeToContent = SizeToContent.Manual;
            return window;
        }
    }
}
