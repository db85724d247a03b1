namespace MySchedular.Views {
    using System.Windows;
    using System.Windows.Controls;
    using AppResource;

    public partial class ResourceSelectView : Window {

        
        /// <summary>    
        /// Initializes a new instance of the <see cref="ResourceSelectView"/> class.    
        /// </summary>    
        public ResourceSelectView() {
            InitializeComponent();

            // Captions must follow InitializeComponent, which creates the DoOk and DoClose fields.
            DoOk.Content = SchedulerResource.C_Ok ;
            DoClose.Content = SchedulerResource.C_Close;
        }


    }
}
