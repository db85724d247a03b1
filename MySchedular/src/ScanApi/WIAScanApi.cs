using WIA;

namespace ScanApi
{
    public partial class WIAScanApi
    {
        /// <summary>
        /// The property named propName, which is either the property's name ("Name") or its id
        /// as text ("3086"); null when there is none.
        /// </summary>
        public static Property FindProperty(Properties properties, object propName)
        {
            string key = propName.ToString();
            foreach (Property p in properties)
            {
                if (key.Equals(p.Name) || key.Equals(p.PropertyID.ToString()))
                    return p;
            }
            return null;
        }

        /// <summary>
        /// Sets a property of a scanner item (resolution, start pixel, size, brightness...).
        /// </summary>
        public static void SetWIAProperty(IItem item, object propName, object propValue)
        {
            FindProperty(item.Properties, propName).Value = propValue;
        }

        public static void SetDeviceProperty(Device device, object propName, object propValue)
        {
            FindProperty(device.Properties, propName).Value = propValue;
        }
    }
}
