#pragma warning disable 1591
namespace Zaldato.XML.ProssesData {
    using System;
    using System.Linq;
    using System.Xml.Serialization;
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="x-schema:ProcessDataSchema.xml", IsNullable=false)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Controller {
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

        public event EventHandler OnChannelRemoved;

        public override bool Equals(object obj) {
            if ((obj == null) || (this.GetType() != obj.GetType()))
                return false;
            return this.systemTag == ((Controller)obj).systemTag;
        }
        
        public override int GetHashCode() {
            return this.systemTag.GetHashCode();
        }

        public void Update(Controller controller) {
            if (this.systemTag == controller.systemTag) {
                Remove(Channel.Except(controller.Channel).ToArray());
                foreach (Channel channel in Channel.Intersect(controller.Channel)) {
                    channel.Update(controller.Channel.First<Channel>((Channel m) => { return m.GetHashCode() == channel.GetHashCode(); }));
                }
                Add(controller.Channel.Except(Channel).ToArray());
            
                Remove(Property.Except(controller.Property).ToArray());
                foreach (Property property in Property.Intersect(controller.Property)) {
                    property.Update(controller.Property.First<Property>((Property m) => { return m.GetHashCode() == property.GetHashCode(); }));
                }
                Add(controller.Property.Except(Property).ToArray());

                Status = controller.Status;
                displayName = controller.displayName;
                byteOrder = controller.byteOrder;
                deviceAccessPath = controller.deviceAccessPath;
                configMD5 = controller.configMD5;
                stationAddress = controller.stationAddress;
            }
        }

        public event EventHandler<EventArgDevice<Property>> PropertyRemoved;
        public void Remove(Property[] objColl) {
            if (objColl.Length > 0) {
                Property = Property.Except(objColl).ToArray();
                EventHandler<EventArgDevice<Property>> temp = PropertyRemoved;
                if (temp != null)
                    temp(this, new EventArgDevice<Property>(objColl));
            }
        }

        public event EventHandler<EventArgDevice<Property>> PropertyAdded;
        public void Add(Property[] objColl) {
            if (objColl.Length > 0) {
                Property = Property.Union(objColl).ToArray();
                EventHandler<EventArgDevice<Property>> temp = PropertyAdded;
                if (temp != null)
                    temp(this, new EventArgDevice<Property>(objColl));
            }
        }

        public event EventHandler<EventArgDevice<Channel>> ChannelRemoved;
        public void Remove(Channel[] objColl)
        {
            if (objColl.Length > 0)
            {
                Channel = Channel.Except(objColl).ToArray();
                EventHandler<EventArgDevice<Channel>> temp = ChannelRemoved;
                if (temp != null)
                    temp(this, new EventArgDevice<Channel>(objColl));
            }
        }

        public event EventHandler<EventArgDevice<Channel>> ChannelAdded;
        public void Add(Channel[] objColl)
        {
            if (objColl.Length > 0)
            {
                Channel = Channel.Union(objColl).ToArray();
                EventHandler<EventArgDevice<Channel>> temp = ChannelAdded;
                if (temp != null)
                    temp(this, new EventArgDevice<Channel>(objColl));
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("Channel")]
        public Channel[] Channel {
            get {
                if ((this.channelField == null)) {
                    return new Channel[0];
                }
                else {
                    return this.channelField;
                }
            }
            set {
                this.channelField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Property")]
        public Property[] Property {
            get {
                if ((this.propertyField == null)) {
                    return new Property[0];
                }
                else {
                    return this.propertyField;
                }
            }
            set {
                this.propertyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Status")]
        public Status Status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string systemTag {
            get {
                return this.systemTagField;
            }
            set {
                this.systemTagField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string displayName {
            get {
                return this.displayNameField;
            }
            set {
                this.displayNameField = value;
            }
        }
        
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
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string deviceAccessPath {
            get {
                return this.deviceAccessPathField;
            }
            set {
                this.deviceAccessPathField = value;
                EventHandler temp = DeviceAccessPathChanged;
                if (temp != null)
                    temp(this, EventArgs.Empty);
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string configMD5 {
            get {
                return this.configMD5Field;
            }
            set {
                this.configMD5Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string stationAddress {
            get {
                return this.stationAddressField;
            }
            set {
                this.stationAddressField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public System.Xml.XmlElement[] AnyElement {
            get {
                return this.anyElementField;
            }
            set {
                this.anyElementField = value;
            }
        }
        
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

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="x-schema:ProcessDataSchema.xml", IsNullable=false)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Device {
        private Module[] moduleField;
        private Property[] propertyField;
        private string systemTagField;
        private string displayNameField;
        private string stationAddressField;
        private System.Xml.XmlElement[] anyElementField;
        private System.Xml.XmlAttribute[] anyAttributeField;

        public override bool Equals(object obj) {
            if ((obj == null) || (this.GetType() != obj.GetType()))
                return false;
            return this.systemTag == ((Device)obj).systemTag;
        }

        public override int GetHashCode() {
            return this.systemTag.GetHashCode();
        }

        public void Update(Device device) {
            Remove(Module.Except(device.Module).ToArray());
            foreach (Module module in Module.Intersect(device.Module)) {
                module.Update(device.Module.First<Module>((Module m) => { return m.GetHashCode() == module.GetHashCode(); }));
            }
            Add(device.Module.Except(Module).ToArray());
            
            Remove(Property.Except(device.Property).ToArray());
            foreach (Property property in Property.Intersect(device.Property)) {
                property.Update(device.Property.First<Property>((Property m) => { return m.GetHashCode() == property.GetHashCode(); }));
            }
            Add(device.Property.Except(Property).ToArray());

            displayName = device.displayName;
            stationAddress = device.stationAddress;
        }

        public event EventHandler<EventArgDevice<Property>> PropertyRemoved;
        public void Remove(Property[] objColl) {
            if (objColl.Length > 0) {
                Property = Property.Except(objColl).ToArray();
                EventHandler<EventArgDevice<Property>> temp = PropertyRemoved;
                if (temp != null)
                    temp(this, new EventArgDevice<Property>(objColl));
            }
        }

        public event EventHandler<EventArgDevice<Property>> PropertyAdded;
        public void Add(Property[] objColl) {
            if (objColl.Length > 0) {
                Property = Property.Union(objColl).ToArray();
                EventHandler<EventArgDevice<Property>> temp = PropertyAdded;
                if (temp != null)
                    temp(this, new EventArgDevice<Property>(objColl));
            }
        }

        public event EventHandler<EventArgDevice<Module>> ModuleRemoved;
        public void Remove(Module[] module) {
            if (module.Length > 0) {
                Module = Module.Except(module).ToArray();
                EventHandler<EventArgDevice<Module>> temp = ModuleRemoved;
                if (temp != null)
                    temp(this, new EventArgDevice<Module>(module));
            }
        }

        public event EventHandler<EventArgDevice<Module>> ModuleAdded;
        public void Add(Module[] module) {
            if (module.Length > 0) {
                Module = Module.Union(module).ToArray();
                EventHandler<EventArgDevice<Module>> temp = ModuleAdded;
                if (temp != null)
                    temp(this, new EventArgDevice<Module>(module));
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("Module")]
        public Module[] Module {
            get {
                if ((this.moduleField == null)) {
                    return new Module[0];
                }
                else {
                    return this.moduleField;
                }
            }
            set {
                this.moduleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Property")]
        public Property[] Property {
            get {
                if ((this.propertyField == null)) {
                    return new Property[0];
                }
                else {
                    return this.propertyField;
                }
            }
            set {
                this.propertyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string systemTag {
            get {
                return this.systemTagField;
            }
            set {
                this.systemTagField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string displayName {
            get {
                return this.displayNameField;
            }
            set {
                this.displayNameField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string stationAddress {
            get {
                return this.stationAddressField;
            }
            set {
                this.stationAddressField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public System.Xml.XmlElement[] AnyElement {
            get {
                return this.anyElementField;
            }
            set {
                this.anyElementField = value;
            }
        }
        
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
