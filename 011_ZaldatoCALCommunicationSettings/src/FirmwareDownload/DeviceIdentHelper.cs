/*
 * Turns numeric device identification values into display text: hardware port options, protocol
 * and communication classes, manufacturer and device class. Two XML sources are loaded on first
 * use and cached in fields. One is a string table file in a Resource folder beside the assembly's
 * parent directory, searched by table name, decimal ID and LCID. The other is one document merged
 * from every *HWIdentification.xml file under common application data, searched by hexadecimal
 * manufacturer and class attributes. Set LCID before lookups to change the text language.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.IO;
using System.Reflection;
using System.Globalization;

namespace Zaldato.CAL.CommunicationSettings.FirmwareDownload {
    internal class DeviceIdentHelper {
        /// <summary>
        /// Loaded on the first string-table lookup. If loading fails it stays null, so the next
        /// lookup tries again.
        /// </summary>
        XDocument deviceParamDomDoc;
        /// <summary>
        /// Built on the first manufacturer or device-class lookup. A null result from
        /// CreateHwIdentificationsDoc stays null, so the document is rebuilt on the next call.
        /// </summary>
        XDocument hwIdentificationDomDoc = null;
        /// <summary>
        /// Compared as a decimal string against each Text element's LCID attribute; 1033 becomes
        /// "1033".
        /// </summary>
        uint uiLCID = 1033;

        static string strDevParamXML = "ZaldatoDeviceParameter.xml";
        static string strHWIdentXML = "*HWIdentification.xml";

        public DeviceIdentHelper() {
        }

        #region "public Properties"
        public uint LCID {
            set { uiLCID = value; }
        }
        #endregion

        #region "FUNCTIONS"
        /// <summary>
        /// Values are compared after a cast to ushort. The 0xFFF6 to 0xFFFF members still fit in 16
        /// bits.
        /// </summary>
        public enum HarwareOptions : int {
            RCX_HW_ASSEMBLY_UNDEFINED = 0x00, ///< HW option selection is undefined
            RCX_HW_ASSEMBLY_NOT_AVAILABLE = 0x01, ///< HW option information is not available
            RCX_HW_ASSEMBLY_IN_USE        = 0x03, ///< HW option is in use (not free)

            RCX_HW_ASSEMBLY_SERIAL        = 0x10, ///< Serial RS232/RS422/RS485
            RCX_HW_ASSEMBLY_ASI           = 0x20, ///< AS-Interface
            RCX_HW_ASSEMBLY_CAN           = 0x30, ///< CAN
            RCX_HW_ASSEMBLY_DEVICENET     = 0x40, ///< DeviceNet
            RCX_HW_ASSEMBLY_PROFIBUS      = 0x50, ///< PROFIBUS
            RCX_HW_ASSEMBLY_INTERBUS      = 0x60, ///< InterBus Systems
            RCX_HW_ASSEMBLY_CCLINK        = 0x70, ///< CALMIPS systems (CC-Link)
            RCX_HW_ASSEMBLY_ETHERNET      = 0x80, ///< Ethernet
            RCX_HW_ASSEMBLY_ETHERNET_X_PHY= 0x81, ///< Use PHY on Ethernet

            RCX_HW_ASSEMBLY_SYNC          = 0xFFF6,///< Sync input/output
            RCX_HW_ASSEMBLY_INTERNAL_PHY  = 0xFFF7,///< Use PHY on device
            RCX_HW_ASSEMBLY_FIELDBUS      = 0xFFF8,///< 2-Step activation (Downwards )
            RCX_HW_ASSEMBLY_EXTERNAL_PHY  = 0xFFF9,///< Use PHY on cifX board
            RCX_HW_ASSEMBLY_TOUCH_SCREEN  = 0xFFFA,///< Touch screen controller
            RCX_HW_ASSEMBLY_I2C_PIO01     = 0xFFFB,///< I2C PIO(0,1)
            RCX_HW_ASSEMBLY_I2C_PIO45     = 0xFFFC,///< I2C PIO(4,5)
            RCX_HW_ASSEMBLY_PROPRIETARY   = 0xFFFD,///< Proprietary device use
            RCX_HW_ASSEMBLY_NOT_CONNECTED = 0xFFFE,
            RCX_HW_ASSEMBLY_RESERVED      = 0xFFFF ///< Reserved
        };

        /// <summary>
        /// Reads exactly the first four elements, so an array shorter than four throws
        /// IndexOutOfRangeException. For example, {0x80, 0x01, 0xFFFE, 0x50} gives "&lt;text for
        /// 128&gt;/-/-/&lt;text for 80&gt;". An ID missing from the table adds an empty segment.
        /// </summary>
        public string GetHWPortsString(ushort[] tHwOptions) {
            string strRet = "";
            for (int i = 0; i < 4; i++) {
                string strOption;
                // Only these four values map to "-". RCX_HW_ASSEMBLY_IN_USE and the others go to
                // the table lookup.
                if (   tHwOptions[i] == (ushort)HarwareOptions.RCX_HW_ASSEMBLY_UNDEFINED
                    || tHwOptions[i] == (ushort)HarwareOptions.RCX_HW_ASSEMBLY_NOT_AVAILABLE
                    || tHwOptions[i] == (ushort)HarwareOptions.RCX_HW_ASSEMBLY_NOT_CONNECTED
                    || tHwOptions[i] == (ushort)HarwareOptions.RCX_HW_ASSEMBLY_RESERVED) {
                    strOption = "-";
                } else {
                    // Formatted as invariant decimal with no separators, so 0x80 becomes "128" to
                    // match a StringID.
                    string strConverted = String.Format(CultureInfo.InvariantCulture, "{0:D}", tHwOptions[i]);
                    strOption = SelectValFromStringTable("Hardware Options", strConverted);
                }
                if (i < 3) strOption += "/";
                strRet += strOption;
            }//for
            return strRet;
        }

        public string GetProtClassString(UInt16 usPClass) {
            string strConverted = String.Format(CultureInfo.InvariantCulture, "{0:D}", usPClass);
            return SelectValFromStringTable("Protocol Class", strConverted);
        }

        public string GetComClassString(UInt16 usCClass) {
            string strConverted = String.Format(CultureInfo.InvariantCulture, "{0:D}", usCClass);
            return SelectValFromStringTable("Communication Class", strConverted);
        }

        public string GetManufacturerString(UInt16 usManufacturer) {
            try {
                if (hwIdentificationDomDoc == null) {
                    hwIdentificationDomDoc = CreateHwIdentificationsDoc();
                }
                // manufacturerID is parsed as hex. A missing or malformed attribute, or a null
                // merged document, throws here and ends in the UNDEFINED result below.
                var hwDescr = from elHwDescr in hwIdentificationDomDoc.Root.Descendants("HWDescription") where (Convert.ToUInt16(elHwDescr.Attribute("manufacturerID").Value, 16) == usManufacturer) select elHwDescr;
                var vendors = from elHwDescr in hwDescr select elHwDescr.Attribute("manufacturerName");
                // The query is never null. When several files declare the same manufacturer, the
                // first match wins.
                return vendors != null && vendors.Count() > 0 ? vendors.First().Value : string.Format("UNDEFINED (0x{0:X4})", usManufacturer);
            }
            catch (Exception) {
                return String.Format("UNDEFINED (0x{0:X4})", usManufacturer);
            }
        }

        /// <summary>
        /// Unlike the hardware lookups, this method catches nothing of its own. Load errors are
        /// rethrown, and a missing attribute throws NullReferenceException, so those errors reach
        /// callers of the port and class methods.
        /// </summary>
        private string SelectValFromStringTable(string strTableName, string strID) {
            if (deviceParamDomDoc == null)
            {
                try
                {
                    deviceParamDomDoc = XDocument.Load(Path.Combine(GetDeviceParamDirPath(), strDevParamXML));
                }
                catch
                {
                    // Resetting the field lets a later call retry the load instead of using a
                    // half-set field.
                    deviceParamDomDoc = null;
                    throw;
                }
            }
            // Elements are matched in this namespace, but the TableID, StringID and LCID
            // attributes are read without one.
            XNamespace ns = "x-schema:XMLResourceSchema.xml";
            var res =
                   from el in deviceParamDomDoc.Root.Descendants(ns + "StringRoot").Elements(ns + "StringTable")
                   where el.Attribute("TableID").Value == strTableName
                   from el1 in el.Elements(ns + "String")
                   where el1.Attribute("StringID").Value == strID
                   from el2 in el1.Elements(ns + "Text")
                   where el2.Attribute("LCID").Value == uiLCID.ToString()
                   select el2;
            // A table, ID or language with no entry yields an empty string, not an exception.
            if (res == null || res.Count() <= 0) return "";
            return res.First().Value;
        }

        public string GetDeviceClassString(uint uiManufacturer, ushort usDevClass) {
            try {
                if (hwIdentificationDomDoc == null) {
                    hwIdentificationDomDoc = CreateHwIdentificationsDoc();
                }
                // The manufacturer is parsed as UInt32 here, while GetManufacturerString uses
                // UInt16.
                var hwDescr = from elHwDescr in hwIdentificationDomDoc.Root.Descendants("HWDescription") where (Convert.ToUInt32(elHwDescr.Attribute("manufacturerID").Value, 16) == uiManufacturer) select elHwDescr;
                // Collects DeviceClass elements under every matching HWDescription, so classes
                // from different files for one manufacturer are searched together.
                var devClasses = from elHwDescr in hwDescr from elDevClasses in elHwDescr.Descendants("DeviceClass") select new { elHwDescr, elDevClasses };
                // The class attribute is parsed as hex and compared with usDevClass; the first
                // displayName found is used.
                var classes = from e in devClasses where (Convert.ToUInt16(e.elDevClasses.Attribute("class").Value, 16) == usDevClass) select e.elDevClasses.Attribute("displayName");
                return classes != null && classes.Count() > 0 ? classes.First().Value : string.Format("UNDEFINED (0x{0:X4})", usDevClass);
            }
            catch (Exception) {
                return String.Format("UNDEFINED (0x{0:X4})", usDevClass);
            }
        }

        public XDocument CreateHwIdentificationsDoc() {
            // Each file's root is nested in one HWDescriptions wrapper, so a single Descendants
            // query covers all files.
            string strHwDescrXml = "<HWDescriptions>" + "\r\n";
            //...read the hardware identification xml files from ProgramData directory
            string [] xmlFiles = Directory.GetFiles(GetHWIdentificationDirPath(), strHWIdentXML);
            for (int i=0; i<xmlFiles.Length; ++i) {
                try {
                    // A file that cannot be read or parsed is skipped, and the remaining files are
                    // still merged.
                    XDocument doc = XDocument.Load(xmlFiles[i]);
                    if (doc != null) {
                        strHwDescrXml += doc.Root.ToString();
                        strHwDescrXml += "\r\n";
                    }
                } catch(Exception) {
                }
            }//for
            strHwDescrXml += "</HWDescriptions>";
            //...parse the XML string into a XDocument file
            XDocument hwIdentificationDomDoc = null;
            try {
                // A parse failure of the combined text returns null rather than throwing.
                hwIdentificationDomDoc = XDocument.Parse(strHwDescrXml);
            } catch(Exception) {
            }
            return hwIdentificationDomDoc;
        }
        #endregion

        #region "DIRECTORY HELPERS"
        public string GetResourceDirPath() {
            string curDir = System.IO.Path.GetDirectoryName(Assembly.GetAssembly(typeof(DeviceIdentHelper)).Location);
            // CreateDirectory returns a DirectoryInfo for the existing assembly folder. Its parent
            // is used, so an assembly in App\bin resolves to App\Resource.
            DirectoryInfo di = Directory.CreateDirectory(curDir);
            return Path.Combine(di.Parent.FullName, "Resource");
        }
        public string GetDeviceParamDirPath() {
            return GetResourceDirPath();
        }
        public string GetHWIdentificationDirPath() {
            // The folder comes from the common application data location and does not depend on
            // where the assembly sits.
            string progDataDir = Environment.GetFolderPath( Environment.SpecialFolder.CommonApplicationData);
            return Path.Combine(progDataDir, "SYCONnet\\HWIdentification"); ;
        }
        #endregion
    }
}
