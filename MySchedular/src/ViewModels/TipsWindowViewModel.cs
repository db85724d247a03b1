/*
 * Backs a tips window whose checkbox holds the inverse of a stored "hide at startup" flag.
 * LoadData reads the flag from LocalAppMainService and negates it into ShowAtStartup, and
 * deactivation negates the checkbox state and writes it back. LoadData has to run before the view
 * reads ShowAtStartup, or the checkbox starts out false.
 */
using System.ComponentModel.Composition;
using System.Windows.Input;
using Caliburn.Micro;
using LocalService;

namespace MySchedular.ViewModels
{
    [Export(typeof(TipsWindowViewModel))]
    public class TipsWindowViewModel : Screen
    {
        private string _displayName = AppResource.SchedulerResource.C_Tips;
        public override string DisplayName
        {
            get => this._displayName;
            set => this._displayName = value;
        }

        private LocalAppMainService localService = new LocalAppMainService();

        /// <summary>
        /// Holds the opposite of the stored hide flag and stays false until LoadData runs.
        /// </summary>
        private bool _showAtStartup;

        public void LoadData()
        {
            this._showAtStartup = !localService.getHideTipsAtStartup();
        }


        public string TipsMsg => AppResource.SchedulerResource.C_Tips_One;

        public bool ShowAtStartup
        {
            get => this._showAtStartup;
            set
            {
                this._showAtStartup = value;
                this.NotifyOfPropertyChange(() => this.ShowAtStartup);
            }
        }

        /// <summary>
        /// Runs on every deactivation, so closing with Escape also saves the checkbox state.
        /// </summary>
        protected override void OnDeactivate(bool close)
        {
            localService.setHideTipsAtStartup(!_showAtStartup);
        }

        public void PreviewKeyUp(KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
            {
                TryClose();
            }
        }

    }
}
