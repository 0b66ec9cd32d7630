/*
 * Reads and builds a small XML configuration. A Configuration root holds DTM elements with progId,
 * deviceName and uuid attributes, and each DTM can carry a BlackDTMList of DTM elements naming
 * excluded program IDs. The tree lives in the root field, which Parse or Create fills; AddRootDtm
 * creates it on demand, and until then every query returns empty or false. Lookups by uuid go
 * through GetDtm, and GetXml serializes whatever tree is currently held.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;


namespace Zaldato.CAL.SolutionExplorer.DataModel
{
    public class NetDeviceConfigXmlParser
    {
        /// <summary>
        /// These element and attribute names are shared by the reading and the writing methods, so
        /// a rename here changes both sides of the format at once.
        /// </summary>
        private static readonly string Configuration = "Configuration";
        private static readonly string DTM = "DTM";
        private static readonly string BlackDTMList = "BlackDTMList";
        private static readonly string ProgramId = "progId";
        private static readonly string DeviceName = "deviceName";
        private static readonly string Uuid = "uuid";
        
        /// <summary>
        /// Null until Parse succeeds or a tree is created.
        /// </summary>
        private XElement root = null;

        public bool Parse(string xml)
        {
            bool ret = false;

            try 
            {
                // If parsing throws, the assignment never happens and root keeps its previous
                // tree. Malformed or null input only yields false.
                root = XElement.Parse(xml);
                ret = true;
            }
            catch (Exception)
            {
            }

            return ret;
        }

        public string GetXml()
        {
            if (root != null)
            {
                return root.ToString();
            }

            return string.Empty;
        }

        public void Create()
        {
            // Replaces any existing tree, discarding all DTM entries added or parsed before.
            root = new XElement(Configuration);
        }

        /// <summary>
        /// Always returns true. Each call makes a fresh GUID, so adding the same progId twice gives
        /// two separate root entries with different uuids.
        /// </summary>
        public bool AddRootDtm(string progId, string deviceName, out string dtmUuid)
        {
            dtmUuid = string.Empty;
            if (root == null)
            {
                Create();
            }

            bool ret = true;

            dtmUuid = Guid.NewGuid().ToString();

            XElement dtm = new XElement(DTM);

            dtm.Add(new XAttribute(ProgramId, progId));
            dtm.Add(new XAttribute(DeviceName, deviceName));
            dtm.Add(new XAttribute(Uuid, dtmUuid));

            root.Add(dtm);

            return ret;
        }

        public List<string> GetRootDtmUuids()
        {
            if(root!=null)
            {
                // Only direct children of the root are read, so DTM entries inside a BlackDTMList
                // are never returned. Entries without a uuid are skipped, and the order follows
                // the document.
                var uuids = from el in root.Elements(DTM)
                            where !(el.Attribute(Uuid) == null)
                            select el.Attribute(Uuid).Value;

                if (uuids != null)
                {
                    return new List<string>(uuids);
                }
            }

            return new List<string>();
        }

        /// <summary>
        /// Returns true only when the uuid is found and both progId and deviceName are present. In
        /// every other case both outputs stay empty.
        /// </summary>
        public bool GetRootDtmInfo(string uuid, out string progId, out string deviceName)
        {
            progId = string.Empty;
            deviceName = string.Empty;

            bool ret = false;

            XElement dtm = GetDtm(uuid);

            if (dtm != null)
            {
                XAttribute attProgId = dtm.Attribute(ProgramId);
                XAttribute attDeviceName = dtm.Attribute(DeviceName);

                if (attProgId != null && attDeviceName != null)
                {
                    progId = attProgId.Value;
                    deviceName = attDeviceName.Value;

                    ret = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// Always returns true, even for an unknown uuid. A missing entry, a missing list or DTM
        /// children without progId all yield an empty or shorter list.
        /// </summary>
        public bool GetBlackDtmListOfRootDtm(string uuid, out List<string> list)
        {
            bool ret = true;

            XElement rootDtm = GetDtm(uuid);

            list = new List<string>();

            if (rootDtm != null)
            {
                // Only the first BlackDTMList under the entry is read; any further lists are
                // ignored.
                XElement blackDtmList = rootDtm.Descendants(BlackDTMList).FirstOrDefault();

                if (blackDtmList != null)
                {
                    IEnumerable<XElement> dtms = blackDtmList.Descendants(DTM);

                    if (dtms != null)
                    {
                        foreach (XElement el in dtms)
                        {
                            XAttribute att = el.Attribute(ProgramId);
                            if (att != null)
                            {
                                list.Add(att.Value);
                            }
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns false only when the uuid is unknown. The list element is created on the first
        /// filter, and no duplicate check is made, so adding the same progId twice lists it twice.
        /// </summary>
        public bool AddDtmFilter(string dtmUuid, string childDtmProgId)
        {
            bool ret = false;

            XElement dtm = GetDtm(dtmUuid);

            if (dtm != null)
            {
                XElement blackDtmList = dtm.Descendants(BlackDTMList).FirstOrDefault();

                if (blackDtmList == null)
                {
                    blackDtmList = new XElement(BlackDTMList);
                    dtm.Add(blackDtmList);
                }

                XElement childDtm = new XElement(DTM);

                childDtm.Add(new XAttribute(ProgramId, childDtmProgId));
                blackDtmList.Add(childDtm);
                ret = true;
            }

            return ret;
        }


        private XElement GetDtm(string uuid)
        {
            if (root == null)
                {
                    return null;
                }

                // Searches all descendants, not only direct children, with a case-sensitive
                // comparison. The first match in document order is returned, or null if there is
                // none.
                var dtms = from el in root.Descendants(DTM)
                           where (el.Attribute(Uuid) != null) &&
                           (string.Compare( el.Attribute(Uuid).Value, uuid) == 0)
                           select el;

                return dtms.FirstOrDefault();
        }
    }
}
