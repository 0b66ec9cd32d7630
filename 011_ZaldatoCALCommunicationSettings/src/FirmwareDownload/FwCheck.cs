using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Zaldato.TypeDefinitions;

namespace Zaldato.CAL.CommunicationSettings.FirmwareDownload
{
    /// <summary>
    /// Reads the header of a firmware file and checks it against the device it is meant for.
    /// </summary>
    public static class FwCheck
    {
        /// <summary>
        /// From this header version (high word of the common header's version) a netX file has the
        /// V3 layout: boot header, common header V3, device info and module infos. Older files have
        /// the default header, the common header and the firmware description.
        /// </summary>
        private const uint HeaderVersionV3 = 3;

        /// <summary>
        /// A hardware option of the file that is undefined fits every option of the device.
        /// </summary>
        private const ushort HwOptionUndefined = (ushort)DeviceIdentHelper.HarwareOptions.RCX_HW_ASSEMBLY_UNDEFINED;

        /// <summary>
        /// Checks a .nxf/.nxm file against the hardware identity of the device: manufacturer (when the
        /// file names one), device class, hardware compatibility and the hardware options the file
        /// defines. Returns false with one line per mismatch in invalidMsg; the other texts describe the
        /// file.
        /// </summary>
        public static bool InterpretNetXFirmware(string fileName, RCX_HW_IDENTIFY_CNF_DATA hwIdentify, ushort manufacturer,
            out string hwOptions, out string fileInfo, out string fwVersion, out string invalidMsg)
        {
            hwOptions = string.Empty;
            fileInfo = string.Empty;
            fwVersion = string.Empty;
            invalidMsg = string.Empty;

            byte[] header = ReadHeader(fileName, Marshal.SizeOf(typeof(HIL_FILE_NXF_HEADER_V3)));
            int commonHeaderOffset = Marshal.SizeOf(typeof(HIL_FILE_BOOT_HEADER_V1));
            if (header.Length < commonHeaderOffset + 4)
            {
                invalidMsg = "The file holds no firmware header.\n";
                return false;
            }

            ushort fileManufacturer = 0;
            ushort deviceClass;
            byte hwCompatibility;
            ushort[] fileHwOptions;
            var classes = new List<KeyValuePair<ushort, ushort>>();

            uint headerVersion = BitConverter.ToUInt32(header, commonHeaderOffset);
            if ((headerVersion >> 16) >= HeaderVersionV3)
            {
                if (header.Length < Marshal.SizeOf(typeof(HIL_FILE_NXF_HEADER_V3)))
                {
                    invalidMsg = "The file is shorter than its firmware header.\n";
                    return false;
                }
                var nxf = ToStructure<HIL_FILE_NXF_HEADER_V3>(header);
                fileManufacturer = nxf.tDeviceInfo.usManufacturer;
                deviceClass = nxf.tDeviceInfo.usDeviceClass;
                hwCompatibility = nxf.tDeviceInfo.bHwCompatibility;
                fileHwOptions = nxf.tDeviceInfo.ausHwOptions;
                fwVersion = JoinVersion(nxf.tDeviceInfo.ausFwVersion);
                for (int i = 0; i < Math.Min(nxf.tCommonHeader.bNumModuleInfos, nxf.tModuleInfo.Length); i++)
                {
                    classes.Add(new KeyValuePair<ushort, ushort>(nxf.tModuleInfo[i].usCommunicationClass, nxf.tModuleInfo[i].usProtocolClass));
                }
            }
            else
            {
                if (header.Length < Marshal.SizeOf(typeof(HIL_FILE_FIRMWARE_HEADER)))
                {
                    invalidMsg = "The file is shorter than its firmware header.\n";
                    return false;
                }
                var firmware = ToStructure<HIL_FILE_FIRMWARE_HEADER>(header);
                deviceClass = firmware.usDeviceClass;
                hwCompatibility = firmware.bHwCompatibility;
                fileHwOptions = firmware.ausHwOptions;
                fwVersion = JoinVersion(firmware.auiSwRevision);
                classes.Add(new KeyValuePair<ushort, ushort>(firmware.usCommunicationClass, firmware.usProtocolClass));
            }

            var helper = new DeviceIdentHelper();
            var mismatches = new StringBuilder();
            if (fileManufacturer != 0 && fileManufacturer != manufacturer)
            {
                mismatches.AppendFormat("Manufacturer: {0} (file), {1} (device)\n",
                    helper.GetManufacturerString(fileManufacturer), helper.GetManufacturerString(manufacturer));
            }
            if (deviceClass != hwIdentify.usDeviceClass)
            {
                mismatches.AppendFormat("Device class: {0} (file), {1} (device)\n",
                    helper.GetDeviceClassString(manufacturer, deviceClass), helper.GetDeviceClassString(manufacturer, hwIdentify.usDeviceClass));
            }
            if (hwCompatibility != hwIdentify.bHwCompatibility)
            {
                mismatches.AppendFormat("Hardware compatibility: {0} (file), {1} (device)\n", hwCompatibility, hwIdentify.bHwCompatibility);
            }

            hwOptions = helper.GetHWPortsString(fileHwOptions);
            for (int i = 0; i < fileHwOptions.Length; i++)
            {
                if (fileHwOptions[i] != HwOptionUndefined && fileHwOptions[i] != hwIdentify.ausHwOptions[i])
                {
                    mismatches.AppendFormat("Hardware options: {0} (file), {1} (device)\n", hwOptions, helper.GetHWPortsString(hwIdentify.ausHwOptions));
                    break;
                }
            }

            var info = new StringBuilder(helper.GetDeviceClassString(manufacturer, deviceClass));
            foreach (var commAndProtocol in classes)
            {
                info.AppendFormat(", {0} {1}", helper.GetProtClassString(commAndProtocol.Value), helper.GetComClassString(commAndProtocol.Key));
            }
            fileInfo = info.ToString();

            invalidMsg = mismatches.ToString();
            return invalidMsg.Length == 0;
        }

        /// <summary>
        /// The layout of an RCS firmware file is not known to this program: the file is taken when it
        /// has content, and is described by its extension and size; its version stays "-".
        /// </summary>
        public static bool InterpretRcsFirmware(string fileName, out string firmwareType, out string firmwareExtention,
            out string fwVersion, out string invalidFoundMessage)
        {
            var file = new FileInfo(fileName);
            firmwareType = "RCS firmware";
            firmwareExtention = file.Extension.TrimStart('.').ToUpperInvariant();
            fwVersion = "-";
            if (!file.Exists || file.Length == 0)
            {
                invalidFoundMessage = "The file is empty.";
                return false;
            }
            invalidFoundMessage = string.Format(CultureInfo.InvariantCulture, "{0} bytes", file.Length);
            return true;
        }

        private static byte[] ReadHeader(string fileName, int size)
        {
            using (FileStream stream = File.OpenRead(fileName))
            {
                byte[] header = new byte[size];
                int read = 0;
                int count;
                while (read < size && (count = stream.Read(header, read, size - read)) > 0)
                {
                    read += count;
                }
                Array.Resize(ref header, read);
                return header;
            }
        }

        private static T ToStructure<T>(byte[] data)
        {
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                return (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(T));
            }
            finally
            {
                handle.Free();
            }
        }

        private static string JoinVersion<T>(T[] parts)
        {
            return string.Join(".", Array.ConvertAll(parts, part => Convert.ToString(part, CultureInfo.InvariantCulture)));
        }
    }
}
