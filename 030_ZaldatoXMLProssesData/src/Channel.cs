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
    public class Channel {

        private Device[] deviceField;

        private Property[] propertyField;

        private string systemTagField;

        private string displayNameField;

        private System.Xml.XmlElement[] anyElementField;

        private System.Xml.XmlAttribute[] anyAttributeField;

        public override bool Equals(Object obj)
        {
            if (obj == null || GetType() != obj.GetType())
                return false;

            return systemTag == ((Channel)obj).systemTag;
        }

        public override int GetHashCode()
        {
            return systemTag.GetHashCode();
        }

        public void Update(Channel channel)
        {
            if (systemTag != channel.systemTag)
                return;

            Remove(Device.Except(channel.Device).ToArray());
            foreach (var device in Device.Intersect(channel.Device))
            {
                device.Update(channel.Device.First(m => m.GetHashCode() == device.GetHashCode()));
            }
            Add(channel.Device.Except(Device).ToArray());

            Remove(Property.Except(channel.Property).ToArray());
            foreach (var property in Property.Intersect(channel.Property))
            {
                property.Update(channel.Property.First(m => m.GetHashCode() == property.GetHashCode()));
            }
            Add(channel.Property.Except(Property).ToArray());

            displayName = channel.displayName;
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

        public event EventHandler<EventArgDevice<Device>> DeviceRemoved;
        public void Remove(Device[] devices)
        {
            if (devices.Length <= 0) return;
            Device = Device.Except(devices).ToArray();

            var handler = this.DeviceRemoved;
            if (handler != null) handler(this, new EventArgDevice<Device>(devices));
        }
        public event EventHandler<EventArgDevice<Device>> DeviceAdded;
        public void Add(Device[] device)
        {
            if (device.Length <= 0) return;
            Device = Device.Union(device).ToArray();

            var handler = this.DeviceAdded;
            if (handler != null) handler(this, new EventArgDevice<Device>(device));
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Device")]
        public Device[] Device {
            get {
                return this.deviceField ?? new Device[0];
            }
            set {
                this.deviceField = value;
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
