/*
 * Gives the CatEditView window its label and button text from SchedulerResource, right after
 * InitializeComponent.
 */
using System.Windows;
using AppResource;

namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for CatEditView.xaml
    /// </summary>
    public partial class CatEditView : Window
    {
        public CatEditView()
        {
            InitializeComponent();
            // Only the parent label gets a colon appended. The code, name and optional labels show
            // the resource text as it is.
            labelParentCat.Content = SchedulerResource.Label_Parent_Cat + ":" ;
            labelCode.Content = SchedulerResource.C_CatCode ;
            labelName.Content = SchedulerResource.C_CatName ;
            labelOpt.Content = SchedulerResource.C_Optional ;
            DoCancel.Content = SchedulerResource.C_Cancel ;
            DoSave.Content = SchedulerResource.C_Save ;
        }
    }
}
