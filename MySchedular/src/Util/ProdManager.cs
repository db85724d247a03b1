/*
 * Holds one lazily created instance that supplies product text: a fixed version string, an
 * about-style block built from resource strings, and display names for products, some with licence
 * state. The name overloads only format values passed in by callers.
 */
using Common.Util;
using AppResource;
using Common;

namespace MySchedular.Util
{
    public class ProdManager
    {
        /// <summary>
        /// Set on the first read of Instance and reused by every later read.
        /// </summary>
        private static ProdManager instance;
        public MyProd CurrentProd { set; get; }

        public string ProductVer
        {
            get
            {
                return "1.6.0.0";
            }
        }

        public string ProductInfo
        {
            get
            {
                string info = SchedulerResource.C_Version + " " + ProductVer;
                info += "\r\n" + SchedulerResource.C_CopyRight;
                info += "\r\n" + SchedulerResource.C_ReserveRight;
                return info;
            }
        }

        public string ProductToName(MyProd prod)
        {
            string type = "";
            // Any product other than Client falls through and yields an empty string.
            if (prod.Equals(MyProd.Client))
            {
                type = SchedulerResource.Prod_Client;
            }

            return type;
        }

        /// <summary>
        /// A product's name with its licence state, and the days left while the licence is in
        /// force, e.g. "Server (Ok, 20 Days)".
        /// </summary>
        public string ProductToName(MyProduct prod, LicenseStatus status, int daysLeft)
        {
            // The status enum is appended by its ToString name.
            string name = LicenseManager.Instance.ProductToName(prod) + " (" + status;
            // Only an Ok status shows the days; other statuses give just "Name (Status)".
            if (status.Equals(LicenseStatus.Ok))
            {
                name += ", " + daysLeft + " " + SchedulerResource.C_Days;
            }
            return name + ")";
        }

        private ProdManager()
        {
        }

        public static ProdManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ProdManager();
                }
                return instance;
            }
        }
    }
}
