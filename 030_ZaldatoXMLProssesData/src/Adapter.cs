namespace Zaldato.XML.ProssesData
{
    #pragma warning disable 1591

    using System;
    using System.Xml.Serialization;
    using System.Linq;


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="x-schema:ProcessDataSchema.xml", IsNullable=false)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Adapter {

        private Module[] moduleField;

        private Channel[] channelField;

        private Property[] propertyField;

        private Status statusField;

        private string systemTagField;

        private string displayNameField;

        private ControllerByteOrder byteOrderField;

        private string deviceAccessPathField;

        private string configMD5Field;

        private string stationAddressField;

        private System.Xml.XmlElement[] anyElementField;

        private System.Xml.XmlAttribute[] anyAttributeField;

        public override bool Equals(Object obj)
        {
            if (obj == null || GetType() != obj.GetType())
                return false;

            return systemTag == ((Adapter)obj).systemTag;
        }

        public override int GetHashCode()
        {
            return systemTag.GetHashCode();
        }

        public void Update(Adapter adapter)
        {
            if (systemTag != adapter.systemTag)
                return;

            Remove(Module.Except(adapter.Module).ToArray());
            foreach (var module in Module.Intersect(adapter.Module))
            {
                module.Update(adapter.Module.First(m => m.GetHashCode() == module.GetHashCode()));
            }
            Add(adapter.Module.Except(Module).ToArray());

            Remove(Channel.Except(adapter.Channel).ToArray());
            foreach (var channel in Channel.Intersect(adapter.Channel))
            {
                channel.Update(adapter.Channel.First(m => m.GetHashCode() == channel.GetHashCode()));
            }
            Add(adapter.Channel.Except(Channel).ToArray());

            Remove(Property.Except(adapter.Property).ToArray());
            foreach (var property in Property.Intersect(adapter.Property))
            {
                property.Update(adapter.Property.First(m => m.GetHashCode() == property.GetHashCode()));
            }
            Add(adapter.Property.Except(Property).ToArray());

            Status = adapter.Status;
            displayName = adapter.displayName;
            byteOrder = adapter.byteOrder;
            #pragma warning disable 612, 618
            deviceAccessPath = adapter.deviceAccessPath;
            #pragma warning restore 612, 618
            configMD5 = adapter.configMD5;
            stationAddress = adapter.stationAddress;
        }

        public event EventHandler<EventArgDevice<Property>> PropertyRemoved;
        public void Remove(Property[] objColl)
        {
            if (objColl.Length <= 0) return;
            Property = Property.Except(objColl).ToArray();

            var handler = this.PropertyRemoved;
            if (handler != null) handler(this, new EventArgDevice<Property>(objColl));
        }
        public event EventHandler<EventArgDevice<Property>> PropertyAdded;
        public void Add(Property[] objColl)
        {
            if (objColl.Length <= 0) return;
            Property = Property.Union(objColl).ToArray();

            var handler = this.PropertyAdded;
            if (handler != null) handler(this, new EventArgDevice<Property>(objColl));
        }

        public event EventHandler<EventArgDevice<Channel>> ChannelRemoved;
        public void Remove(Channel[] objColl)
        {
            if (objColl.Length <= 0) return;
            Channel = Channel.Except(objColl).ToArray();

            var handler = this.ChannelRemoved;
            if (handler != null) handler(this, new EventArgDevice<Channel>(objColl));
        }
        public event EventHandler<EventArgDevice<Channel>> ChannelAdded;
        public void Add(Channel[] objColl)
        {
            if (objColl.Length <= 0) return;
            Channel = Channel.Union(objColl).ToArray();

            var handler = this.ChannelAdded;
            if (handler != null) handler(this, new EventArgDevice<Channel>(objColl));
        }

        public event EventHandler<EventArgDevice<Module>> ModuleRemoved;
        public void Remove(Module[] objColl)
        {
            if (objColl.Length <= 0) return;
            Module = Module.Except(objColl).ToArray();

            var handler = this.ModuleRemoved;
            if (handler != null) handler(this, new EventArgDevice<Module>(objColl));
        }
        public event EventHandler<EventArgDevice<Module>> ModuleAdded;
        public void Add(Module[] objColl)
        {
            if (objColl.Length <= 0) return;
            Module = Module.Union(objColl).ToArray();

            var handler = this.ModuleAdded;
            if (handler != null) handler(this, new EventArgDevice<Module>(objColl));
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Module")]
        public Module[] Module {
            get {
                return this.moduleField ?? new Module[0];
            }
            set {
                this.moduleField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Channel")]
        public Channel[] Channel {
            get {
                return this.channelField ?? new Channel[0];
            }
            set {
                this.channelField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Property")]
        public Property[] Property {
            get {
                return this.propertyField ?? new Property[0];
            }
            set {
                this.propertyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Status")]
        public Status Status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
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
        public ControllerByteOrder byteOrder {
            get {
                return this.byteOrderField;
            }
            set {
                this.byteOrderField = value;
            }
        }

        public event EventHandler DeviceAccessPathChanged;
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string deviceAccessPath {
            get {
                return this.deviceAccessPathField;
            }
            set {
                if (this.deviceAccessPathField == value) return;
                
                this.deviceAccessPathField = value;

                EventHandler DeviceAccessPathChanged = this.DeviceAccessPathChanged;
                if (DeviceAccessPathChanged != null)
                    DeviceAccessPathChanged(this, System.EventArgs.Empty);
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string configMD5 {
            get {
                return this.configMD5Field;
            }
            set {
                this.configMD5Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string stationAddress {
            get {
                return this.stationAddressField;
            }
            set {
                this.stationAddressField = value;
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

    }
}
