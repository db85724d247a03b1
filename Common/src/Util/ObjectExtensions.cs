/*
 * Copies public property values into an object of another type by matching names, plus small
 * string and null helpers. TranslateTo creates the target and hands it to PopulateWith, which
 * walks the target's properties; TryConvert turns each source value into the target property's
 * type, recursing through PopulateWith for nested objects and through TryConvertList for lists and
 * arrays. Conversion failures are absorbed property by property, so a partly filled target is a
 * normal result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace Common.Util
{
    /// <summary>
    /// Copies values between entities and DTOs by property name.
    /// </summary>
    public static class ObjectExtensions
    {
        public static string GetSHA1Hash(this string str)
        {
            // Null hashes as the empty string; the 40-digit hex digest is lower-cased.
            return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(str ?? ""))).ToLowerInvariant();
        }

        /// <summary>
        /// A new T holding the values of the same-named properties of from.
        /// </summary>
        public static T TranslateTo<T>(this object from) where T : new()
        {
            // Needs a parameterless constructor; properties without a match keep whatever that
            // constructor set.
            var to = new T();
            to.PopulateWith(from);
            return to;
        }

        /// <summary>
        /// Sets every writable property of to from the readable same-named property of from,
        /// converting between enums, strings, nullables and numbers, and translating nested
        /// objects and lists; a value that cannot be converted is left as it was.
        /// </summary>
        public static void PopulateWith(this object to, object from)
        {
            // Either side null leaves the target untouched and throws nothing.
            if (to == null || from == null) return;
            // Names match exactly and case-sensitively; indexers are left out, and when a name
            // repeats through a hiding property, whichever reflection lists first is used.
            var source = from.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
                .GroupBy(p => p.Name).ToDictionary(g => g.Key, g => g.First());
            foreach (var target in to.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                PropertyInfo sp;
                // Skips targets without a public setter, indexers, and targets with no same-named
                // source.
                if (!target.CanWrite || target.GetSetMethod() == null || target.GetIndexParameters().Length > 0
                    || !source.TryGetValue(target.Name, out sp))
                    continue;
                object value;
                // A failed conversion keeps the target's current value; an exception from the
                // source getter is not caught and stops the copy.
                if (TryConvert(sp.GetValue(from), target.PropertyType, out value))
                    target.SetValue(to, value);
            }
        }

        private static bool TryConvert(object value, Type type, out object result)
        {
            result = null;
            var nullable = Nullable.GetUnderlyingType(type);
            // Null converts only to a reference or nullable type; for an int target the false
            // result keeps the old value instead of writing zero.
            if (value == null)
                return !type.IsValueType || nullable != null;
            var vt = value.GetType();
            // Assignable values, same-type objects and lists included, are shared by reference
            // rather than translated.
            if (type.IsAssignableFrom(vt))
            {
                result = value;
                return true;
            }
            // Conversion aims at the underlying type, so a long 5 fills an int? target as 5
            // through ChangeType.
            var t = nullable ?? type;
            try
            {
                // Strings become enums by any-case name, numbers cast to enums even when
                // undefined, and IConvertible values go through ChangeType, so "12" fills an int
                // while "abc" fails.
                if (t == typeof(string))
                    result = value.ToString();
                else if (t.IsEnum)
                    result = value is string ? Enum.Parse(t, (string)value, true) : Enum.ToObject(t, value);
                else if (value is IConvertible && (t.IsPrimitive || t == typeof(decimal) || t == typeof(DateTime)))
                    result = Convert.ChangeType(value, t);
                else if (typeof(IList).IsAssignableFrom(t) || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(IList<>)))
                    return TryConvertList(value as IEnumerable, t, out result);
                else if (!t.IsValueType && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null && !(value is IEnumerable))
                {
                    // A class with a parameterless constructor gets a fresh instance filled
                    // recursively; enumerable values are excluded, so a string or list never lands
                    // in a plain object.
                    result = Activator.CreateInstance(t);
                    result.PopulateWith(value);
                }
                else
                    return false;
                return true;
            }
            catch (Exception)
            {
                // Parse and cast exceptions become a plain false, so the property keeps its value.
                return false;
            }
        }

        private static bool TryConvertList(IEnumerable values, Type listType, out object result)
        {
            result = null;
            // A source that is not enumerable cannot fill a list target.
            if (values == null) return false;
            // The element type comes from the array or the first generic argument; a non-generic
            // list such as ArrayList has none and fails.
            var itemType = listType.IsArray ? listType.GetElementType() : listType.GetGenericArguments().FirstOrDefault();
            if (itemType == null) return false;
            // Items gather in a List of the element type first, and one unconvertible item fails
            // the whole list, leaving the target's list as it was.
            var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(itemType));
            foreach (var v in values)
            {
                object item;
                if (!TryConvert(v, itemType, out item)) return false;
                list.Add(item);
            }
            // Arrays get a copy of the gathered items; other targets take the List only when
            // assignable, so IList<T> works but a custom collection type fails.
            if (listType.IsArray)
            {
                var arr = Array.CreateInstance(itemType, list.Count);
                list.CopyTo(arr, 0);
                result = arr;
            }
            else
                result = listType.IsAssignableFrom(list.GetType()) ? list : null;
            return result != null;
        }

        public static bool EqualsIgnoreCase(this string str, string other)
        {
            // Ordinal and case-insensitive; two nulls count as equal.
            return string.Equals(str, other, StringComparison.OrdinalIgnoreCase);
        }

        public static string ReplaceFirst(this string str, string search, string replace)
        {
            // Ordinal search; an empty search string matches at index 0, so replace is put at the
            // start.
            var i = str.IndexOf(search, StringComparison.Ordinal);
            // Only the first occurrence changes: "a-b-c" with "-" replaced by "+" gives "a+b-c".
            return i < 0 ? str : str.Substring(0, i) + replace + str.Substring(i + search.Length);
        }

        public static bool IsNull(this object obj)
        {
            return obj == null;
        }

        public static bool IsNotNull(this object obj)
        {
            return obj != null;
        }
    }
}
