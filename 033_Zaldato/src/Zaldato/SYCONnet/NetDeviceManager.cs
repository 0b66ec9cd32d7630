/*
 * Wraps a single lazily created COM add-in object behind catalog, topology, property,
 * configuration-export and process-data-info interfaces. Most methods pass their arguments to that
 * object, catch any exception, and return a preset default such as false, an empty string or an
 * error enum instead of throwing. A Unity module registers the manager for three of these
 * interfaces. Unity's default registration creates a new manager on each resolve, but every
 * instance shares the one static COM object. The filter and generic-slave methods first build XML,
 * from an embedded filter template or an inline component document, and then send it through
 * SetFilter or SetProperties. A hand-declared COM IStream interface sits in a separate interop
 * namespace.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;

namespace System.Runtime.InteropServices.MelneLia
{
    #region SecurityUmanagedCode

    /// <summary>
    /// Returns an encapsulated class containing the Marshal classes (STATSTG, IStream)
    /// </summary>
    public sealed partial class Interop
    {
        /// <summary>
        /// An InterfaceIsIUnknown ComImport interface is called through its vtable in declaration
        /// order, so the methods below must keep their order and their parameter lists for calls to
        /// reach the right native slot.
        /// </summary>
        [ComImport()
        , ComVisible(true)
        , InterfaceType(ComInterfaceType.InterfaceIsIUnknown)
        , Guid("0000000C-0000-0000-C000-000000000046")
        ]
        public interface IStream
        {
            /// <summary>
            /// With PreserveSig the native HRESULT comes back as the int return value and is not
            /// turned into an exception; only a buffer pointer and a length cross the boundary.
            /// </summary>
            [PreserveSig]
            [ return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
            int Read(
                 [In]
                  IntPtr buf,

                  [In, MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
                  int len
                );

            // need same attributes as there otherwise it's not working
            [PreserveSig]
            [ return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
            int Write(
                [In] // need same attributes as there otherwise it's not working
                 IntPtr buf,

                 [In, MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)] // need same attributes as there otherwise it's not working
                 int len);

            /// <summary>
            /// Without PreserveSig the runtime throws on a failing HRESULT and returns the native
            /// out value, here the new 64-bit position, as the long result.
            /// </summary>
            [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.I8)]
            long Seek(
                [In, MarshalAs(System.Runtime.InteropServices.UnmanagedType.I8)]
                  long dlibMove,
                [In, MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
                  int dwOrigin);
            void SetSize(
                [In, MarshalAs(System.Runtime.InteropServices.UnmanagedType.I8)]
                  long libNewSize);

            /// <summary>
            /// The pcbRead count is marshalled as an array, so the caller supplies storage for it;
            /// the target stream travels as a COM interface pointer.
            /// </summary>
            [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.I8)]
            long CopyTo(
                [In, MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
                Interop.IStream pstm,
                [In, MarshalAs(System.Runtime.InteropServices.UnmanagedType.I8)]
                  long cb,
                [Out, MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)]
                  long[] pcbRead);
            void Commit(
                [In, MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
                  int grfCommitFlags);
            void Revert();
            void LockRegion(
                [In, MarshalAs(System.Runtime.InteropServices.UnmanagedType.I8)]
                  long libOffset,
                [In, MarshalAs(System.Runtime.InteropServices.UnmanagedType.I8)]
                  long cb,
                [In, MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
                  int dwLockType);
            void UnlockRegion(
                [In, MarshalAs(System.Runtime.InteropServices.UnmanagedType.I8)]
                  long libOffset,
                [In, MarshalAs(System.Runtime.InteropServices.UnmanagedType.I8)]
                  long cb,
                [In, MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
                  int dwLockType);
            void Stat(
                [Out]
                System.Runtime.InteropServices.ComTypes.STATSTG pstatstg,
                [In, MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
                  int grfStatFlag);

            /// <summary>
            /// The cloned stream comes back as a COM interface pointer that the runtime wraps as
            /// another IStream.
            /// </summary>
            [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
            Interop.IStream Clone();
        }

    }
    #endregion
}

namespace Zaldato.SYCONnet
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Forms;
    using Unity;
    using Microsoft.Practices.Composite.Modularity;
    using Zaldato.SYCONnet.Interfaces;
    using System.IO;
    using System.Xml.Linq;

    /// <summary>
    /// The module name in this attribute is what the Composite modularity loader uses to identify
    /// and initialize the module.
    /// </summary>
    [Module(ModuleName = "Zaldato.SYCONnet.Module")]
    public class Module : IModule
    {
        /// <summary>
        /// Supplied by the container through the constructor; if it is null, Initialize registers
        /// nothing.
        /// </summary>
        private IUnityContainer container = null;

        public Module(IUnityContainer container)
        {
            this.container = container;  
        }

        /// <summary>
        /// Maps ICatalog, IProperty and ITopology to NetDeviceManager. IAddInConfigExport and
        /// IAddInPdiInfo are implemented by the class but not registered here.
        /// </summary>
        public void Initialize()
        {
            if (container != null)
            {
                container.RegisterType<ICatalog, NetDeviceManager>();
                container.RegisterType<IProperty, NetDeviceManager>();
                container.RegisterType<ITopology, NetDeviceManager>();
            }
        }
    }

    public class NetDeviceManager : IAddInConfigExport, ICatalog, IProperty, ITopology, IAddInPdiInfo
    {
        /// <summary>
        /// Static, so all manager instances share one COM object. It stays null until the first
        /// successful creation in the getter.
        /// </summary>
        private static AXADDINLib.CAddInfInClass AddInf = null;

        /// <summary>
        /// Creates the COM object on first access and swallows any creation error, so a failed
        /// creation returns null and the next access tries again. Callers that get null fail with a
        /// NullReferenceException inside their own try blocks and return their defaults.
        /// </summary>
        public static AXADDINLib.CAddInfInClass AddInfInClass
        {
            get
            {
                if (AddInf == null)
                {
                    try
                    {
                        AddInf = new AXADDINLib.CAddInfInClass();
                    }                    
                    catch (Exception)
                    {
                    }
                }
                return AddInf;
            }
        }

        public NetDeviceManager()
        {
        }

        /// <param name="pstrCatalog">xml catalog that contains all device types of the catalog</param>
        /// <returns>true if successful; otherwise false</returns>
        public  bool GetCatalog(out String pstrCatalog)
        {
            // Starts false and becomes true only if the COM call returns without throwing, so any
            // exception, including a missing COM object, reports false.
            bool success = false;
            // Preset to empty so the caller has a defined value when the COM call throws.
            pstrCatalog = String.Empty;
            try
            {
                AddInfInClass.GetCatalog(out pstrCatalog);
                success = true;
            }
            catch (Exception)
            {
            }
            return success;
        }

        public  bool GetXmlSchemaPath(out String pstrSchemaPath)
        {
            bool success = false;
            // As in GetCatalog, the path is preset to empty and the result is true only when the
            // COM call completes.
            pstrSchemaPath = String.Empty;
            try
            {
                AddInfInClass.GetXmlSchemaPath(out pstrSchemaPath);
                success = true;
            }
            catch (Exception)
            {
            }
            return success;
        }

        #region IAddInCatalog

        /// <summary>
        /// A null or empty string returns false without reaching the COM object. Otherwise the
        /// result is true unless the COM call throws.
        /// </summary>
        public  bool SetFilter(String xml)
        {
            bool success = false;
            try
            {
                if (!String.IsNullOrEmpty(xml))
                {
                    AddInfInClass.SetFilter(xml);
                    success = true;
                }
            }
            catch (Exception)
            {
            }
            return success;
        }

        /// <summary>
        /// Runs a chain in which each step runs only if the previous one succeeded: parse the
        /// embedded filter template, add the blacklisted DTM ProgIDs, add the whitelisted device
        /// types as strings, then pass the resulting XML to the string overload. If either list is
        /// null, it returns false at once. For example, [CONTROLLER, DEVICE] becomes "controller"
        /// and "device" before being added.
        /// </summary>
        public  bool SetFilter(List<CatalogDeviceType> whiteDeviceTypeList, List<string> blackDtmProgIdList)
        {
            bool success = false;
            try
            {

                if (whiteDeviceTypeList != null && blackDtmProgIdList != null)
                {
                    SYCONnetControlLib.Utils.CatalogFilterXmlParser parser = new SYCONnetControlLib.Utils.CatalogFilterXmlParser();
                    success = parser.Parse(SYCONnetControlLib.Properties.Resources.CatalogFilter);
                    if (success)
                    {
                        success = parser.AddBlackDtmProgIds(blackDtmProgIdList);
                    }

                    if (success)
                    {
                        List<String> whiteDeviceTypeStringList = Convert(whiteDeviceTypeList);
                        success = parser.AddDeviceType(whiteDeviceTypeStringList);
                    }

                    if (success)
                    {
                        success = SetFilter(parser.GetXml());
                    }

                }

            }
            catch (Exception)
            {
            }

            return success;
        }

        /// <summary>
        /// Uses its own reload object for each call, not the shared add-in object. Success means
        /// the object could be created and, if a reload was attempted, that it did not throw.
        /// </summary>
        public  bool Reload(bool force)
        {
            bool success = false;
            AXADDINLib.CReloadCatalogClass reloadCatalog = null;
            try
            {
                reloadCatalog = new AXADDINLib.CReloadCatalogClass();
            }
            catch (Exception)
            {
            }
            if (reloadCatalog != null)
            {
                success = true;

                // Reloads only when no catalog is available or the caller forces it; otherwise it
                // returns true without reloading. An exception from IsCatalogAvailable is outside
                // any try block and reaches the caller.
                if (!reloadCatalog.IsCatalogAvailable() || force)
                {
                    try
                    {
                        reloadCatalog.Reload();
                    }
                    catch (Exception)
                    {                        
                        success = false;
                    }
                }
            }

            return success;
        }

        #endregion IAddInCatalog

        #region IAddInTopology

        /// <summary>
        /// Returns the system tag of the new child from the COM out value, or an empty string if
        /// the call throws.
        /// </summary>
        public  string AddChild(string progId, string deviecName, string parentSystemTag, string channelPath, bool delProtected)
        {
            string systemTag = String.Empty;
            try
            {
                AddInfInClass.AddChild(progId, deviecName, parentSystemTag, channelPath, delProtected, out systemTag);
            }
            catch (Exception)
            {
            }
            return systemTag;
        }

        /// <summary>
        /// Unlike AddChild, this starts with null, so a failed call returns null rather than an
        /// empty string.
        /// </summary>
        public  string AddRoot(string progId, string deviecName, bool delProtected)
        {
            string systemTag = null;
            try
            {
                AddInfInClass.AddRoot(progId, deviecName, delProtected, out systemTag);
            }
            catch (Exception)
            {
            }
            return systemTag;
        }

        /// <summary>
        /// Returns the channel XML for the given system tag, or an empty string if the call throws.
        /// </summary>
        public  string GetChannels(string systemTag)
        {
            string xml = String.Empty;
            try
            {
                AddInfInClass.GetChannels(systemTag, out xml);
            }
            catch (Exception)
            {
            }
            return xml;
        }

        public  enumRemoveResult RemoveChild(string systemTag, bool removeSlaves)
        {
            // The COM result is preset to eResultInvalidSystemTag, so an exception, or a missing
            // COM object, maps to that value.
            enumRemoveResult result = enumRemoveResult.eResultInvalidSystemTag;
            AXADDINLib.enumRemoveResult tmpResult = AXADDINLib.enumRemoveResult.eResultInvalidSystemTag;
            try
            {
                AddInfInClass.RemoveChild(systemTag, removeSlaves, out tmpResult);
            }
            catch (Exception)
            {
            }

            // Maps each add-in enum member to the local member of the same name; any value not
            // listed leaves result at its preset eResultInvalidSystemTag.
            switch (tmpResult)
            {
                case AXADDINLib.enumRemoveResult.eActiveXCError:
                    result = enumRemoveResult.eActiveXCError;
                    break;
                case AXADDINLib.enumRemoveResult.eDeviceNotFound:
                    result = enumRemoveResult.eDeviceNotFound;
                    break;
                case AXADDINLib.enumRemoveResult.eInternalDtmError:
                    result = enumRemoveResult.eInternalDtmError;
                    break;
                case AXADDINLib.enumRemoveResult.eInvalidSystemTag:
                    result = enumRemoveResult.eInvalidSystemTag;
                    break;
                case AXADDINLib.enumRemoveResult.eOk:
                    result = enumRemoveResult.eOk;
                    break;
                case AXADDINLib.enumRemoveResult.eResultInvalidSystemTag:
                    result = enumRemoveResult.eResultInvalidSystemTag;
                    break;
            }

            return result;
        }

        public enumRemoveResult RemoveRoot(string systemTag, bool removeSlaves)
        {
            enumRemoveResult result = enumRemoveResult.eResultInvalidSystemTag;
            AXADDINLib.enumRemoveResult tmpResult = AXADDINLib.enumRemoveResult.eResultInvalidSystemTag;
            // Unlike RemoveChild, this checks the shared COM object before calling it. If the
            // object is null, no call is made and the preset result is mapped.
            if (AddInfInClass != null)
            {
                try
                {
                    AddInfInClass.RemoveRoot(systemTag, removeSlaves, out tmpResult);
                }
                catch (Exception)
                {
                }
            }
            switch (tmpResult)
            {
                case AXADDINLib.enumRemoveResult.eActiveXCError:
                    result = enumRemoveResult.eActiveXCError;
                    break;
                case AXADDINLib.enumRemoveResult.eDeviceNotFound:
                    result = enumRemoveResult.eDeviceNotFound;
                    break;
                case AXADDINLib.enumRemoveResult.eInternalDtmError:
                    result = enumRemoveResult.eInternalDtmError;
                    break;
                case AXADDINLib.enumRemoveResult.eInvalidSystemTag:
                    result = enumRemoveResult.eInvalidSystemTag;
                    break;
                case AXADDINLib.enumRemoveResult.eOk:
                    result = enumRemoveResult.eOk;
                    break;
                case AXADDINLib.enumRemoveResult.eResultInvalidSystemTag:
                    result = enumRemoveResult.eResultInvalidSystemTag;
                    break;
            }

            return result;
        }

        #endregion

        #region IAddInConfigExport

        /// <summary>
        /// export configuration data
        /// </summary>
        public bool ExportConfigurationData(string dataType, string path)
        {
            // The COM out flag becomes the result; an exception leaves it false.
            bool ret = false;
            try
            {
                AddInfInClass.ExportConfigurationData(dataType, path, out ret);
            }
            catch (Exception)
            { }

            return ret;
        }

        /// <summary>
        /// Fetches the bytes through the overload below and writes the file only when that returns
        /// true. File.WriteAllBytes replaces any existing file, and its I/O exceptions are not
        /// caught here.
        /// </summary>
        public bool ExportConfigurationDataBySystemTag(string systemTag, string dataType, string fileName)
        {
            bool ret = false;
            byte[] exportData;
            ret = ExportConfigurationDataBySystemTag(systemTag, dataType, out exportData);
            if (ret)
            {
                File.WriteAllBytes(fileName, exportData);
            }

            return ret;
        } 

        public bool ExportConfigurationDataBySystemTag(string systemTag, string dataType, out byte[] exportData)
        {
            bool ret = false;
            try
            {
                // The COM method's own boolean return becomes the result, so the data can come
                // back while the result is false.
                ret = AddInfInClass.ExportConfigurationDataBySystemTag2(systemTag, dataType, out exportData);
            }
            catch (Exception)
            {
                // Assigning null is required for the out parameter on this path and tells callers
                // that no data is available.
                exportData = null;
            }

            return ret;
        }

        public string[] GetExportTypesBySystemTag(string systemTag)
        {             
            // Returns an empty array without asking the add-in.
            return new string[] { }; 
        }


        #endregion IAddInConfigExport

        #region IAddInPdiInfo

        public string GetPdiInfo(string systemTag)
        {
            string pdiInfo = string.Empty;

            try
            {
                // Returns the process data info text for the system tag, or an empty string if the
                // call throws.
                AddInfInClass.GetProcessDataInfoBySystemTag(systemTag, out pdiInfo);
            }
            catch (Exception)
            {                
            }

            return pdiInfo;
        }

        #endregion

        #region IProperty

        public string GetProperties()
        {
            try
            {
                // The COM method returns an object; "as" turns a non-string or null into null,
                // which falls through to the empty-string result.
                string properties = AddInfInClass.GetProperties() as System.String;

                if (properties != null)
                    return properties;
            }
            catch (Exception)
            {
            }

            return string.Empty;
        }

        public void SetProperties(string xml)
        {
            try
            {                
                // Any failure is swallowed, so callers cannot tell whether the properties were
                // applied.
                AddInfInClass.SetProperties(xml);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Takes a template listing generic device DTMs per bus category and changes its OEM entry
        /// so that each listed protocol UUID maps to dtmProgID. The result is applied through
        /// SetProperties. A null or empty protocol list or ProgID returns false without changing
        /// anything.
        /// </summary>
        public bool SetGenericSlaveDTM(string protocolUuids, string dtmProgID, bool excludeOtherProtocols)
        {
            if (String.IsNullOrEmpty(protocolUuids) || String.IsNullOrEmpty(dtmProgID))
            {
                return false;
            }

            bool success = false;

            String xmlString = @"<Components>
                            <Component name='netDevice' version='1.0' clsid='FB9603E9-291D-4B63-923C-45CA409B3314'>
                              <GenericDeviceDtms>
		                            <OEM name='Zaldato'>
			                            <GenericDeviceDtm busCategory='036D1497-387B-11D4-86E1-00E0987270B9' progId='GSDDTM.DTMDev.1'/>
			                            <GenericDeviceDtm busCategory='036D1499-387B-11D4-86E1-00E0987270B9' progId='GSDDTM.DTMDev.1'/>
			                            <GenericDeviceDtm busCategory='4BE58BF2-A92D-4E4A-BBC8-A87F2EFFFA95' progId='ZaldatoDnGenSlave.DNGenSlaveDTM.1'/>
			                            <GenericDeviceDtm busCategory='417B1B08-CCB8-4445-B642-F9CA05C663CD' progId='Zaldato.COGenSlaveDTM.1'/>
			                            <GenericDeviceDtm busCategory='E9FB279E-F273-42d0-8242-84867E422213' progId='Zaldato.AS-iSlaveDTM.1'/>
			                            <GenericDeviceDtm busCategory='DFC98364-DAB8-493B-BB92-23B3F92FEBCD' progId='Zaldato.PNIOGenDevDTM2.1'/>
			                            <GenericDeviceDtm busCategory='6CD80F51-019D-4E60-AEAC-B10144943B4B' progId='Zaldato.EIGAdapterDTM.1'/>
			                            <GenericDeviceDtm busCategory='F3D5F96F-BB67-4210-9A8A-0D98B4C426DA' progId='Zaldato.ECATGenSlaveDTM.1'/>
			                            <GenericDeviceDtm busCategory='64DB607B-965C-420b-BB19-93FAE10279D5' progId='Zaldato.SIIIGenSlaveDTM.1'/>  
		                            </OEM>
	                            </GenericDeviceDtms>
                            </Component>
                          </Components>";

            // Parses the fixed template; the later code edits only this in-memory copy.
            XElement xRoot = XElement.Parse(xmlString);
            if (xRoot != null)
            {
                List<XElement> xOEMNodes = (from xe in xRoot.Descendants("OEM")
                                            select xe).ToList<XElement>();

                // Only the first OEM element is edited; if none exists, the method returns false.
                XElement xOEMNode = (from n in xOEMNodes
                                     select n).FirstOrDefault();

                // For example, "a1; B2,,b2" splits on ';', ',' and ' ' into "a1", "", "B2", "",
                // "b2". After trimming, upper-casing and dropping empty entries this gives A1, B2,
                // B2. Duplicates are kept, so B2 is added twice below.
                if (xOEMNode != null)
                {
                    // split protocols
                    string[] protocols = protocolUuids.Split(';', ',', ' ');

                    // convert to list
                    List<string> protocolList = new List<string>();
                    if (protocols != null)
                    {
                        foreach (string protocol in protocols)
                        {
                            // Upper-casing here and in the predicate makes the busCategory match
                            // case-insensitive, including template GUIDs that contain lowercase
                            // letters.
                            string trimmedProtocol = protocol.Trim().ToUpper();
                            if (trimmedProtocol.Length > 0)
                            {
                                protocolList.Add(trimmedProtocol);
                            }
                        }
                    }

                    // remove other protocols
                    if (excludeOtherProtocols)
                    {
                        // remove all
                        xOEMNode.ReplaceNodes(null);
                    }
                    else
                    {
                        // Returns true for entries to keep: those whose busCategory is missing or
                        // not among the requested protocols. Matching entries are dropped so they
                        // can be re-added with the new ProgID.
                        Predicate<XElement> isOtherProtocol = (XElement el) => 
                            {
                                bool ret = true;
                                XAttribute attrib = el.Attribute("busCategory");
                                if (attrib != null && protocolList.Contains(attrib.Value.ToUpper()))
                                {
                                    ret = false;
                                }
                                return ret;
                            };

                        // remove protocols that should not be suported
                        xOEMNode.ReplaceNodes(from el in xOEMNode.Elements()
                                              where isOtherProtocol(el)
                                              select el);
                    }

                    // add protocols
                    foreach (string protocol in protocolList)
                    {
                        // add node
                        XElement xDtmProgIDNode =
                            new XElement("GenericDeviceDtm",
                                    new XAttribute("busCategory", protocol),
                                    new XAttribute("progId", dtmProgID));

                        // New entries are added after any kept ones, one for each requested
                        // protocol, all pointing to the given DTM ProgID.
                        xOEMNode.Add(xDtmProgIDNode);
                    }

                    // set properties
                    SetProperties(xRoot.ToString());

                    // True means the XML was built and passed to SetProperties. A failure inside
                    // SetProperties is not reflected here.
                    success = true;
                }
            }

            return success;
        }

        #endregion IProperty

        #region private function(s)
        /// <summary>
        /// Turns each device-type enum value into its lowercase name for the filter XML. Values not
        /// listed are skipped, and a null list gives an empty list.
        /// </summary>
        private List<String> Convert(List<CatalogDeviceType> whiteDeviceTypeList)
        {
            List<String> resultList = new List<string>();
            if (whiteDeviceTypeList != null)
            {
                foreach (CatalogDeviceType type in whiteDeviceTypeList)
                {
                    switch (type)
                    {
                        case CatalogDeviceType.CONTROLLER:
                            resultList.Add("controller");
                            break;
                        case CatalogDeviceType.GATEWAY:
                            resultList.Add("gateway");
                            break;
                        case CatalogDeviceType.ADAPTER:
                            resultList.Add("adapter");
                            break;
                        case CatalogDeviceType.DEVICE:
                            resultList.Add("device");
                            break;
                    }
                }
            }
            return resultList;
        }
        #endregion
    }

}
