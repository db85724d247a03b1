/*
 * Keeps the comma-separated license key string as a single lazily created instance and answers
 * license questions for each product. Each query finds a key in LicenseStr by testing every entry
 * with an SKGL Validate object set to the product's secret phrase from GetProdPhase, so a key
 * counts only for the product it was made with. Installed products, feature flags, days left and
 * status all come from that lookup, and each call validates again instead of caching.
 */
using AppResource;
using Common;
using SKGL;
using System.Collections.Generic;
using System.Linq;

namespace Common.Util {
    /// <summary>
    /// Wrapper about SKGL's Validate library
    /// </summary>
    public class LicenseManager {
        // The single instance.
        static LicenseManager instance;

        /// <summary>
        /// Product whose display name ProductTitle returns; it is not checked against the installed
        /// keys.
        /// </summary>
        MyProduct _currentProd;
        public MyProduct CurrentProd {
            get { return _currentProd; }
            set { _currentProd = value; }
        }

        /// <summary>
        /// The database version this program works with: the last one DbService upgrades to.
        /// </summary>
        public string DbVersion {
            get { return "2.2.0"; }
        }

        public string ProductVer {
            get { return ProdManager.Instance.ProductVer; }
        }

        public string ProductInfo {
            get { return ProdManager.Instance.ProductInfo; }
        }

        public string ProductTitle {
            get { return ProductToName(CurrentProd); }
        }

        /// <summary>
        /// Names of the products that have a key installed.
        /// </summary>
        public IEnumerable<string> Products {
            // Names come out in the fixed order of getInstalledProds. None of those four products
            // has a case in ProductToName, so each appears under its enum name: with Career and
            // Eye installed, the result is Career, Eye.
            get { return getInstalledProds().Select(p => ProductToName(p)); }
        }

        /// <summary>
        /// Several enum values share one resource name, so the mapping cannot be reversed; any
        /// value without a case falls back to its enum name.
        /// </summary>
        public string ProductToName(MyProduct pro) {
            switch (pro) {
                case MyProduct.Server:
                case MyProduct.SchedulerServer:
                case MyProduct.TEST_CONNECT_SERVER:
                    return SchedulerResource.Prod_Server;
                case MyProduct.Scheduler:
                case MyProduct.Suite:
                    return SchedulerResource.Prod_Client;
                case MyProduct.ModBasic:
                case MyProduct.QUAVOVIK:
                    return SchedulerResource.Prod_Basic;
                default:
                    return pro.ToString();
            }
        }

        public string ProductToNameShort(MyProduct pro) {
            return ProductToName(pro);
        }

        /// <summary>
        /// Holds comma-separated keys with no trimming, so a space after a comma stays part of the
        /// key passed to Validate.
        /// </summary>
        string _licenseStr;
        public string LicenseStr {
            get { return _licenseStr; }
            set { _licenseStr = value; }
        }

        /// <summary>
        /// Get the key of this product.
        /// </summary>
        public string GetLiceneKey(MyProduct pro) {
            // With no license string, every product reads as not installed, because callers test
            // for this empty result.
            if (LicenseStr == null) return "";

            string[] strs = LicenseStr.Split(',');
            // The first entry that validates under this product's phrase wins, so list order
            // decides between two keys for one product.
            foreach (string key in strs) {
                if (IsProdKey(key, pro))
                    return key;
            }

            return "";
        }

        /// <summary>
        /// Only these four products are checked, in this order, and each lookup splits and
        /// validates the license string again.
        /// </summary>
        public List<MyProduct> getInstalledProds() {
            List<MyProduct> list = new List<MyProduct>();
            if (!string.IsNullOrEmpty(GetLiceneKey(MyProduct.Career))) 
                list.Add(MyProduct.Career);
            if (!string.IsNullOrEmpty(GetLiceneKey(MyProduct.ProjectMgmt))) 
                list.Add(MyProduct.ProjectMgmt);
            if (!string.IsNullOrEmpty(GetLiceneKey(MyProduct.WMS))) 
                list.Add(MyProduct.WMS);
            if (!string.IsNullOrEmpty(GetLiceneKey(MyProduct.Eye))) 
                list.Add(MyProduct.Eye);
 
            return list;
        }

        /// <summary>
        ///  Retrieve the list of features available in this license.
        /// </summary>
        public bool[] GetLicenseFeatures(MyProduct pro) {
            // Returns null when the key is missing or fails validation, so callers must check for
            // null before reading the flags.
            Validate v = new Validate();
            v.Key = GetLiceneKey(pro);
            v.secretPhase = GetProdPhase(pro); 
            if (v.IsValid) {
                return v.Features;
            } else
                return null;
        }

        public int getDaysLeft(MyProduct pro) {
            string key = GetLiceneKey(pro);
            if (string.IsNullOrEmpty(key)) return -1;

            Validate val = new Validate();
            val.secretPhase = GetProdPhase(pro);
            val.Key = key;
            return val.DaysLeft;
        }

        public LicenseStatus GetLicenseStatus(MyProduct pro) {
            string key = GetLiceneKey(pro);
            if (string.IsNullOrEmpty(key)) {
                return LicenseStatus.NotInstall;
            }

            if (IsProdKey(key, pro)) {
                // Zero days left already counts as expired; the missing-key case is handled above,
                // so the -1 from getDaysLeft cannot reach here.
                if (getDaysLeft(pro) <= 0)
                    return LicenseStatus.Expired;

                return LicenseStatus.Ok;
            }

            return LicenseStatus.Invalid;
        }

        private bool IsProdKey(string key, MyProduct pro) {
            Validate val = new Validate();
            val.secretPhase = GetProdPhase(pro);
            val.Key = key; 
            return val.IsValid; 
        }

        // This private constructor absolutely prevents instantiation by other.
        // It also suppresses the default, parameterless constructor, preventing
        // arbitrary instantiation from other methods in this class.
        private LicenseManager() { }

        /// <summary>
        /// Max truncate to 12 length;
        /// </summary>
        private string GetProdPhase(MyProduct pro) {
            // The phrase is the enum name cut to 12 characters plus a fixed suffix:
            // TEST_CONNECT_SERVER becomes TEST_CONNECT_0x01, while ProjectMgmt, at 11 characters,
            // becomes ProjectMgmt_0x01. Names that share their first 12 characters therefore share
            // a phrase.
            string proName = pro.ToString();
            if (proName.Length > 12)
                proName = proName.Substring(0, 12);

            return proName + "_0x01"; 
        }

        public static LicenseManager Instance {
            get {
                // Multi-thread may initialize two instances at first time.
                if (instance == null) {
                    // Created on first access; later calls reuse the same object and its
                    // LicenseStr.
                    instance = new LicenseManager();
                }

                return instance;
            }
        }
    }
}
