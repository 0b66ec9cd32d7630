/*
 * Reads an XML document whose root holds Protocol elements, each with DTM children that may nest
 * further DTM elements, into a list of FdtProtocol objects carrying DtmInfo entries, and offers
 * lookup, add, replace and remove on that list. Parse drives the chain: each Protocol goes through
 * the private AddProtocol, which builds an FdtProtocol, fills it through AddRootDtm, and only then
 * hands it to the public AddProtocol. AddRootDtm calls AddDtmFilter for each top-level DTM to
 * attach the DTM elements nested inside it as linked entries. A missing required attribute stops
 * the walk and makes Parse return false, while protocols accepted before that point stay in the
 * list. DtmInfo keeps its own list of linked entries keyed by the pair of program id and device
 * name, much as protocols here are keyed by display name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Zaldato.CAL.SolutionExplorer.DataModel
{
    /// <summary> Defines a XML-Root node for the rootDtmCatagory.xml and some helper methods to work with this structure
    /// </summary>
    public class RootDtmCatagory
    {
        /// <summary>
        /// Element names matched by the parser; these lookups are namespace-less and
        /// case-sensitive, so a "protocol" element or a namespaced Protocol element is not found.
        /// </summary>
        private static readonly string ElementNameProtocol = "Protocol";
        private static readonly string ElementNameDTM = "DTM";

        /// <summary>
        /// Attribute names read from Protocol and DTM elements; uuid, displayName, progId and
        /// deviceName are required where they are read, while isDefault is optional.
        /// </summary>
        private static readonly string AttributeNameUuid = "uuid";
        private static readonly string AttributeNameDisplayName = "displayName";
        private static readonly string AttributeNameProgramId = "progId";
        private static readonly string AttributeNameDeviceName = "deviceName";
        private static readonly string AttributeNameIsDefault = "isDefault";

        /// <summary>
        /// Backing list used by Parse and by the public add, get and remove methods; it starts
        /// empty, so a fresh instance can be searched without null checks.
        /// </summary>
        private List<FdtProtocol> fdtProtocols = new List<FdtProtocol>();

        public RootDtmCatagory()
        {
        }

        /// <summary> List of FdtProtocols
        /// </summary>
        public List<FdtProtocol> FdtProtocols
        {
            get
            {
                return fdtProtocols;
            }
            set
            {
                // The setter stores the caller's reference itself, so later adds and removes
                // change that same list object.
                if (fdtProtocols != value)
                {
                    fdtProtocols = value;
                }
            }
        }

        /// <summary> Parses a xml-document for elements described by the type <see cref="FdtProtocol">FdtProtocol</see>
        /// and represented by the element Protocol in the xml.
        /// </summary>
        /// <param name="xml">xml data in a string</param>
        /// <returns></returns>
        public bool Parse(string xml)
        {
            // Stays false when the root has no Protocol element, so an empty but well-formed
            // document yields false.
            bool bResult = false;

            try
            {
                // Malformed XML throws here; the catch below swallows the exception and the method
                // returns false.
                XElement xRoot = XElement.Parse(xml);
                if (xRoot != null)
                {
                    IEnumerable<XElement> Protocols = from el in xRoot.Elements(ElementNameProtocol) select el;
                    foreach (XElement protocol in Protocols)
                    {
                        // Each result overwrites the last, so the return value reflects the last
                        // protocol processed; on the first failure the loop stops, and protocols
                        // added before it remain in the list.
                        bResult = AddProtocol(protocol);
                        if (bResult == false)
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return bResult;
        }

        private bool AddProtocol(XElement protocol)
        {
            if (protocol == null)
            {
                return false;
            }

            // A Protocol element without a uuid attribute is rejected, which also ends parsing.
            XAttribute uuid = protocol.Attribute(AttributeNameUuid);
            if (uuid == null)
            {
                return false;
            }

            FdtProtocol fdtProtocol = new FdtProtocol(uuid.Value);

            // The protocol is filled completely before it is listed, so one with an invalid DTM is
            // never added, though DtmInfo entries built before the failure remain on the discarded
            // object.
            bool bResult = AddRootDtm(fdtProtocol, protocol);
            if (bResult == true)
            {
                // Called without replace, so a protocol whose DisplayName is already in the list
                // is dropped while this method still reports success.
                AddProtocol(fdtProtocol);
            }

            return bResult;
        }

        private bool AddRootDtm(FdtProtocol fdtProtocol, XElement protocol)
        {
            if (fdtProtocol == null || protocol == null)
            {
                return false;
            }

            bool bResult = true;

            // Elements returns only direct DTM children, so nested DTM elements never become root
            // entries here and are handled by AddDtmFilter instead.
            IEnumerable<XElement> dtms = from el in protocol.Elements(ElementNameDTM) select el;

            XAttribute displayName = null;
            XAttribute programID = null;
            XAttribute deviceName = null;
            foreach (XElement dtm in dtms)
            {
                displayName = dtm.Attribute(AttributeNameDisplayName);
                programID = dtm.Attribute(AttributeNameProgramId);
                deviceName = dtm.Attribute(AttributeNameDeviceName);
                // All three attributes are required; if any one is missing, the loop ends and the
                // method returns false. A Protocol element with no DTM children returns true.
                if (displayName == null || programID == null || deviceName == null)
                {
                    bResult = false;
                    break;
                }

                bool isDefault = false;
                XAttribute defaultValue = dtm.Attribute(AttributeNameIsDefault);
                if (defaultValue != null)
                {
                    // Only the exact text "1" counts as a default; values such as "true", " 1" or
                    // "01" leave IsDefault false.
                    if (string.CompareOrdinal(defaultValue.Value, "1") == 0)
                    {
                        isDefault = true;
                    }
                }

                DtmInfo dtmInfo = new DtmInfo(displayName.Value, programID.Value, deviceName.Value);
                dtmInfo.IsDefault = isDefault;
                // A DTM whose nested entries fail to parse is not added to the protocol, and
                // parsing stops.
                bResult = AddDtmFilter(dtmInfo, dtm);
                if (bResult == false)
                {
                    break;
                }
                fdtProtocol.AddDtmInfo(dtmInfo);
            }

            return bResult;
        }

        private bool AddDtmFilter(DtmInfo dtmInfo, XElement dtm)
        {
            if (dtmInfo == null || dtm == null)
            {
                return false;
            }

            bool bResult = true;

            XAttribute programID = null;
            
            // Descendants, unlike Elements, reaches DTM elements at any depth, so a DTM inside a
            // nested DTM is linked to the same root entry and the tree is flattened into one list.
            IEnumerable<XElement> dtmFilters = from el in dtm.Descendants(ElementNameDTM) select el;
            DtmInfo filter = null;
            foreach (XElement dtmFilter in dtmFilters)
            {
                programID = dtmFilter.Attribute(AttributeNameProgramId);
                if (programID == null)
                {
                    bResult = false;
                    break;
                }
                // Display and device names are empty, so AddLinkedDtmInfo compares these entries
                // by program id alone: two nested DTMs with progId "A" give one linked entry.
                filter = new DtmInfo(string.Empty, programID.Value, string.Empty);
                // The return value is ignored, so a duplicate is skipped without failing the
                // parse.
                dtmInfo.AddLinkedDtmInfo(filter);
            }

            return bResult;
        }

        /// <summary> Indicates whether an FdtProtocol exists with the given DisplayName
        /// </summary>
        /// <param name="displayName">The protocol DisplayName</param>
        /// <returns>Returns true if a FdtProtocol with the DisplayName exists; otherwise false</returns>
        public bool HasProtocol(string displayName)
        {
            // Uses ordinal string equality; a null displayName matches only protocols whose
            // DisplayName is null.
            return FdtProtocols.Exists(x => x.DisplayName == displayName);
        }

        /// <summary> Adds or replaces a new FdtProtocol to the list of FdtProtocols
        /// </summary>
        /// <param name="protocol">The protocol to be added or replaced</param>
        /// <param name="replace">Defines whether an existing protocol with the same displayName will be replaced</param>
        /// <returns>Returns true if a protocol has been added or replaced; otherwise false</returns>
        public bool AddProtocol(FdtProtocol protocol, bool replace = false)
        {
            // Returns false for a null protocol, or for an existing DisplayName when replace is
            // false; with replace true, the match is swapped in at the same index, so list order
            // is kept.
            bool result = false;
            if (protocol != null)
            {
                bool found = false;
                for (int i = 0; i < FdtProtocols.Count; i++)
                {
                    if (FdtProtocols[i].DisplayName == protocol.DisplayName)
                    {
                        found = true;
                        if (replace == false)
                        {
                            break;
                        }
                        FdtProtocols[i] = protocol;
                        result = true;
                        break;
                    }
                }
                if (found == false)
                {
                    FdtProtocols.Add(protocol);
                    result = true;
                }
            }

            return result;
        }

        /// <summary> Gets the protocol with the given DisplayName
        /// </summary>
        /// <param name="displayName"></param>
        /// <returns>Returns the protocol with the given DisplayName or null if a protocol has not been found </returns>
        public FdtProtocol GetProtocol(string displayName)
        {
            FdtProtocol result = null;
            // A linear scan that returns the first match; later entries with the same DisplayName,
            // which can only arise through direct access to FdtProtocols, are not reached.
            for (int i = 0; i < FdtProtocols.Count; i++)
            {
                if (FdtProtocols[i].DisplayName == displayName)
                {
                    result = FdtProtocols[i];
                    break;
                }
            }

            return result;
        }

        /// <summary> Removes the protocol with the given DisplayName
        /// </summary>
        /// <param name="displayName">The DiplayName of the protocol</param>
        /// <returns>Returns true if the protocol has been removed or false if the protocol has not been found</returns>
        public bool RemoveProtocol(string displayName)
        {
            bool result = false;
            for (int i = 0; i < FdtProtocols.Count; i++)
            {
                if (FdtProtocols[i].DisplayName == displayName)
                {
                    // Removing inside the loop is harmless because the loop breaks at once; only
                    // the first match is removed.
                    FdtProtocols.RemoveAt(i);
                    result = true;
                    break;
                }
            }

            return result;
        }
    }

    /// <summary>
    /// One DTM entry from the document, told apart from its siblings by ProgramId together with
    /// DeviceName, and holding the nested DTMs linked to it.
    /// </summary>
    public class DtmInfo
    {
        List<DtmInfo> linkedDtmInfos = new List<DtmInfo>();
        public DtmInfo(string displayName, string programId, string deviceName)
        {
            DisplayName = displayName;
            ProgramId = programId;
            DeviceName = deviceName;
            IsDefault = false;
            // A new GUID is made for each instance, so parsing the same XML twice gives different
            // Uuid values; Uuid is never read from the document.
            Uuid = System.Guid.NewGuid().ToString();
        }

        public string DisplayName
        {
            get;
            private set;
        }

        public string ProgramId
        {
            get;
            private set;
        }

        public string DeviceName
        {
            get;
            private set;
        }

        /// <summary>
        /// The parser sets this after construction, from the isDefault attribute.
        /// </summary>
        public bool IsDefault
        {
            get;
            set;
        }

        public string Uuid
        {
            get;
            private set;
        }

        public List<DtmInfo> LinkedDtmInfos
        {
            get
            {
                return linkedDtmInfos;
            }
            set
            {
                if (linkedDtmInfos != value)
                {
                    linkedDtmInfos = value;
                }
            }
        }

        public bool HasLinkedDtmInfo(string programId, string deviceName)
        {
            // Both fields must match ordinally; a linked entry built by the parser has an empty
            // DeviceName, so a lookup must pass string.Empty rather than null.
            return LinkedDtmInfos.Exists(x => (x.ProgramId == programId && x.DeviceName == deviceName));
        }

        public bool AddLinkedDtmInfo(DtmInfo dtmInfo, bool replace = false)
        {
            bool result = false;
            if (dtmInfo != null)
            {
                bool found = false;
                for (int i = 0; i < LinkedDtmInfos.Count; i++)
                {
                    // Uses the same key as HasLinkedDtmInfo, GetLinkedDtmInfo and
                    // RemoveLinkedDtmInfo, so all four agree on what counts as a duplicate.
                    if (LinkedDtmInfos[i].ProgramId == dtmInfo.ProgramId && LinkedDtmInfos[i].DeviceName == dtmInfo.DeviceName)
                    {
                        found = true;
                        // Without replace, a duplicate leaves the list unchanged and the method
                        // returns false.
                        if (replace == false)
                        {
                            break;
                        }
                        LinkedDtmInfos[i] = dtmInfo;
                        result = true;
                        break;
                    }
                }
                if (found == false)
                {
                    LinkedDtmInfos.Add(dtmInfo);
                    result = true;
                }
            }

            return result;
        }

        public DtmInfo GetLinkedDtmInfo(string programId, string deviceName)
        {
            DtmInfo result = null;
            for (int i = 0; i < LinkedDtmInfos.Count; i++)
            {
                if (LinkedDtmInfos[i].ProgramId == programId && LinkedDtmInfos[i].DeviceName == deviceName)
                {
                    result = LinkedDtmInfos[i];
                    break;
                }
            }

            return result;
        }

        public bool RemoveLinkedDtmInfo(string programId, string deviceName)
        {
            bool result = false;
            for (int i = 0; i < LinkedDtmInfos.Count; i++)
            {
                // Only the first matching entry is removed, since the loop breaks immediately
                // after RemoveAt.
                if (LinkedDtmInfos[i].ProgramId == programId && LinkedDtmInfos[i].DeviceName == deviceName)
                {
                    LinkedDtmInfos.RemoveAt(i);
                    result = true;
                    break;
                }
            }

            return result;
        }
    }
}
