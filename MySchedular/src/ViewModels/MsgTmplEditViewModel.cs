/*
 * Backs a settings dialog whose selected index is switched between 0 and 1 by two parameterless
 * actions. On refresh, keyboard focus moves to the view's SelectEmailTmpl element, and the Escape
 * key closes the screen.
 */
namespace MySchedular.ViewModels {
    using Caliburn.Micro;
    using MySchedular.Views;
    using System.ComponentModel.Composition;
    using System.Windows.Input;
    using AppResource;
    using MySchedular.Com;

    [Export(typeof (MsgTmplEditViewModel))]
    public class MsgTmplEditViewModel : BaseViewModel<MsgTmplEditView> {
        private string _displayName = SchedulerResource.C_Setting;
        public override string DisplayName {
            get { return _displayName; }
            set { _displayName = value; }
        }

        /// <summary>
        /// Moves focus to the view's SelectEmailTmpl element whenever this refresh hook is invoked.
        /// </summary>
        protected override void RefreshView() {
            this.ThisView.SelectEmailTmpl.Focus();
        }

        private BindableCollection<PropertyChangedBase> _cfgTabModels { get; set; }
        public BindableCollection<PropertyChangedBase> CfgTabModels {
            get { return this._cfgTabModels; }
            set {
                this._cfgTabModels = value;
                NotifyOfPropertyChange(() => CfgTabModels);
            }
        }

        /// <summary>
        /// Starts at -1, so nothing is selected until one of the two actions below runs.
        /// </summary>
        int _selectedIndex = -1;
        public int SelectedIndex {
            get { return _selectedIndex; }
            set {
                _selectedIndex = value;
                NotifyOfPropertyChange(() => SelectedIndex);
            }
        }

        public void SelectEmailTmpl() {
            this.SelectedIndex = 0;
        }

        public void SelectKeywordsDisplay() {
            this.SelectedIndex = 1;
        }

        /// <summary>
        /// Keys other than Escape are ignored.
        /// </summary>
        public void PreviewKeyUp(KeyEventArgs e) {
            if (e.Key.Equals(System.Windows.Input.Key.Escape)) {
                TryClose();
            }
        }
    }
}
