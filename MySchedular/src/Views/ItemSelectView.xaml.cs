/*
 * Code-behind for a pick-one window; after InitializeComponent it sets the prompt label and the OK
 * button caption from AppResource.SchedulerResource.
 */
using System.Windows;
using System.Windows.Controls;

namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for ItemSelectView.xaml
    /// </summary>
    public partial class ItemSelectView : Window
    {
        public ItemSelectView()
        {
            InitializeComponent();
            this.lableSelectOne.Content = AppResource.SchedulerResource.Msg_Select_One_From_List;
            this.DoOk.Content = AppResource.SchedulerResource.C_Ok;
        }
    }
}
