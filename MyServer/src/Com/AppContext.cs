/*
 * Holds application-wide state behind a lazily created single instance: server configuration, a
 * backup runner, the window manager and limits tied to the license. Each limit getter queries
 * LicenseManager on every read. With an Ok license, clients are capped by the license feature
 * flags, while customers and resources return -1; without it, each limit returns its field.
 */
using System;
using Common.Util;
using Common;
using Caliburn.Micro;

namespace MyServer.Com
{
    public class AppContext
    {
        public int ProcessThread = 1;

       
        public int _MaxClients = 2;
        public  int MaxClients
        {
            get
            {
               // Without an Ok license status, the _MaxClients field is returned, which defaults
               // to 2.
               if(!LicenseManager.Instance.GetLicenseStatus(MyProduct.TEST_CONNECT_SERVER).  
                   Equals(LicenseStatus.Ok))
                   return _MaxClients;

               bool[] licenseFeatures = LicenseManager.Instance.GetLicenseFeatures(MyProduct.TEST_CONNECT_SERVER);
               if (licenseFeatures == null) return 2;
                //will convert ot ints
               return BsToInt(licenseFeatures);
            }
            
        }
        /// <summary>
        /// Reads the flags as one binary number with the first element most significant, so {true,
        /// false, true} builds "101" and gives 5.
        /// </summary>
        private int BsToInt(bool[] bs)
        {
            string r = "";
            foreach (bool b in bs)
                r += b ? "1" : "0";
            return Convert.ToInt32(r, 2);
        }

        public Dto.ServerCfg serverCfg;
        public DataBackupRunner bkRunner;

        public int _MaxCustomers = 100;
        public int MaxCustomers
        {
            get
            {
                 if(LicenseManager.Instance.GetLicenseStatus(MyProduct.TEST_CONNECT_SERVER).  
                   Equals(LicenseStatus.Ok))
                     return -1;
                     return _MaxCustomers;
            }
        }
        public int _MaxResources = 3;
        public int MaxResources
        {
            get
            {
                if (LicenseManager.Instance.GetLicenseStatus(MyProduct.TEST_CONNECT_SERVER).
                  Equals(LicenseStatus.Ok))
                    return -1;
                return _MaxResources;
            }
        }
        private static AppContext instance;
        private AppContext() {}

        public static AppContext Instance
        {
            get
            {
                // Created on first access, and the private constructor leaves this as the only way
                // to construct it.
                if (instance == null)
                {
                    instance = new AppContext();
                }
                    return instance;
                }
            }
        
        private IWindowManager v;

        public IWindowManager windowManager
        {
            get
            {
                return v;
            }
            set
            {
                v = value;
            }
        }
    }
}
