// Stand-in for Windows Image Acquisition (the scanner device interface), which is a device API
// and not served: written from this repository's callers (MySchedular/src/ScanApi). It finds
// no device: DeviceManager lists none and the select dialog returns none, so the scan actions end
// in their own "no scanner" message.
using System;
using System.Collections;
using System.Collections.Generic;

namespace WIA
{
    public enum WiaDeviceType
    {
        UnspecifiedDeviceType = 0,
        ScannerDeviceType = 1,
        CameraDeviceType = 2,
        VideoDeviceType = 3
    }

    public enum DeviceDocumentHandling
    {
        Feeder = 1,
        Flatbed = 2
    }

    /// <summary>
    /// Value is dynamic as COM variants are read through embedded interop types.
    /// </summary>
    public class Property
    {
        public int PropertyID { get; set; }
        public string Name { get; set; }
        public dynamic Value { get; set; }
    }

    public class Properties : IEnumerable
    {
        private readonly List<Property> items = new List<Property>();

        public int Count
        {
            get { return items.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }

    public interface IItem
    {
        Properties Properties { get; }
    }

    public class Items : IEnumerable
    {
        private readonly List<IItem> items = new List<IItem>();

        /// <summary>
        /// One-based, as the device's items are numbered.
        /// </summary>
        public IItem this[int index]
        {
            get { return items[index - 1]; }
        }

        public int Count
        {
            get { return items.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }

    public class Device
    {
        public string DeviceID { get; set; }
        public Properties Properties { get; } = new Properties();
        public Items Items { get; } = new Items();
    }

    public class DeviceInfo
    {
        public string DeviceID { get; set; }
        public Properties Properties { get; } = new Properties();

        public Device Connect()
        {
            throw new InvalidOperationException("The device " + DeviceID + " is not connected.");
        }
    }

    public class DeviceInfos : IEnumerable
    {
        private readonly List<DeviceInfo> items = new List<DeviceInfo>();

        public int Count
        {
            get { return items.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }

    public class DeviceManager
    {
        /// <summary>
        /// The devices attached to this machine: none.
        /// </summary>
        public DeviceInfos DeviceInfos { get; } = new DeviceInfos();
    }

    public class Vector
    {
        public object BinaryData { get; set; }
    }

    public class ImageFile
    {
        public Vector FileData { get; set; }
    }

    public class CommonDialog
    {
        /// <summary>
        /// Lets the user pick a device of the type; with none attached there is none to pick.
        /// </summary>
        public Device ShowSelectDevice(WiaDeviceType deviceType, bool alwaysSelectDevice)
        {
            return null;
        }

        public object ShowTransfer(IItem item, string formatId, bool cancelError)
        {
            throw new InvalidOperationException("No scanner is attached.");
        }
    }
}
