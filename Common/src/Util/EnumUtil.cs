using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Common.Util
{
    public static class EnumUtil
    {
        /// <summary>
        /// Takes the exact name first, so names that differ only in case (New, NEW) stay apart.
        /// </summary>
        public static T StrToEnum<T>(string str) where T : struct
        {
            T ret;
            return Enum.TryParse(str, false, out ret) ? ret : (T)Enum.Parse(typeof(T), str, true);
        }

        /// <summary>
        /// The [Description] of the value, or its name when it has none.
        /// </summary>
        public static string GetEnumDesc(Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var attr = field == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return attr == null ? value.ToString() : attr.Description;
        }

        public static string ListToStr(List<string> list)
        {
            return list == null ? "" : String.Join(",", list);
        }

        public static bool CheckEnumInListByDesc<T>(string desc) where T : struct
        {
            return Enum.GetValues(typeof(T)).Cast<Enum>().Any(v => GetEnumDesc(v).Equals(desc));
        }
    }
}
