/*
 * Builds each window through the base window manager, then switches off sizing to content so the
 * window keeps a manual size.
 */
using System.Windows;
using Caliburn.Micro;

namespace MyServer
{
    public class AppWindowManager : WindowManager 
    {
        protected override Window EnsureWindow(object model, object view, bool isDialog)
        {
            Window window = base.EnsureWindow(model, view, isDialog);
            window.SizeToContent = SizeToContent.Manual;
            return window;
        }

    }
}
