/*
 * Declares application-wide setup and settings access: InitDbFactory and PrepareData, getters and
 * updaters for the vender, app, advanced, other and notify configuration, license and TFlag
 * values, the database version, and string get and set of any setting by SettingKey.
 */
using Dao;
using Dao.Generic;
using Dto;
using Common;

namespace Service
{
    public interface IAppMainService
    {

        void InitDbFactory();

        void PrepareData();

        #region Venderconfig
        VenderCfgDto getVenderCfg();

        void updateVenderCfg(VenderCfgDto cfg);
        #endregion

        #region AppconfigSettings
        AppCfgDto getCfg();

        AdvCfg getAdvCfg();

        void updateAdvCfg(AdvCfg cfg);

        OtherCfg getOtherCfg();

        void updateOtherCfg(OtherCfg cfg);

        string getCurrentCulture();

        void updateAppCfg(AppCfgDto cfg);
        #endregion

     
        string getLicense();

        void updateLicense(string key);

        void updateTFlag(string value);

        string getTFlag();

        string getDbVersion();

        string getSettingValue(SettingKey key);

        void setSettingValue(SettingKey key, string value);
        NotifyCfg getNotifyCfg();
        void updateNotifyCfg(NotifyCfg notifyCfg);
    }
}
