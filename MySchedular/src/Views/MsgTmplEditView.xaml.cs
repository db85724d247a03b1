/*
 * Captions the message template editor's two selectors, email template and keyword display, from
 * SchedulerResource once the XAML has loaded.
 */
using System.Windows;
using AppResource;

namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for MsgTmplEditView.xaml
    /// </summary>
    public partial class MsgTmplEditView : Window
    {
        public MsgTmplEditView()
        {
            InitializeComponent();
            SelectEmailTmpl.Content = SchedulerResource.C_EmailTmpl;
            SelectKeywordsDisplay.Content = SchedulerResource.C_TmplKeywords;
        }
    }
}
