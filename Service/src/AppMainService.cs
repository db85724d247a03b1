/*
 * Reads and writes the application's settings, which are stored as string key/value pairs through
 * settingDao. It turns them into the configuration objects the screens use and writes those
 * objects back field by field. Most readers list every setting once and pick values with
 * getValebyKey, which yields an empty string for a missing key, and several replace empty values
 * with defaults. PrepareData seeds a new database by calling the other services in turn: settings,
 * category roots, sample records, roles, then an admin account. Notification settings are kept
 * apart as one document in a LiteDB file that is opened for each call.
 */
using System;
using System.Collections.Generic;
using Dto;
using Dao;
using Common;
using Common.Util;
using LiteDB;
using System.Linq;
using AppResource;

namespace Service
{
    /// <summary>
    /// Its dependencies are public settable properties. Each must be assigned before the methods
    /// that use it run, because no method here checks one for null.
    /// </summary>
    public class AppMainService : IAppMainService
    {
        /// <summary>
        /// Every settings read and write in this class goes through this, apart from the
        /// notification methods.
        /// </summary>
        public IAppSettingDao settingDao { get; set; }
        /// <summary>
        /// roleService, accountService and the sample-data services are used only by PrepareData.
        /// </summary>
        public IRoleService roleService { get; set; }
        public IAccountService accountService { get; set; }
       
        public IClientService clientService { get; set; }
        public IResourceService resourceService { get; set; }
        public IMyServService myServService { get; set; }
        /// <summary>
        /// Used only by PrepareData, to save the category roots.
        /// </summary>
        public ICatItemDao catDao { get; set; }
        
        /// <summary>
        /// Reading SessionFactory is the whole effect here: the value is discarded, so the call
        /// exists only to make the property's getter run.
        /// </summary>
        public void InitDbFactory()
        {
            var temp = Dao.Generic.SessionProvider.SessionFactory;
        }
        /// <summary>
        /// Seeds a first-run database: a fresh vendor id, sample vendor details, the calendar's layout, the category roots, sample clients,
        /// resources and services, three roles and a default admin account. Each call writes a new
        /// vendor id.
        /// </summary>
        public void PrepareData() {
           
             //update some config
            settingDao.UpdateValue(Common.SettingKey.VendorId.ToString(), Common.Util.ShortGuid.NewGuid().ToString());

            // The sample vendor details are SchedulerResource text, not user input, and
            // updateVenderCfg later overwrites them with whatever the vendor screen saves.
            settingDao.UpdateValue(Common.SettingKey.Vendor_Adr1.ToString(), AppResource.SchedulerResource.Msg_Sample_Adr1);
            settingDao.UpdateValue(Common.SettingKey.Vendor_Adr2.ToString(), AppResource.SchedulerResource.Msg_Sample_Adr2);
            settingDao.UpdateValue(Common.SettingKey.Vendor_Contact.ToString(), AppResource.SchedulerResource.Msg_Sample_Contact);
            settingDao.UpdateValue(Common.SettingKey.Vendor_Name.ToString(), AppResource.SchedulerResource.Msg_Sample_CompanyName);
            settingDao.UpdateValue(Common.SettingKey.Vendor_Other.ToString(), AppResource.SchedulerResource.Msg_Sample_CompanyOther);


            // The calendar's layout, in the units and among the choices of the settings screen:
            // widths and heights in pixels; the time slot, the day's start and end and the
            // shortest appointment in minutes.
            settingDao.UpdateValue(Common.SettingKey.StylistColumnWidth.ToString(), "160");
            settingDao.UpdateValue(Common.SettingKey.HeaderHeight.ToString(), "40");
            settingDao.UpdateValue(Common.SettingKey.RowHeight.ToString(), "30");
            settingDao.UpdateValue(Common.SettingKey.TimeScale.ToString(), "15");
            // Worked example: a start of 480 and an end of 1200 minutes give a day from 8:00 to
            // 20:00. That is 720 minutes, or 48 slots of the 15-minute scale set above.
            settingDao.UpdateValue(Common.SettingKey.StartTime.ToString(), "480");
            settingDao.UpdateValue(Common.SettingKey.EndTime.ToString(), "1200");
            settingDao.UpdateValue(Common.SettingKey.Appt_MinDuration.ToString(), "15");

            // The roots that product and service categories are made under; ProdCatService
            // finds them by name.
            catDao.Save(new CatItem { Name = ConstantUtil.SERVICE_ROOT_NAME });
            // The root names come from ConstantUtil, so this seed and the code that looks the
            // roots up by name use the same strings.
            catDao.Save(new CatItem { Name = ConstantUtil.REGULAR_ROOT_NAME });

            //create sample data
            clientService.CreateSampleClient();
            resourceService.CreateSampleResource();
            myServService.createSampleService();

            //update roles
            // Each role takes the Id the 2.0 -> 2.1.0 upgrade step gave it, so the roles that step
            // inserted are updated here rather than made a second time.
            AppRoleDto adminRole = new AppRoleDto();
            adminRole.Id = "6YNte_FBYUmE-pirvmPb8A";
            adminRole.Name = AppResource.SchedulerResource.C_Role_Admin;
            adminRole.Description = AppResource.SchedulerResource.C_Role_Admin_Desc;
            adminRole.IsActive = true;
            // Permissions is one comma-separated string of PermisionName names with no spaces. The
            // admin role gets sixteen of them, and it is the only role here with Setting,
            // ManageData, QuickReport or the billing and sale-record permissions.
            adminRole.Permissions = PermisionName.ViewCalendar.ToString() + "," +
                                    PermisionName.CreateAppt.ToString() + "," +
                                    PermisionName.ModifyAppt.ToString() + "," +
                                    PermisionName.ViewInvoice.ToString() + "," +
                                    PermisionName.CreateInvoice.ToString() + "," +
                                    PermisionName.DoPayment.ToString() + "," +
                                    PermisionName.ModifyPayment.ToString() + "," +
                                    PermisionName.BillingAndInvoice.ToString() + "," +
                                    PermisionName.ManageBilling.ToString() + "," +
                                    PermisionName.ManageInvoice.ToString() + "," +
                                    PermisionName.ManagePayment.ToString() + "," +
                                    PermisionName.ManageSaleRecord.ToString() + "," +
                                    PermisionName.ManageCustomers.ToString() + "," +
                                    PermisionName.QuickReport.ToString() + "," +
                                    PermisionName.Setting.ToString() + "," +
                                    PermisionName.ManageData.ToString();
            // The id of the admin role is kept because the default account below is attached to
            // it.
            var id = roleService.CreateOrUpdateRole(adminRole, UserName.System.ToString());

            AppRoleDto receptionRole = new AppRoleDto();
            receptionRole.Id = "0-FjChs9tk-iiuMqYu7dfw";
            receptionRole.Name = AppResource.SchedulerResource.C_Role_Reception;
            receptionRole.Description = AppResource.SchedulerResource.C_Role_Reception_Desc;
            receptionRole.IsActive = true;

            // Reception gets seven names: calendar viewing, creating and modifying appointments,
            // viewing and creating invoices, taking payment and managing customers.
            receptionRole.Permissions = PermisionName.ViewCalendar.ToString() + "," +
                                        PermisionName.CreateAppt.ToString() + "," +
                                        PermisionName.ModifyAppt.ToString() + "," +
                                        PermisionName.ViewInvoice.ToString() + "," +
                                        PermisionName.CreateInvoice.ToString() + "," +
                                        PermisionName.DoPayment.ToString() + "," +
                                        PermisionName.ManageCustomers.ToString();

            // The ids returned for the reception and manager roles are not kept, because nothing
            // later in this method refers to them.
            roleService.CreateOrUpdateRole(receptionRole, UserName.System.ToString());

            AppRoleDto managerRole = new AppRoleDto();
            managerRole.Id = "aBIjr7w4i0e1mqxVHcLpGQ";
            managerRole.Name = AppResource.SchedulerResource.C_Role_Manager;
            managerRole.Description = AppResource.SchedulerResource.C_Role_Manager_Desc;
            managerRole.IsActive = true;
            // The manager list names the same seven permissions as reception's, so until one is
            // edited the two roles grant the same rights.
            managerRole.Permissions = PermisionName.ViewCalendar.ToString() + "," +
                                        PermisionName.CreateAppt.ToString() + "," +
                                        PermisionName.ModifyAppt.ToString() + "," +
                                        PermisionName.ViewInvoice.ToString() + "," +
                                        PermisionName.CreateInvoice.ToString() + "," +
                                        PermisionName.DoPayment.ToString() + "," +
                                        PermisionName.ManageCustomers.ToString();

            roleService.CreateOrUpdateRole(managerRole, UserName.System.ToString());

            //add default user
            accountService.createAccount("admin", "admin", id, true, UserName.System.ToString());

        }
       

        /// <summary>
        /// Lists all settings once and fills each field with getValebyKey. A key that has no
        /// setting row therefore gives an empty string, not null.
        /// </summary>
        public VenderCfgDto getVenderCfg() {
            VenderCfgDto dto = new VenderCfgDto();
            var settings = settingDao.List();
            dto.Id = getValebyKey(SettingKey.VendorId,settings);
            dto.LogoId = getValebyKey(SettingKey.VendorLogo, settings);
            dto.InvoiceFooter = getValebyKey(SettingKey.InvoiceFooterText, settings);
            dto.Name = getValebyKey(SettingKey.Vendor_Name, settings);
            dto.Other = getValebyKey(SettingKey.Vendor_Other, settings);
            dto.Adr1 = getValebyKey(SettingKey.Vendor_Adr1, settings);
            dto.Adr2 = getValebyKey(SettingKey.Vendor_Adr2, settings);
            dto.Contact = getValebyKey(SettingKey.Vendor_Contact, settings);

            var temp= getValebyKey(SettingKey.InvoiceHeaderFontSize, settings);
            // Worked example: with no InvoiceHeaderFontSize row, getValebyKey returns "" and the
            // field becomes "12". Content font size defaults the same way, and border size
            // defaults to "1". A stored non-empty value is passed through unchanged as a string.
            dto.InvoiceHeaderFontSize = temp.Equals("")?"12":temp;
            temp = getValebyKey(SettingKey.InvoiceContentFontSize, settings);
            dto.InvoiceContentFontSize =temp.Equals("") ? "12" : temp;
            temp = getValebyKey(SettingKey.InvoiceBorderSize, settings);
            dto.InvoiceBorderSize = temp.Equals("") ? "1" : temp;

            dto.InvoiceWaterMark = getValebyKey(SettingKey.InvoiceWaterMark, settings);
            dto.InvoiceWaterMarkFontSize = getValebyKey(SettingKey.InvoiceWaterMarkFontSize, settings);
            // The watermark text has no default, but its font size falls back to "140" when it is
            // empty.
            if (dto.InvoiceWaterMarkFontSize == "")
                dto.InvoiceWaterMarkFontSize = "140";

            return dto;
        }
        /// <summary>
        /// Writes every field back, empty ones included. The Id field overwrites the stored
        /// VendorId, so pass a dto filled by getVenderCfg unless the vendor id is meant to change.
        /// </summary>
        public void updateVenderCfg(VenderCfgDto cfg) { 
            settingDao.UpdateValue(Common.SettingKey.VendorLogo.ToString(), cfg.LogoId);
            settingDao.UpdateValue(Common.SettingKey.Vendor_Adr1.ToString(), cfg.Adr1);
            settingDao.UpdateValue(Common.SettingKey.Vendor_Adr2.ToString(), cfg.Adr2);
            settingDao.UpdateValue(Common.SettingKey.Vendor_Contact.ToString(), cfg.Contact);
            settingDao.UpdateValue(Common.SettingKey.VendorId.ToString(), cfg.Id);
            settingDao.UpdateValue(Common.SettingKey.Vendor_Name.ToString(), cfg.Name);
            settingDao.UpdateValue(Common.SettingKey.Vendor_Other.ToString(), cfg.Other);
            settingDao.UpdateValue(Common.SettingKey.InvoiceFooterText.ToString(), cfg.InvoiceFooter);
            settingDao.UpdateValue(Common.SettingKey.InvoiceHeaderFontSize.ToString(), cfg.InvoiceHeaderFontSize);
            settingDao.UpdateValue(Common.SettingKey.InvoiceContentFontSize.ToString(), cfg.InvoiceContentFontSize);
            settingDao.UpdateValue(Common.SettingKey.InvoiceBorderSize.ToString(), cfg.InvoiceBorderSize);
            settingDao.UpdateValue(Common.SettingKey.InvoiceWaterMark.ToString(), cfg.InvoiceWaterMark);
            settingDao.UpdateValue(Common.SettingKey.InvoiceWaterMarkFontSize.ToString(), cfg.InvoiceWaterMarkFontSize);
        }

        /// <summary>
        /// Numeric fields are parsed from the stored strings with AppUtil helpers. ScannerDpi is
        /// the only float, and the rest are ints. The string fields get "" for keys that have no
        /// row.
        /// </summary>
        public AppCfgDto getCfg() {
            AppCfgDto cfg = new AppCfgDto();

            IList<AppSetting> setttings = settingDao.List();
            cfg.ApptBilledColor=getValebyKey(SettingKey.ApptBilledColor,setttings);
            cfg.ApptCanceledColor = getValebyKey(SettingKey.ApptCanceledColor, setttings);
            cfg.ApptCheckedInColor = getValebyKey(SettingKey.ApptCheckedInColor, setttings);
            cfg.ApptClosedColor = getValebyKey(SettingKey.ApptClosedColor, setttings);
            cfg.ApptNewColor = getValebyKey(SettingKey.ApptNewColor, setttings);
            cfg.ApptPaidColor = getValebyKey(SettingKey.ApptPaidColor, setttings);
            cfg.ApptHasBalanceColor = getValebyKey(SettingKey.ApptHasBalanceColor, setttings);
            cfg.BkPath = getValebyKey(SettingKey.BkPath, setttings);
            cfg.CalenderEnd = AppUtil.StrToInt(getValebyKey(SettingKey.CalenderEnd, setttings));
            cfg.CalenderStart = AppUtil.StrToInt(getValebyKey(SettingKey.CalenderStart, setttings));
            cfg.ColumnWidth = AppUtil.StrToInt(getValebyKey(SettingKey.ColumnWidth, setttings));
            cfg.HeaderBkColor = getValebyKey(SettingKey.HeaderBkColor, setttings);
            cfg.HeaderHeight = AppUtil.StrToInt(getValebyKey(SettingKey.HeaderHeight, setttings));
            cfg.OffPeakTimeColor = getValebyKey(SettingKey.OffPeakTimeColor, setttings);
            cfg.PeakTimeColor = getValebyKey(SettingKey.PeakTimeColor, setttings);
            cfg.RowHeight = AppUtil.StrToInt(getValebyKey(SettingKey.RowHeight, setttings));
            cfg.ScannerDpi = AppUtil.StrToFloat(getValebyKey(SettingKey.ScannerDpi, setttings));
            cfg.ScannerId = getValebyKey(SettingKey.ScannerId, setttings);
            cfg.ScannerName = getValebyKey(SettingKey.ScannerName, setttings);
            cfg.ServerIp = getValebyKey(SettingKey.ServerIp, setttings);
            cfg.ServerPort = getValebyKey(SettingKey.ServerPort, setttings);
            cfg.TimeScale = AppUtil.StrToInt(getValebyKey(SettingKey.TimeScale, setttings));
            cfg.ApptToolTip = getValebyKey(SettingKey.ApptToolTip, setttings);

            // The screens read settings by key through Master and Vender. One store is kept, so
            // every stored value is a master value and the store overrides none.
            cfg.Master = new Dictionary<SettingKey, string>();
            // Unlike getValebyKey, this loop lets a later row with the same key replace an earlier
            // one. It leaves out rows whose value is null or whose key does not parse as a
            // SettingKey. Enum.TryParse also accepts a numeric string as a key.
            foreach (AppSetting setting in setttings)
            {
                SettingKey key;
                if (setting.Value != null && Enum.TryParse(setting.Key, out key))
                    cfg.Master[key] = setting.Value;
            }
            // Vender starts empty, so updateAppCfg writes back through it only the keys a screen
            // sets afterwards.
            cfg.Vender = new Dictionary<SettingKey, string>();

            return cfg;
        }
        public AdvCfg getAdvCfg()
        {
            AdvCfg acfg = new AdvCfg();

            IList<AppSetting> setttings = settingDao.List();
       
            return acfg;
        }
        
        public void updateAdvCfg(AdvCfg cfg) { }

        /// <summary>
        /// Each flag is false when its value is missing or empty. It is true only on an exact,
        /// case-sensitive match with TrueFalse.True's name, so a stored "true" in lower case reads
        /// as false.
        /// </summary>
        public OtherCfg getOtherCfg(){
            OtherCfg ocfg = new OtherCfg();

            // Unlike the other readers, this one fetches each key with its own GetValue call
            // instead of listing all settings.
            var temp = settingDao.GetValue(SettingKey.EnableSimpleAuth.ToString());
            if(string.IsNullOrEmpty(temp))
                ocfg.EnableSimpleAuth = false;
            else
                ocfg.EnableSimpleAuth =TrueFalse.True.ToString().Equals(temp)?true:false;

            temp = settingDao.GetValue(SettingKey.EnableBilling.ToString());
            if (string.IsNullOrEmpty(temp))
                ocfg.EnableBilling = false;
            else
                ocfg.EnableBilling = TrueFalse.True.ToString().Equals(temp) ? true : false;

            temp = settingDao.GetValue(SettingKey.DisableWaitingList.ToString());
            if (string.IsNullOrEmpty(temp))
                ocfg.DisableWaitingList = false;
            else
                ocfg.DisableWaitingList = TrueFalse.True.ToString().Equals(temp) ? true : false;
            return ocfg;
        }
        /// <summary>
        /// Writes each flag as the name of TrueFalse.True or TrueFalse.False, the form getOtherCfg
        /// tests for, so a save followed by a load keeps the values.
        /// </summary>
        public void updateOtherCfg(OtherCfg cfg) {

            string svalue = cfg.EnableSimpleAuth? TrueFalse.True.ToString(): TrueFalse.False.ToString();
            settingDao.UpdateValue(SettingKey.EnableSimpleAuth.ToString(), svalue);
            string bvalue = cfg.EnableBilling ? TrueFalse.True.ToString() : TrueFalse.False.ToString();
            settingDao.UpdateValue(SettingKey.EnableBilling.ToString(),bvalue);
            string wvalue = cfg.DisableWaitingList ? TrueFalse.True.ToString() : TrueFalse.False.ToString();
            settingDao.UpdateValue(SettingKey.DisableWaitingList.ToString(), wvalue);

        }

        /// <summary>
        /// Scans the list in order and compares each row's key with the enum's name using
        /// string.Equals, which is case-sensitive and ordinal. The first matching row wins. A
        /// missing key yields "", not null, which is what callers test for with Equals(""). A row
        /// that exists returns its value as stored.
        /// </summary>
        private string getValebyKey(SettingKey key, IList<AppSetting> settings){
            foreach(AppSetting setting in settings){
                if (setting.Key.Equals(key.ToString())) {
                    return setting.Value;
                }
            }
            return "";
        }

        /// <summary>
        /// Scans the whole settings list for AppCulture. SupportedCulture.EnglishUS is returned
        /// only when no such row exists, while an existing row's value is returned as stored, even
        /// if it is empty.
        /// </summary>
        public string getCurrentCulture() {
            IList<AppSetting> settings = settingDao.List();
            foreach (AppSetting setting in settings)
            {
                if (setting.Key.Equals(SettingKey.AppCulture.ToString()))
                {
                    return setting.Value;
                }
            }
            return SupportedCulture.EnglishUS;
        }

        /// <summary>
        /// Writes the fields in a fixed order and turns numbers into strings with ToString. Vender
        /// entries are applied last, so they win over a field written above. For example, TimeScale
        /// 15 in the field and "30" in Vender leaves "30" stored.
        /// </summary>
        public void updateAppCfg(AppCfgDto cfg)
        {
            settingDao.UpdateValue(Common.SettingKey.ApptBilledColor.ToString(), cfg.ApptBilledColor);
            settingDao.UpdateValue(Common.SettingKey.ApptCanceledColor.ToString(), cfg.ApptCanceledColor);
            settingDao.UpdateValue(Common.SettingKey.ApptCheckedInColor.ToString(), cfg.ApptCheckedInColor);
            settingDao.UpdateValue(Common.SettingKey.ApptClosedColor.ToString(), cfg.ApptClosedColor);
            settingDao.UpdateValue(Common.SettingKey.ApptNewColor.ToString(), cfg.ApptNewColor);
            settingDao.UpdateValue(Common.SettingKey.ApptPaidColor.ToString(), cfg.ApptPaidColor);
            settingDao.UpdateValue(Common.SettingKey.ApptHasBalanceColor.ToString(), cfg.ApptHasBalanceColor);
            settingDao.UpdateValue(Common.SettingKey.BkPath.ToString(), cfg.BkPath);
            settingDao.UpdateValue(Common.SettingKey.CalenderEnd.ToString(), cfg.CalenderEnd.ToString());
            settingDao.UpdateValue(Common.SettingKey.CalenderStart.ToString(), cfg.CalenderStart.ToString());
            settingDao.UpdateValue(Common.SettingKey.ColumnWidth.ToString(), cfg.ColumnWidth.ToString());
            settingDao.UpdateValue(Common.SettingKey.HeaderBkColor.ToString(), cfg.HeaderBkColor);
            settingDao.UpdateValue(Common.SettingKey.HeaderHeight.ToString(), cfg.HeaderHeight.ToString());
            settingDao.UpdateValue(Common.SettingKey.OffPeakTimeColor.ToString(), cfg.OffPeakTimeColor);
            settingDao.UpdateValue(Common.SettingKey.PeakTimeColor.ToString(), cfg.PeakTimeColor);
            settingDao.UpdateValue(Common.SettingKey.RowHeight.ToString(), cfg.RowHeight.ToString());
            settingDao.UpdateValue(Common.SettingKey.ScannerDpi.ToString(), cfg.ScannerDpi.ToString());
            settingDao.UpdateValue(Common.SettingKey.ScannerId.ToString(), cfg.ScannerId);
            settingDao.UpdateValue(Common.SettingKey.ScannerName.ToString(), cfg.ScannerName);
            settingDao.UpdateValue(Common.SettingKey.ServerIp.ToString(), cfg.ServerIp);
            settingDao.UpdateValue(Common.SettingKey.ServerPort.ToString(), cfg.ServerPort);
            settingDao.UpdateValue(Common.SettingKey.TimeScale.ToString(), cfg.TimeScale.ToString());
            settingDao.UpdateValue(Common.SettingKey.ApptToolTip.ToString(), cfg.ApptToolTip);
            // Values a screen changed by key (AppCfgDto.setValue) are written last.
            if (cfg.Vender != null)
            {
                foreach (var kv in cfg.Vender)
                    settingDao.UpdateValue(kv.Key.ToString(), kv.Value);
            }
        }

        /// <summary>
        /// Uses Find rather than GetValue so that a missing Lic_Base row can be detected here and
        /// returned as "".
        /// </summary>
        public string getLicense() {
            var setting= settingDao.Find(SettingKey.Lic_Base.ToString());
            return setting == null ? "" : setting.Value;
        }

        public void updateLicense(string key) {
            settingDao.UpdateValue(SettingKey.Lic_Base.ToString(), key);
        }
        public void updateTFlag(string value)
        {
            settingDao.UpdateValue(SettingKey.TFlag.ToString(), value);
        }

        /// <summary>
        /// Returns whatever GetValue gives for TFlag, with no default applied here.
        /// </summary>
        public string getTFlag() { 
            return settingDao.GetValue(SettingKey.TFlag.ToString());
        }

        /// <summary>
        /// Like getTFlag, this applies no default and returns GetValue's result for DbVersion as it
        /// is.
        /// </summary>
        public string getDbVersion() {
            return settingDao.GetValue(SettingKey.DbVersion.ToString());
        }

        /// <summary>
        /// Generic accessors for any SettingKey, with the key's enum name used as the stored key,
        /// the same form as every other method here.
        /// </summary>
        public string getSettingValue(SettingKey key){
           return settingDao.GetValue(key.ToString());
        }

        public void setSettingValue(SettingKey key, string value) { 
           settingDao.UpdateValue(key.ToString(), value);
        }

        /// <summary>
        /// Opens the LiteDB file at AppUtil.DBSecFilePath for this call only, and the using block
        /// disposes it on return. The first document in the NotifyCfg collection is returned, and
        /// null means none has been saved yet.
        /// </summary>
        public NotifyCfg getNotifyCfg() {
            using (var shareDb = new LiteDatabase(AppUtil.DBSecFilePath))
            {
                var usersCol = shareDb.GetCollection<NotifyCfg>("NotifyCfg");
                var cfgs = usersCol.FindAll();
                if (cfgs.Count() > 0)
                {
                    return cfgs.First();
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Replaces the whole collection: every stored document is deleted by its Id before the new
        /// one is inserted. The collection is left with a single document for getNotifyCfg to
        /// return.
        /// </summary>
        public void updateNotifyCfg(NotifyCfg notifyCfg) {
            using (var shareDb = new LiteDatabase(AppUtil.DBSecFilePath))
            {
                var usersCol = shareDb.GetCollection<NotifyCfg>("NotifyCfg");
                var all = usersCol.FindAll();
                foreach (var one in all)
                {
                    usersCol.Delete(one.Id);
                }

                usersCol.Insert(notifyCfg);
            }
        }
    }
   
}
