/*
 * Exposes an AdvCfg object for view binding and raises a change notification each time it is
 * replaced; SaveData shows the localized "setting is saved" popup.
 */
using Caliburn.Micro;
using Dto;
using MySchedular.Com;
using System.ComponentModel.Composition;

namespace MySchedular.ViewModels
{
    [Export(typeof(AdvCfgTabViewModel))]
    public class AdvCfgTabViewModel : PropertyChangedBase
    {
        private AdvCfg _cfg;
        public AdvCfg AdvCfg
        {
            get => _cfg;
            set
            {
                _cfg = value;
                NotifyOfPropertyChange(() => AdvCfg);
            }
        }

        

        public void SaveData()
        {
            Util.PopUpUtil.Info(AppResource.SchedulerResource.Msg_C_SettingIsSaved);
        }


        public void LoadData()
        {
        }

    }
}
