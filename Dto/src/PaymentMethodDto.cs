/*
 * A configurable payment method with an optional display label and an AssoTo string that ties it
 * to in-store balance types.
 */
using Common.Util;
using System;
using Common;
using AppResource;

namespace Dto {
    [Serializable]
    public class PaymentMethodDto : IdentifiableDto {

        public String Name { get; set; }

        public String Label { get; set; }

        public bool IsEnabled { get; set; }

        public bool DoReceive { get; set; }

        public String BkColor { get; set; }

        public String AssoTo { get; set; }

        public string Display {
            get {
                if(!string.IsNullOrEmpty(Label))
                    return Label;
                else
                    return Name;
            }
        }

        /// <summary>
        /// Returns empty when AssoTo is empty. Otherwise it parses the whole AssoTo string as one
        /// InStoreType and returns that type's description.
        /// </summary>
        public string AssoToLabel {
            get {
                if(string.IsNullOrEmpty(AssoTo))
                    return "";

                return EnumUtil.GetEnumDesc(EnumUtil.StrToEnum<InStoreType>(AssoTo));
            }
        }

        /// <summary>
        /// Uses a substring test, so the key matches anywhere inside AssoTo. An empty AssoTo or an
        /// empty key gives false.
        /// </summary>
        public bool HasAssoTo(string key) {
            if(string.IsNullOrEmpty(AssoTo))
                return false;

            if(string.IsNullOrEmpty(key))
                return false;

            return AssoTo.Contains(key);
        }
    }
}
