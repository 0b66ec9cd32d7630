using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

namespace Zaldato.XML.ProssesData
{
    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [SerializableAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute(Namespace = "x-schema:ProcessDataSchema.xml", IsNullable = false)]
    public class Signal
    {
        private string nodeReferenceField;

        private Property[] propertyField;

        private string systemTagField;

        private string displayNameField;

        private SignalSignalType signalTypeField;

        private string signalAccessPathField;

        private SignalDataType dataTypeField;

        private uint arrayElementsField;

        private bool arrayElementsFieldSpecified;

        private SignalDisplayMode displayModeField;

        private bool displayModeFieldSpecified;

        private uint blockNumberField;

        private bool blockNumberFieldSpecified;

        private bool opcField;

        private System.Xml.XmlElement[] anyElementField;

        private System.Xml.XmlAttribute[] anyAttributeField;

        public Signal()
        {
            this.blockNumberField = ((uint)(0u));
            this.opcField = false;
        }

        [XmlAttributeAttribute()]
        public string nodeReference
        {
            get
            {
                return this.nodeReferenceField;
            }
            set
            {
                this.nodeReferenceField = value;
            }
        }

        /// <remarks/>
        [XmlElementAttribute("Property")]
        public Property[] Property
        {
            get
            {
                if (this.propertyField == null)
                    return new Property[0];
                else
                    return this.propertyField;
            }
            set
            {
                this.propertyField = value;
            }
        }

        /// <remarks/>
        [XmlAttributeAttribute()]
        public string systemTag
        {
            get
            {
                return this.systemTagField;
            }
            set
            {
                this.systemTagField = value;
            }
        }

        /// <remarks/>
        [XmlAttributeAttribute()]
        public string displayName
        {
            get
            {
                return this.displayNameField;
            }
            set
            {
                this.displayNameField = value;
            }
        }

        /// <remarks/>
        [XmlAttributeAttribute()]
        public SignalSignalType signalType
        {
            get
            {
                return this.signalTypeField;
            }
            set
            {
                this.signalTypeField = value;
            }
        }

        /// <remarks/>
        [XmlAttributeAttribute()]
        public string signalAccessPath
        {
            get
            {
                return this.signalAccessPathField;
            }
            set
            {
                this.signalAccessPathField = value;
            }
        }

        /// <remarks/>
        [XmlAttributeAttribute()]
        public SignalDataType dataType
        {
            get
            {
                return this.dataTypeField;
            }
            set
            {
                this.dataTypeField = value;
            }
        }

        /// <remarks/>
        [XmlAttributeAttribute()]
        public uint arrayElements
        {
            get
            {
                return this.arrayElementsField;
            }
            set
            {
                this.arrayElementsField = value;
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool arrayElementsSpecified
        {
            get
            {
                return this.arrayElementsFieldSpecified;
            }
            set
            {
                this.arrayElementsFieldSpecified = value;
            }
        }

        /// <remarks/>
        [XmlAttributeAttribute()]
        public SignalDisplayMode displayMode
        {
            get
            {
                return this.displayModeField;
            }
            set
            {
                this.displayModeField = value;
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool displayModeSpecified
        {
            get
            {
                return this.displayModeFieldSpecified;
            }
            set
            {
                this.displayModeFieldSpecified = value;
            }
        }

        /// <remarks/>
        [XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(uint), "0")]
        public uint blockNumber
        {
            get
            {
                return this.blockNumberField;
            }
            set
            {
                this.blockNumberField = value;
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool blockNumberSpecified
        {
            get
            {
                return this.blockNumberFieldSpecified;
            }
            set
            {
                this.blockNumberFieldSpecified = value;
            }
        }

        /// <remarks/>
        [XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool opc
        {
            get
            {
                return this.opcField;
            }
            set
            {
                this.opcField = value;
            }
        }

        /// <remarks/>
        [XmlAnyElementAttribute()]
        public System.Xml.XmlElement[] AnyElement
        {
            get
            {
                return this.anyElementField;
            }
            set
            {
                this.anyElementField = value;
            }
        }

        /// <remarks/>
        [XmlAnyAttributeAttribute()]
        public System.Xml.XmlAttribute[] AnyAttribute
        {
            get
            {
                return this.anyAttributeField;
            }
            set
            {
                this.anyAttributeField = value;
            }
        }

        public override bool Equals(object obj)
        {
            // Check for null values and compare run-time types.
            if (obj == null || GetType() != obj.GetType())
                return false;

            Signal sig = (Signal)obj;
            return (systemTag == sig.systemTag);
        }

        public override int GetHashCode()
        {
            return systemTag.GetHashCode();
        }

        public void Update(Signal signal)
        {
            if (this.systemTag == signal.systemTag)
            {
                Remove(this.Property.Except(signal.Property).ToArray());

                foreach (Property property in this.Property.Intersect(signal.Property))
                    property.Update(signal.Property.First(m => m.GetHashCode() == property.GetHashCode()));

                Add(signal.Property.Except(this.Property).ToArray());

                nodeReference = signal.nodeReference;
                displayName = signal.displayName;
                signalType = signal.signalType;
                signalAccessPath = signal.signalAccessPath;
                dataType = signal.dataType;
                arrayElements = signal.arrayElements;
                arrayElementsSpecified = signal.arrayElementsSpecified;
                displayMode = signal.displayMode;
                displayModeSpecified = signal.displayModeSpecified;
                blockNumber = signal.blockNumber;
                blockNumberSpecified = signal.blockNumberSpecified;
                opc = signal.opc;
            }
        }

        event EventHandler<EventArgDevice<Property>> __PropertyRemoved;

        public event EventHandler<EventArgDevice<Property>> PropertyRemoved
        {
            add { __PropertyRemoved = (EventHandler<EventArgDevice<Property>>)EventHandler<EventArgDevice<Property>>.Combine(__PropertyRemoved, value); }
            remove { __PropertyRemoved = (EventHandler<EventArgDevice<Property>>)EventHandler<EventArgDevice<Property>>.Remove(__PropertyRemoved, value); }
        }

        public void Remove(Property[] objColl)
        {
            if (objColl.Length > 0)
            {
                Property = this.Property.Except(objColl).ToArray();

                if (__PropertyRemoved != null)
                    __PropertyRemoved(this, new EventArgDevice<Property>(objColl));
            }
        }

        event EventHandler<EventArgDevice<Property>> __PropertyAdded;

        public event EventHandler<EventArgDevice<Property>> PropertyAdded
        {
            add { __PropertyAdded = (EventHandler<EventArgDevice<Property>>)EventHandler<EventArgDevice<Property>>.Combine(__PropertyAdded, value); }
            remove { __PropertyAdded = (EventHandler<EventArgDevice<Property>>)EventHandler<EventArgDevice<Property>>.Remove(__PropertyAdded, value); }
        }

        public void Add(Property[] objColl)
        {
            if (objColl.Length > 0)
            {
                Property = this.Property.Union(objColl).ToArray();

                if (__PropertyAdded != null)
                    __PropertyAdded(this, new EventArgDevice<Property>(objColl));
            }
        }
    }
}
