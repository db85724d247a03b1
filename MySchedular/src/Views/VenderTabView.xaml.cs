using System.Windows;
using System.Windows.Controls;

namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for VenderTabView.xaml
    /// </summary>
    public partial class VenderTabView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VenderTabView"/> class.
        /// </summary>
        public VenderTabView()
        {
            InitializeComponent();
            // Only these three buttons are localized. DoAddVender and DoAddCoop keep the fixed
            // English content set in the XAML.
            this.DoEdit.Content = AppResource.SchedulerResource.C_Edit;
            this.DoRefresh.Content = AppResource.SchedulerResource.C_Refresh;
            this.DoRemove.Content = AppResource.SchedulerResource.C_Remove;
        }
    }
}
