/*
 * Stores a device's communication setting (assignment path, browse filters, data format and
 * protocol) and persists it as XML. Each setter ignores a value equal to the current one;
 * otherwise it stores the value and sets the dirty flag, and three of them also raise a change
 * event. Save copies the fields into the nested CommunicationSettingData and serializes it. Load
 * deserializes and writes the values back through the same setters, so assignment parsing, null
 * handling and events all run again, and then clears the dirty flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO;
using Zaldato.CAL.Infrastructure.Interface;
using netOPCODMDeviceAssignmentLib;
using DTMBaseLib;
using Unity;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Composite.Regions;
using Zaldato.CAL.CommunicationSettings.DeviceAssignment;
using Zaldato.CAL.Infrastructure;
using Zaldato.CAL.CommunicationSettings.Drivers;
using Zaldato.CAL.CommunicationSettings.FirmwareDownload;
using System.Xml.Linq;

namespace Zaldato.CAL.CommunicationSettings
{
    public class CommunicationSetting : ICommunicationSetting, IPersistStream, IPersist
    {
        /// <summary>
        /// Exact, case-sensitive string comparison of DataFMT with the RCS format id.
        /// </summary>
        public bool IsRCS { get { return this.DataFMT == ProjectDataFMT.ID_SYSTEM_RCS; } }

        private string assignment="";

        public string SlotNumber        // old p!netDTM functionality
        {
            get { return this.slotNumber; }
            // A null value is ignored, so the slot keeps its previous value, "0" by default. Only
            // assignment parsing and Load set it.
            private set { if (value != null) this.slotNumber = value; }
         }
        private string slotNumber = "0";

        public string Assignment
        {
            get 
            {
                return this.assignment;
            }
            set
            {
                // The comparison uses the raw input before "PATH=" and the slot suffix are
                // stripped, so a prefixed value always passes this check.
                if (value == this.assignment) return;

                // A null assignment is stored as an empty string, so the getter never returns
                // null.
                if (value == null)
                    value = string.Empty;
                else
                {
                    value = value.Replace("PATH=", string.Empty);  // for netOPC-DTM compatiblitly, old netOPC-DTM doesn't support this
                    // Example: "PATH=a.b,SLOTNUMBER=3" becomes "a.b,SLOTNUMBER=3"; the marker is
                    // found at index 3, the text from index 3+12=15 is "3", SlotNumber becomes "3"
                    // and the assignment becomes "a.b".
                    if (value.Contains(",SLOTNUMBER="))     // for p!netDTM compatiblitly, old p!netDTM code
                    {
                        int nSlotNumberIndex = value.IndexOf(",SLOTNUMBER=");
                        string strSlotNumber = value.Substring(nSlotNumberIndex + 12);  // cut assignment in path1.path2,SLOTNUMBER=x
                        // "n/a" is stored as slot "0".
                        if (strSlotNumber == "n/a")
                            strSlotNumber = "0";
                        this.SlotNumber = strSlotNumber;
                        // Remove cuts everything from the marker onward, so text after the slot
                        // number is dropped from the assignment as well.
                        value = value.Remove(nSlotNumberIndex);
                    }
                }

                this.assignment = value;
                this.IsDirty = true;

                // The event fires only after the new value is stored and the flag is set, so
                // handlers read the updated assignment.
                if (this.AssignmentChanged != null)
                    this.AssignmentChanged(this, EventArgs.Empty);
            }
        }

        private string browseDriverFilter = "";

        public string BrowseDriverFilter
        {
            get
            {
                return this.browseDriverFilter;
            }
            set
            {
                // Unlike Assignment, a null filter is stored as null.
                if (value == this.browseDriverFilter) return;

                this.browseDriverFilter = value;
                this.IsDirty = true;

                if (this.BrowseDriverFilterChanged != null) this.BrowseDriverFilterChanged(this, EventArgs.Empty);
            }
        }

        private string browseInfoFilter = "";

        public string BrowseInfoFilter
        {
            get
            {
                return this.browseInfoFilter;
            }
            set
            {
                if (value == this.browseInfoFilter) return;

                this.browseInfoFilter = value;
                this.IsDirty = true;
                
                if (this.BrowseInfoFilterFilterChanged != null) this.BrowseInfoFilterFilterChanged(this, EventArgs.Empty);
            }
        }

        public string CurrentBrowseInfoFilter
        {
            get { return this.currentBrowseInfoFilter; }
            set
            {
                if (value == this.currentBrowseInfoFilter) return;

                // Null is stored as an empty string. Because the check above compares the raw
                // null, a null input still marks the setting dirty and raises the event.
                this.currentBrowseInfoFilter = value ?? "";
                this.IsDirty = true;

                if (this.CurrentBrowseInfoFilterChanged != null) this.CurrentBrowseInfoFilterChanged(this, EventArgs.Empty);
            }
        }

        private string currentBrowseInfoFilter = "";

        public string DataFMT
        {
            get { return this.dataFMT; }
            set
            {
                // Null is ignored and the previous format is kept.
                if (value == null) return;
                if (value == this.dataFMT) return;

                this.dataFMT = value;
                this.IsDirty = true;
            }
        }

        private string dataFMT = "";

        public string FdtProtocol
        {
             get { return this.fdtProtocol; }
            set
            {
                if (value == null) return;
                if (value == this.fdtProtocol) return;

                this.fdtProtocol = value;
                this.IsDirty = true;
            }
        }

        private string fdtProtocol = "";

        public event EventHandler AssignmentChanged;
        public event EventHandler BrowseDriverFilterChanged;
        public event EventHandler BrowseInfoFilterFilterChanged;
        public event EventHandler CurrentBrowseInfoFilterChanged;


        /// <summary>
        /// Set by every effective property change and cleared by Save and Load. The setter is
        /// protected so that derived classes can mark changes too.
        /// </summary>
        private bool isDirty;

        public bool IsDirty
        {
            get { return this.isDirty; }
            protected set { this.isDirty = value; }
        }

        /// <summary>
        /// XmlSerializer writes each property as an element of the same name under a
        /// CommunicationSetting root. Null strings are omitted on save and come back as null on
        /// load, where each setter's own null rule applies.
        /// </summary>
        [XmlRootAttribute("CommunicationSetting")]
        public class CommunicationSettingData
        {
            [XmlElement("Assignment")]
            public string Assignment
            {
                get;
                set;
            }

            [XmlElement("BrowseDriverFilter")]
            public string BrowseDriverFilter
            {
                get;
                set;
            }

            [XmlElement("BrowseInfoFilter")]
            public string BrowseInfoFilter
            {
                get;
                set;
            }

            [XmlElement("SlotNumber")]
            public string SlotNumber
            {
                get;
                set;
            }

            [XmlElement("CurrentBrowseInfoFilter")]
            public string CurrentBrowseInfoFilter
            {
                get;
                set;
            }

            [XmlElement("DataFMT")]
            public string DataFMT
            {
                get;
                set;
            }

            [XmlElement("FdtProtocol")]
            public string FdtProtocol
            {
                get;
                set;
            }
        }

        public void Save(System.IO.Stream stream)
        {
            // Truncating the stream first keeps bytes from a longer earlier save from remaining
            // after the new XML.
            stream.SetLength(0);
            CommunicationSettingData comSetting = new CommunicationSettingData();
            comSetting.SlotNumber = this.SlotNumber;
            comSetting.Assignment = this.Assignment;
            comSetting.BrowseDriverFilter = this.BrowseDriverFilter;
            comSetting.BrowseInfoFilter = this.BrowseInfoFilter;
            comSetting.CurrentBrowseInfoFilter = this.CurrentBrowseInfoFilter;
            comSetting.DataFMT = this.DataFMT;
            comSetting.FdtProtocol = this.FdtProtocol;

            XmlSerializer ser = new XmlSerializer(typeof(CommunicationSettingData));
            ser.Serialize(stream, comSetting);
            // The flag is cleared only after serialization succeeds; if Serialize throws, the
            // setting stays dirty.
            this.IsDirty = false;
        }

        public void Load(System.IO.Stream stream)
        {
            XmlSerializer ser = new XmlSerializer(typeof(CommunicationSettingData));
            CommunicationSettingData comSetting = ser.Deserialize(stream) as CommunicationSettingData;
            // SlotNumber is restored before Assignment, so a stored assignment that still carries
            // a ",SLOTNUMBER=" suffix overrides it.
            this.SlotNumber = comSetting.SlotNumber;
            this.Assignment = comSetting.Assignment; 
            this.BrowseDriverFilter = comSetting.BrowseDriverFilter; 
            this.BrowseInfoFilter = comSetting.BrowseInfoFilter;
            this.CurrentBrowseInfoFilter = comSetting.CurrentBrowseInfoFilter;
            this.DataFMT = comSetting.DataFMT;
            this.FdtProtocol = comSetting.FdtProtocol;
            // The setters above mark the object dirty, so the flag is reset once loading is
            // complete.
            this.IsDirty = false;
        }

        /// <summary>
        /// optional, called while setting the assignment of the device deviceAssignment.
        /// </summary>
        protected virtual void CommitAssignment() 
        { 
        }
    }
}
