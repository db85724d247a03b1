/*
 * Wraps the WIA automation library to list scanners, connect to one by ID, set scan properties and
 * pull images. Scan() lets the user pick a device and connects through connectToDevice. The Device
 * overload then transfers pages at 300 DPI and turns each one into a BitmapImage through ImgUtil.
 * After each page it reads the device's document handling select and status properties, and it
 * loops only while both have their low bit set. The constants here name those bits feeder and feed
 * ready. SelectDeviceDocumentHandling writes the same select property that this loop reads.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using Dto;
using MySchedular.Util;
using AppEventHandler.Util;
using WIA;

namespace ScanApi
{
    /// <summary>
    /// Event payload holding one scanned image, set only through the constructor.
    /// </summary>
    public class WiaImageEventArgs : EventArgs
    {
        public WiaImageEventArgs(BitmapImage img)
        {
            ScannedImage = img;
        }

        public BitmapImage ScannedImage { get; private set; }
    }

    public partial class WIAScanApi
    {
        private const string wiaFormatBMP = "{B96B3CAB-0728-11D3-9D7B-0000F81EF32E}";

        /// <summary>
        /// Item property IDs, kept as strings, that AdjustScannerSettings and the Device Scan
        /// overload write through SetWIAProperty.
        /// </summary>
        public static string WIA_HORIZONTAL_SCAN_RESOLUTION_DPI = "6147";
        public static string WIA_VERTICAL_SCAN_RESOLUTION_DPI = "6148";
        public static string WIA_HORIZONTAL_SCAN_START_PIXEL = "6149";
        public static string WIA_VERTICAL_SCAN_START_PIXEL = "6150";
        public static string WIA_HORIZONTAL_SCAN_SIZE_PIXELS = "6151";
        public static string WIA_VERTICAL_SCAN_SIZE_PIXELS = "6152";
        public static string WIA_SCAN_BRIGHTNESS_PERCENTS = "6154";
        public static string WIA_SCAN_CONTRAST_PERCENTS = "6155";

        /// <summary>
        /// Device property IDs; 3087 and 3088 are the values the Scan loop compares against as
        /// integers.
        /// </summary>
        public static string DEVICE_PROPERTY_DOCUMENT_HANDLING_CAPABILITIES_ID = "3086";
        public static string DEVICE_PROPERTY_DOCUMENT_HANDLING_STATUS_ID = "3087";
        public static string DEVICE_PROPERTY_DOCUMENT_HANDLING_SELECT_ID = "3088";
        public static string DEVICE_PROPERTY_PAGES_ID = "3096";

        /// <summary>
        /// Builds the property numbers from their bases: 1024 + 2 = 1026, plus 1024 gives 2050,
        /// plus 1024 gives 3074. So status is 3074 + 13 = 3087 and select is 3074 + 14 = 3088,
        /// matching the string IDs above.
        /// </summary>
        private class WIA_PROPERTIES
        {
            public const uint
                WIA_RESERVED_FOR_NEW_PROPS = 1024,
                WIA_DIP_FIRST = 2,
                WIA_DPA_FIRST = WIA_RESERVED_FOR_NEW_PROPS + WIA_DIP_FIRST,
                WIA_DPC_FIRST = WIA_RESERVED_FOR_NEW_PROPS + WIA_DPA_FIRST,
                WIA_DPS_FIRST = WIA_RESERVED_FOR_NEW_PROPS + WIA_DPC_FIRST,
                WIA_DPS_DOCUMENT_HANDLING_STATUS = WIA_DPS_FIRST + 13,
                WIA_DPS_DOCUMENT_HANDLING_SELECT = WIA_DPS_FIRST + 14;
        }

        private class WIA_DPS_DOCUMENT_HANDLING_STATUS
        {
            public const uint FEED_READY = 0x00000001;
        }

        /// <summary>
        /// Bit flags for the select property; FEEDER is the low bit, which both the Scan loop and
        /// SelectDeviceDocumentHandling test.
        /// </summary>
        private class WIA_DPS_DOCUMENT_HANDLING_SELECT
        {
            public const uint FEEDER = 0x00000001;
            public const uint FLATBED = 0x00000002;
        }

        /// <summary>
        /// Throws if the selection dialog yields no device; otherwise it scans from a fresh
        /// connection made with that device's ID.
        /// </summary>
        public static List<BitmapImage> Scan()
        {
            var cd = new CommonDialog();
            var device = cd.ShowSelectDevice(WiaDeviceType.ScannerDeviceType, false);

            if (device != null) return Scan(connectToDevice(device.DeviceID));

            throw new Exception("You must select a device for scanning.");
        }

        public static List<BitmapImage> Scan(Device device)
        {
            var retval = new List<BitmapImage>();

            var moreImages = true;
            while (moreImages)
            {
                // WIA collections are 1-based, so this is the device's first item; it is fetched
                // again and set to 300 DPI on every pass.
                var scannerItem = device.Items[1];
                SetWIAProperty(scannerItem, WIA_HORIZONTAL_SCAN_RESOLUTION_DPI, 300);
                SetWIAProperty(scannerItem, WIA_VERTICAL_SCAN_RESOLUTION_DPI, 300);
                try
                {
                    // The page arrives as raw bytes, which are wrapped in a MemoryStream for
                    // ImgUtil.StreamToImg to decode.
                    var cd = new CommonDialog();

                    //  scan image
                    var scannedImage = (ImageFile)cd.ShowTransfer(scannerItem, wiaFormatBMP, false);

                    //  add to list
                    retval.Add(ImgUtil.StreamToImg(new System.IO.MemoryStream((byte[])scannedImage.FileData.BinaryData)));
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    //    cleanup
                    scannerItem = null;
                    // The finally block runs after every transfer, so the loop flag is recomputed
                    // for each page. If no select property (3088) is found, scanning stops.
                    Property prop = null;
                    Property moreImagesAvailableProperty = null;
                    // Example: a select value of 2 gives 2 & 1 = 0, so the loop ends after one
                    // page. Select 1 with status 1 passes both tests, so another page is scanned.
                    foreach (Property p in device.Properties)
                    {
                        if (p.PropertyID == 3088)
                            prop = p;

                        if (p.PropertyID == 3087)
                            moreImagesAvailableProperty = p;
                    }

                    //    set flag for while loop
                    if (prop == null)
                        moreImages = false;
                    else
                        moreImages = Convert.ToInt32(Convert.ToUInt32(prop.Value) & 1) != 0 &&
                                     Convert.ToInt32(Convert.ToUInt32(moreImagesAvailableProperty.Value) & 1) != 0;
                }
            }
            return retval;
        }


        /// <summary>
        ///     Pobiera informacje o wsyzstkich urzadzeniach z WIA
        /// </summary>
        public static IList<ScanDevice> GetDevices()
        {
            // Each DeviceInfo becomes a ScanDevice holding its ID and the value of its "Name"
            // property.
            var dm = new DeviceManager();

            IList<ScanDevice> scanDevice = new List<ScanDevice>();

            foreach (DeviceInfo info in dm.DeviceInfos)
            {
                scanDevice.Add(new ScanDevice
                {
                    Id = info.DeviceID,
                    Name = FindProperty(info.Properties, "Name").Value
                });
            }

            return scanDevice;
        }

        /// <summary>
        ///     Lacze sie do skanera o danym ID
        /// </summary>
        public static Device connectToDevice(string deviceId)
        {
            // Connects to the first device whose ID matches exactly. If none matches, the
            // exception lists every available device ID, one per line.
            var dm = new DeviceManager();

            Device device = null;
            foreach (DeviceInfo info in dm.DeviceInfos)
                if (info.DeviceID == deviceId)
                {
                    device = info.Connect();
                    break;
                }

            if (device == null)
            {
                var availableScanners = "";
                foreach (DeviceInfo info in dm.DeviceInfos) availableScanners += info.DeviceID + "\n";

                throw new Exception("The device with provided ID could not be found. Available Devices:\n" +
                                    availableScanners);
            }

            return device;
        }

        /// <summary>
        ///     Ustawia oprogramowaniem wbudowanym w skaner wszystkie jego ustawien
        /// </summary>
        public static void AdjustScannerSettings(IItem scannnerItem, int scanResolutionDPI, int scanStartLeftPixel, int scanStartTopPixel, int scanWidthPixels, int scanHeightPixels,int brightnessPercents, int contrastPercents)
        {
            // One resolution value is applied to both axes; the start and size values are in
            // pixels.
            SetWIAProperty(scannnerItem, WIA_HORIZONTAL_SCAN_RESOLUTION_DPI, scanResolutionDPI);
            SetWIAProperty(scannnerItem, WIA_VERTICAL_SCAN_RESOLUTION_DPI, scanResolutionDPI);
            SetWIAProperty(scannnerItem, WIA_HORIZONTAL_SCAN_START_PIXEL, scanStartLeftPixel);
            SetWIAProperty(scannnerItem, WIA_VERTICAL_SCAN_START_PIXEL, scanStartTopPixel);
            SetWIAProperty(scannnerItem, WIA_HORIZONTAL_SCAN_SIZE_PIXELS, scanWidthPixels);
            SetWIAProperty(scannnerItem, WIA_VERTICAL_SCAN_SIZE_PIXELS, scanHeightPixels);
            SetWIAProperty(scannnerItem, WIA_SCAN_BRIGHTNESS_PERCENTS, brightnessPercents);
            SetWIAProperty(scannnerItem, WIA_SCAN_CONTRAST_PERCENTS, contrastPercents);
        }

        public static object GetDeviceProperty(Device device, object propName)
        {
            var prop = FindProperty(device.Properties, propName);
            // Returns null when FindProperty finds no property for that ID.
            return prop == null ? null : prop.Value;
        }

        public static void SelectDeviceDocumentHandling(Device device, DeviceDocumentHandling handling)
        {
            // Example: if handling casts to 1 and the capabilities value is 3, then 1 & 3 = 1, so
            // Pages is set to 1 and select to 1. A capabilities value of 2 gives 0, and nothing is
            // changed, with no error raised.
            var newHandlingOption = (int) handling;
            var allowedHandlingOptions =
                (int) GetDeviceProperty(device, DEVICE_PROPERTY_DOCUMENT_HANDLING_CAPABILITIES_ID);

            if ((newHandlingOption & allowedHandlingOptions) != 0) // check if the new option is within the allowed ones
            {
                // feeder requires additonal {Pages} property set
                if ((newHandlingOption & (int) WIA_DPS_DOCUMENT_HANDLING_SELECT.FEEDER) != 0)
                    SetDeviceProperty(device, DEVICE_PROPERTY_PAGES_ID, 1);

                // set {Document Handling Select} property
                SetDeviceProperty(device, DEVICE_PROPERTY_DOCUMENT_HANDLING_SELECT_ID, newHandlingOption);
            }
        }
    }
}
