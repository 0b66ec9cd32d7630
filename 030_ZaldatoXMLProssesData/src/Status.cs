using System;
using System.Xml.Serialization;

namespace Zaldato.XML.ProssesData
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "x-schema:ProcessDataSchema.xml", IsNullable = false)]
    public class Status
    {

        private Signal[] signalField;

        private SignalAcyclic[] signalAcyclicField;

        private Property[] propertyField;

        private string systemTagField;

        private string displayNameField;

        private System.Xml.XmlElement[] anyElementField;

        private System.Xml.XmlAttribute[] anyAttributeField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Signal")]
        public Signal[] Signal
        {
            get
            {
                if (this.signalField == null)
                    return new Signal[0];
                else
                    return this.signalField;
            }
            set
            {
                this.signalField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("SignalAcyclic")]
        public SignalAcyclic[] SignalAcyclic
        {
            get
            {
                if (this.signalAcyclicField == null)
                    return new SignalAcyclic[0];
                else
                    return this.signalAcyclicField;
            }
            set
            {
                this.signalAcyclicField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Property")]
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
        [System.Xml.Serialization.XmlAttributeAttribute()]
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
        [System.Xml.Serialization.XmlAttributeAttribute()]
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
        [System.Xml.Serialization.XmlAnyElementAttribute()]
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
        [System.Xml.Serialization.XmlAnyAttributeAttribute()]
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
    }
}
