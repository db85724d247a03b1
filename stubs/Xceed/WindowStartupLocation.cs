// Stand-in for the Xceed WPF toolkit's WindowStartupLocation, written from this repository's
// callers (window settings of the login and start screens).
namespace Xceed.Wpf.Toolkit
{
    public enum WindowStartupLocation
    {
        Center,
        Manual
    }
}
