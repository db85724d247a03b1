using System.Windows.Controls;

namespace MySchedular.ViewModels
{
    /// <summary>
    /// A screen shown in a tab that is handed its TabItem when the tab is made, so it can keep
    /// the tab's title up to date.
    /// </summary>
    public interface TabModelIntf
    {
        void SetTabItem(TabItem tab);
    }
}
