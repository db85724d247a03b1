/*
 * Loads this configuration tab's XAML and fills the add and remove tooltips, the save caption and
 * the header from SchedulerResource strings.
 */
using System.Windows;
using System.Windows.Controls;
using AppResource;
using Dto;

namespace MySchedular.Views
{
    public partial class DyPropertyCfgTabView
    {
        public DyPropertyCfgTabView()
        {
            // Must run first, because the named controls are only set once the XAML is loaded.
            InitializeComponent();
            DoAddClient.ToolTip = SchedulerResource.ToolTip_Add_Client_Field ;
            DoRemoveClient.ToolTip = " "+SchedulerResource.ToolTip_Remove_Dy_Field;
            SaveData.Content = SchedulerResource.C_Save;
            labelCustModel.Header = SchedulerResource.Label_Cust_Model;
        }

    }
}
