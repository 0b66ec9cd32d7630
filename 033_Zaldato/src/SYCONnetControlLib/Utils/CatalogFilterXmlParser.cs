using System;
using System.Collections.Generic;
using System.Linq;

namespace SYCONnetControlLib.Utils
{
    using System.Xml.Linq;
    /// <summary>
    /// This class contains an xml parser for the SYCON.NET Catalog Filter Schema.
    /// For further information see CatalogFilterSchema.xml next to SYCON.NET Control
    /// Ocx.
    /// </summary>
    public class CatalogFilterXmlParser
    {
        #region Private members

        /// <summary>
        /// Null until Parse succeeds; until then every public method returns false or an empty
        /// string.
        /// </summary>
        private XElement root; // read and modify the xElement content (LINQ)
        /// <summary>
        /// Every element this class creates or looks up is in this namespace, so an input without
        /// it will have no matching Filter elements.
        /// </summary>
        private XNamespace nameSpaceCatalogFilterSchema = "x-schema:CatalogFilterSchema.xml";
        private static readonly string Filter = "Filter";
        private static readonly string DeviceType = "DeviceType";
        private static readonly string AttributeDeviceType = "deviceType";
        private static readonly string BlackDtmProgIds = "BlackDtmProgIds";
        private static readonly string WhiteDtmProgIds = "WhiteDtmProgIds";
        private static readonly string ProgId = "ProgId";
        private static readonly string AttributeProgId = "progId";
        #endregion

        #region Public methods

        /// <summary>
        /// Parse the catalog filter xml definition.
        /// </summary>
        /// <param name="xml">The given xml as string.</param>
        /// <returns>This method returns true on success, otherwise 
        /// false.</returns>
        public bool Parse(string xml)
        {
            // Returns false for malformed XML. A failed parse leaves root at its previous value.
            bool succeeded = false;

            try
            {
                root = XElement.Parse(xml);
                succeeded = true;
            }
            catch (Exception)
            {
            }

            return succeeded;
        }

        /// <summary>
        /// Gets the resulting xml.
        /// </summary>
        /// <returns>This method returns the resulting xml.</returns>
        public string GetXml()
        {
            if (root != null)
            {
                return root.ToString();
            }

            return string.Empty;
        }

        /// <summary>
        /// Adds the specified device types to the xml.
        /// This method iterates over all child elements having a 
        /// Filter tag and adds this device types.
        /// </summary>
        /// <param name="deviceTypes">List of device types. e.g. 
        /// S64 or EIP.</param>
        /// <returns>This method returns true on success, otherwise false.</returns>
        public bool AddDeviceType(List<string> deviceTypes)
        {
            bool succeeded = false;

            if (root != null && deviceTypes != null)
            {
                // Only direct children of the root named Filter in the schema namespace are
                // changed. Elements() never returns null, so a root without Filter children still
                // reports success.
                var filters = root.Elements(nameSpaceCatalogFilterSchema + Filter);

                if (filters != null)
                {
                    succeeded = true;
                    
                    // Stops at the first failure; filters handled earlier keep their additions.
                    foreach (XElement filter in filters)
                    {
                        succeeded = AddDeviceTypes(filter, deviceTypes);
                        if (!succeeded) { break; }
                    }
                }
            }

            return succeeded;
        }

        /// <summary>
        /// Adds the specified black dtm progIds to the xml.
        /// This method iterates over all child elements having a 
        /// Filter tag and adds this black dtm progIds.
        /// </summary>
        /// <param name="progIds">List of progIds. e.g. 
        /// "ZaldatosS-72NET-Master; ZaldatosCIFX50RE-ETHERNETMODULE";"CP 51x"</param>
        /// <returns>This method returns true on success, otherwise false.</returns>
        public bool AddBlackDtmProgIds(List<string> progIds)
        {
            bool succeeded = false;

            if (root != null && progIds != null)
            {
                var filters = root.Elements(nameSpaceCatalogFilterSchema + Filter);

                if (filters != null)
                {
                    succeeded = true;
                    XElement filterChildElement;
                    foreach (XElement filter in filters)
                    {
                        filterChildElement = GetOrCreateBlackDtmProgIds(filter);
                        if(filterChildElement != null)
                        {
                            succeeded = AddProgIds(filterChildElement, progIds);
                        }
                        else
                        {
                            succeeded = false;
                        }
                        if (!succeeded) { break; }
                    }
                }
            }

            return succeeded;
        }
        #endregion

        #region Private methods

        private bool AddDeviceTypes(XElement filter, List<string> deviceTypes)
        {
            bool succeeded = false;

            if (filter != null && deviceTypes != null)
            {
                succeeded = true;

                foreach (string deviceType in deviceTypes)
                {
                    succeeded = AddDeviceType(filter, deviceType);
                    if (!succeeded) { break; }
                }
            }

            return succeeded;
        }

        private bool AddDeviceType(XElement filter, string deviceType)
        {
            bool succeeded = false;

            if (filter != null)
            {
                XElement e = new XElement(nameSpaceCatalogFilterSchema + DeviceType);
                XAttribute a = new XAttribute(AttributeDeviceType, deviceType);
                e.Add(a);
                // AddFirst puts each new type at the front, so the list ends up in reverse order,
                // e.g. [S64, EIP] gives EIP then S64.
                filter.AddFirst(e);
                succeeded = true;
            }

            return succeeded;
        }

        private bool AddProgIds(XElement parent, List<string> progIds)
        {
            bool succeeded = false;

            if (parent != null && progIds != null)
            {
                succeeded = true;

                foreach (string progid in progIds)
                {
                    succeeded = AddProgId(parent, progid);
                    if (!succeeded) { break; }
                }
            }

            return succeeded;
        }

        private bool AddProgId(XElement parent, string progId)
        {
            bool succeeded = false;

            if (parent != null)
            {
                XElement e = new XElement(nameSpaceCatalogFilterSchema + ProgId);
                // A null progId makes the XAttribute constructor throw instead of returning false.
                XAttribute a = new XAttribute(AttributeProgId, progId);
                e.Add(a);
                parent.Add(e);
                succeeded = true;
            }

            return succeeded;
        }

        private XElement GetOrCreateBlackDtmProgIds(XElement filter)
        {
            // Looks at all descendants, so a BlackDtmProgIds nested deeper in the filter is
            // reused. A new one is added as the first child of the filter.
            XElement blackDtmProgIds = filter.Descendants(nameSpaceCatalogFilterSchema +
                BlackDtmProgIds).FirstOrDefault();

            if (blackDtmProgIds == null)
            {
                blackDtmProgIds = new XElement(nameSpaceCatalogFilterSchema + BlackDtmProgIds);
                filter.AddFirst(blackDtmProgIds);
            }

            return blackDtmProgIds;
        }
        #endregion
    }
}
