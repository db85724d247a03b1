/*
 * Keeps application settings as strings keyed by SettingKey, with lookups that report a missing
 * key as -1 or null instead of throwing.
 */
using Common;
using System;
using System.Collections.Generic;

namespace RemoteDto
{
    [Serializable]
    public class AppCfgDto
    {
        private Dictionary<SettingKey, String> _settings = new Dictionary<SettingKey, String>();
        #region required
        public Dictionary<SettingKey, String> Settings { get { return _settings; } }
        public Boolean HasValue(SettingKey key)
        {
            return Settings.ContainsKey(key);
        }
        public int getIntValue(SettingKey key)
        {
            if (Settings.ContainsKey(key))
            {
                // Parses through Convert.ToInt16, so a stored value outside -32768..32767 throws
                // OverflowException and non-numeric text throws FormatException; a missing key
                // yields -1.
                return Convert.ToInt16(Settings[key]);
            }
            else
            {
                return -1;
            }
        }
        public String getValue(SettingKey key)
        {
            if (Settings.ContainsKey(key))
            {
                return Settings[key];
            }
            else
            {
                return null;
            }
        }
        public void setValue(SettingKey key, String value)
        {
            // Removing first turns this into a replace, so a key never holds two entries and Add
            // cannot throw on a duplicate.
            if (Settings.ContainsKey(key))
            {
                Settings.Remove(key);
            }
            Settings.Add(key, value);
        }
        #endregion
    }
}
