namespace MySchedular.Views {
    using System.Windows;
    using System.Windows.Controls;
    using AppResource;

    public partial class ServiceSelectView : Window {

        /// <summary>    
        /// Initializes a new instance of the <see cref="ServiceSelectView"/> class.    
        /// </summary>    
        public ServiceSelectView() {
            InitializeComponent();
            // Only captions are set here; Caliburn.Micro binds each button's click to the
            // view-model method of the same name.
            DoOk.Content = SchedulerResource.C_Ok;

            DoClose.Content = SchedulerResource.C_Close;

        }


    }
}
