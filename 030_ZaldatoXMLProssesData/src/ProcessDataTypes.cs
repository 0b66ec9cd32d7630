namespace Zaldato.XML.ProssesData {
    using System;
    using System.Linq;
    using System.Text;
    using System.Xml;
    using System.Xml.Serialization;


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="x-schema:ProcessDataSchema.xml", IsNullable=false)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Property {
        
        private uint idField;
        
        private ushort typeField;
        
        private string valueField;
        
        private XmlElement[] anyElementField;
        
        private XmlAttribute[] anyAttributeField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ushort type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public System.Xml.XmlElement[] AnyElement {
            get {
                return this.anyElementField;
            }
            set {
                this.anyElementField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAnyAttributeAttribute()]
        public System.Xml.XmlAttribute[] AnyAttribute {
            get {
                return this.anyAttributeField;
            }
            set {
                this.anyAttributeField = value;
            }
        }
        
        public void Update(Property property)
        {
            this.id = property.id;
            this.type = property.type;
            this.value = property.value;
        }

        public object ConvertToObject()
        {
            switch (this.type)
            {
                case 0x0002://signed16
                    return BitConverter.ToInt16(Convert.FromBase64String(this.value), 0);
                case 0x0003://signed32
                    return BitConverter.ToInt32(Convert.FromBase64String(this.value), 0);
                case 0x0004://real32
                    return BitConverter.ToSingle(Convert.FromBase64String(this.value), 0);
                case 0x0005://real64
                    return BitConverter.ToDouble(Convert.FromBase64String(this.value), 0);
                case 0x0008://utf16
                    return Encoding.Unicode.GetString(Convert.FromBase64String(this.value));
                case 0x000b://boolean
                    return BitConverter.ToBoolean(Convert.FromBase64String(this.value), 0);
                case 0x0010://unsigned8
                    return Convert.FromBase64String(this.value)[0];
                case 0x0011://char
                    return (char)Convert.FromBase64String(this.value)[0];
                case 0x0012://unsigned16
                    return BitConverter.ToUInt16(Convert.FromBase64String(this.value), 0);
                case 0x0013://unsigned32
                    return BitConverter.ToUInt32(Convert.FromBase64String(this.value), 0);
                case 0x0014://signed64
                    return BitConverter.ToInt64(Convert.FromBase64String(this.value), 0);
                case 0x0015://unsigned64
                    return BitConverter.ToUInt64(Convert.FromBase64String(this.value), 0);
                case 0x0016://int
                    return BitConverter.ToInt32(Convert.FromBase64String(this.value), 0);
                case 0x0017://uint
                    return BitConverter.ToUInt32(Convert.FromBase64String(this.value), 0);
            }
            return null;
        }

        public void ConvertFromObject(object data)
        {
            if (data.GetType() == typeof(double))
            {
                this.type = 0x0005;
            }
            else if (data.GetType() == typeof(string))
            {
                this.type = 0x0008;
            }
            if (data.GetType() == typeof(Int16))
            {
                this.type = 0x0002;
            }
            else if (data.GetType() == typeof(Int32))
            {
                this.type = 0x0003;
            }
            else if (data.GetType() == typeof(float))   //REAL32
            {
                this.type = 0x0004;
            }
            else if (data.GetType() == typeof(double))  //REAL64
            {
                this.type = 0x0005;
            }
            else if (data.GetType() == typeof(string)) //UCS2
            {
                this.type = 0x0008;
            }
            else if (data.GetType() == typeof(bool))    //BOOLEAN
            {
                this.type = 0x000b;
            }
            else if (data.GetType() == typeof(byte))    //UINT8
            {
                this.type = 0x0010;
            }
            else if (data.GetType() == typeof(char))    //CHAR
            {
                this.type = 0x0011;
            }
            else if (data.GetType() == typeof(UInt16))    //UINT16
            {
                this.type = 0x0012;
            }
            else if (data.GetType() == typeof(UInt32))    //UINT32
            {
                this.type = 0x0013;
            }
            else if (data.GetType() == typeof(Int64))    //INT64
            {
                this.type = 0x0014;
            }
            else if (data.GetType() == typeof(UInt64))    //UINT64
            {
                this.type = 0x0015;
            }
            else if (data.GetType() == typeof(int))    //INT
            {
                this.type = 0x0016;
            }
            else if (data.GetType() == typeof(uint))    //UINT
            {
                this.type = 0x0017;
            }
            this.value = Convert.ToBase64String(data switch  //raw little-endian bytes, as ConvertToObject reads them
            {
                string s => Encoding.Unicode.GetBytes(s),
                byte b => new byte[] { b },
                char c => new byte[] { (byte)c },
                bool b => BitConverter.GetBytes(b),
                Int16 n => BitConverter.GetBytes(n),
                UInt16 n => BitConverter.GetBytes(n),
                Int32 n => BitConverter.GetBytes(n),
                UInt32 n => BitConverter.GetBytes(n),
                Int64 n => BitConverter.GetBytes(n),
                UInt64 n => BitConverter.GetBytes(n),
                float f => BitConverter.GetBytes(f),
                double d => BitConverter.GetBytes(d),
                _ => Encoding.Unicode.GetBytes(data.ToString()),
            });
        }

        [XmlIgnoreAttribute()]
        public object Value
        {
            get
            {
                return this.ConvertToObject();
            }
            set
            {
                this.ConvertFromObject(value);
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum ControllerByteOrder {
        
        /// <remarks/>
        little,
        
        /// <remarks/>
        big,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="x-schema:ProcessDataSchema.xml", IsNullable=false)]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Version {
        
        private uint minorField;
        
        private uint majorField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint minor {
            get {
                return this.minorField;
            }
            set {
                this.minorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint major {
            get {
                return this.majorField;
            }
            set {
                this.majorField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="x-schema:ProcessDataSchema.xml", IsNullable=false)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SignalAcyclic {
        
        private string nodeReferenceField;
        
        private Property[] propertyField;
        
        private string systemTagField;
        
        private string displayNameField;
        
        private SignalAcyclicSignalTypeAcyclic signalTypeAcyclicField;
        
        private string signalAccessPathField;

        private string signalAccessPathWriteField;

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
        
        public SignalAcyclic() {
            this.blockNumberField = 0;
            this.opcField = false;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string nodeReference {
            get {
                return this.nodeReferenceField;
            }
            set {
                this.nodeReferenceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Property")]
        public Property[] Property {
            get {
                if ((this.propertyField == null))
                {
                    return new Property[0];
                }
                else
                {
                    return this.propertyField;
                }
            }
            set {
                this.propertyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string systemTag {
            get {
                return this.systemTagField;
            }
            set {
                this.systemTagField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string displayName {
            get {
                return this.displayNameField;
            }
            set {
                this.displayNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public SignalAcyclicSignalTypeAcyclic signalTypeAcyclic {
            get {
                return this.signalTypeAcyclicField;
            }
            set {
                this.signalTypeAcyclicField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string signalAccessPath {
            get {
                return this.signalAccessPathField;
            }
            set {
                this.signalAccessPathField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string signalAccessPathWrite {
            get { return this.signalAccessPathWriteField; }
            set { this.signalAccessPathWriteField = value; }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public SignalDataType dataType {
            get {
                return this.dataTypeField;
            }
            set {
                this.dataTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint arrayElements {
            get {
                return this.arrayElementsField;
            }
            set {
                this.arrayElementsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool arrayElementsSpecified {
            get {
                return this.arrayElementsFieldSpecified;
            }
            set {
                this.arrayElementsFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public SignalDisplayMode displayMode {
            get {
                return this.displayModeField;
            }
            set {
                this.displayModeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool displayModeSpecified {
            get {
                return this.displayModeFieldSpecified;
            }
            set {
                this.displayModeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(uint), "0")]
        public uint blockNumber {
            get {
                return this.blockNumberField;
            }
            set {
                this.blockNumberField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool blockNumberSpecified {
            get {
                return this.blockNumberFieldSpecified;
            }
            set {
                this.blockNumberFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(false)]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool opc {
            get {
                return this.opcField;
            }
            set {
                this.opcField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public System.Xml.XmlElement[] AnyElement {
            get {
                return this.anyElementField;
            }
            set {
                this.anyElementField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAnyAttributeAttribute()]
        public System.Xml.XmlAttribute[] AnyAttribute {
            get {
                return this.anyAttributeField;
            }
            set {
                this.anyAttributeField = value;
            }
        }
        
        public override bool Equals(object obj)
        {
            if ((obj == null) || (this.GetType() != obj.GetType()))
            {
                return false;
            }
            return (this.systemTag == ((SignalAcyclic)(obj)).systemTag);
        }

        public override int GetHashCode()
        {
            return this.systemTag.GetHashCode();
        }
        
        public void Update(SignalAcyclic signal)
        {
            if(this.systemTag == signal.systemTag)
            {
                this.Remove(this.Property.Except(signal.Property).ToArray());

                foreach (Property property in this.Property.Intersect(signal.Property)) 
                {
                    property.Update(signal.Property.First(m => m.GetHashCode() == property.GetHashCode()));
                } 

                this.Add(signal.Property.Except(this.Property).ToArray());
                this.nodeReference = signal.nodeReference;
                this.displayName = signal.displayName;
                this.signalTypeAcyclic = signal.signalTypeAcyclic;
                this.signalAccessPath = signal.signalAccessPath;
                this.signalAccessPathWrite = signal.signalAccessPathWrite;
                this.dataType = signal.dataType;
                this.arrayElements = signal.arrayElements;
                this.arrayElementsSpecified = signal.arrayElementsSpecified;
                this.displayMode = signal.displayMode;
                this.displayModeSpecified = signal.displayModeSpecified;
                this.blockNumber = signal.blockNumber;
                this.blockNumberSpecified = signal.blockNumberSpecified;
                this.opc = signal.opc;
            }
        }

        public event System.EventHandler<EventArgDevice<Property>> PropertyRemoved;

        public void Remove(Property[] objColl)
        {
            if ((objColl.Length > 0))
            {
                this.Property = this.Property.Except(objColl).ToArray();
                System.EventHandler<EventArgDevice<Property>> handler = this.PropertyRemoved;
                if ((handler != null))
                {
                    handler(this, new EventArgDevice<Property>(objColl));
                }
            }
        }

        public event System.EventHandler<EventArgDevice<Property>> PropertyAdded;

        public void Add(Property[] objColl)
        {
            if ((objColl.Length > 0))
            {
                this.Property = this.Property.Union(objColl).ToArray();
                System.EventHandler<EventArgDevice<Property>> handler = this.PropertyAdded;
                if ((handler != null))
                {
                    handler(this, new EventArgDevice<Property>(objColl));
                }
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum SignalAcyclicSignalTypeAcyclic {
        
        /// <remarks/>
        read_only,
        
        /// <remarks/>
        read,
        
        /// <remarks/>
        read_write,
        
        /// <remarks/>
        write,
        
        /// <remarks/>
        write_only,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum SignalDataType {
        
        /// <remarks/>
        bit,
        
        /// <remarks/>
        @byte,
        
        /// <remarks/>
        signed8,
        
        /// <remarks/>
        unsigned8,
        
        /// <remarks/>
        word,
        
        /// <remarks/>
        signed16,
        
        /// <remarks/>
        unsigned16,
        
        /// <remarks/>
        signed24,
        
        /// <remarks/>
        unsigned24,
        
        /// <remarks/>
        dword,
        
        /// <remarks/>
        signed32,
        
        /// <remarks/>
        unsigned32,
        
        /// <remarks/>
        signed40,
        
        /// <remarks/>
        unsigned40,
        
        /// <remarks/>
        signed48,
        
        /// <remarks/>
        unsigned48,
        
        /// <remarks/>
        signed56,
        
        /// <remarks/>
        unsigned56,
        
        /// <remarks/>
        lword,
        
        /// <remarks/>
        signed64,
        
        /// <remarks/>
        unsigned64,
        
        /// <remarks/>
        real32,
        
        /// <remarks/>
        real64,
        
        /// <remarks/>
        @string,
        
        /// <remarks/>
        wstring,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum SignalSignalType {
        
        /// <remarks/>
        input,
        
        /// <remarks/>
        output,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum SignalDisplayMode {
        
        /// <remarks/>
        dec,
        
        /// <remarks/>
        hex,
        
        /// <remarks/>
        bin,
        
        /// <remarks/>
        oct,
    }
}

#pragma warning restore 1591
