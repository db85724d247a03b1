/*
 * Sets localized captions on the payment-method tab: the save button text, the add and delete
 * tooltips, and the payment-type group header. All of these come after InitializeComponent, so the
 * named controls exist when they are set.
 */
using Caliburn.Micro;
using MySchedular.Com;
using MySchedular.ViewModels;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for PaymentMethodCfgTabView.xaml
    /// </summary>
    public partial class PaymentMethodCfgTabView : UserControl
    {
        public PaymentMethodCfgTabView()
        {
            InitializeComponent();
            // to avoid resource key formatting problem
            this.SaveData.Content = AppResource.SchedulerResource.C_Save; 
            this.DoAdd.ToolTip = AppResource.SchedulerResource.C_Add;
            this.DoRemove.ToolTip = AppResource.SchedulerResource.C_Delete;
            this.grpMgPaymentType.Header = AppResource.SchedulerResource.Msg_Manage_Payment_Type;
        }
    }
}
