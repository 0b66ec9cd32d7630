namespace Zaldato.XML.ProssesData {
    using System;
    using System.Linq;
    using System.Xml.Serialization;
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="x-schema:ProcessDataSchema.xml", IsNullable=false)]
    public class Module {
        
        private Module[] module1Field;
        
        private Signal[] signalField;
        
        private SignalAcyclic[] signalAcyclicField;
        
        private Property[] propertyField;
        
        private string systemTagField;
        
        private string displayNameField;
        
        private string moduleTypeField;
        
        private string moduleAddressField;
        
        private string moduleAccessPathField;
        
        private byte statusTypeField;
        
        private bool statusTypeFieldSpecified;
        
        private System.Xml.XmlElement[] anyElementField;
        
        private System.Xml.XmlAttribute[] anyAttributeField;
       
        public override bool Equals(object obj) {
            if (obj == null || GetType() != obj.GetType()) {
                return false;
            }
            return systemTag == ((Module)obj).systemTag;
        }

        public override int GetHashCode() {
            return systemTag.GetHashCode();
        }

        public void Update(Module module) {
            if (systemTag == module.systemTag) {
                Remove(SubModule.Except(module.SubModule).ToArray());
                foreach (Module subModule in SubModule.Intersect(module.SubModule))
                    subModule.Update(module.SubModule.First(m => (m.GetHashCode() == subModule.GetHashCode())));
                Add(module.SubModule.Except(SubModule).ToArray());

                Remove(Signal.Except(module.Signal).ToArray());

                foreach (Signal signal in Signal.Intersect(module.Signal))
                    signal.Update(module.Signal.First(m => (m.GetHashCode() == signal.GetHashCode())));
                Add(module.Signal.Except(Signal).ToArray());

                Remove(SignalAcyclic.Except(module.SignalAcyclic).ToArray());

                foreach (SignalAcyclic signalAcyclic in SignalAcyclic.Intersect(module.SignalAcyclic))
                    signalAcyclic.Update(module.SignalAcyclic.First(s => (s.GetHashCode() == signalAcyclic.GetHashCode())));
                Add(module.SignalAcyclic.Except(SignalAcyclic).ToArray());

                Remove(Property.Except(module.Property).ToArray());

                foreach (Property property in Property.Intersect(module.Property))
                    property.Update(module.Property.First(m => (m.GetHashCode() == property.GetHashCode())));
                Add(module.Property.Except(Property).ToArray());

                displayName = module.displayName;
                moduleType = module.moduleType;
                moduleAddress = module.moduleAddress;
                moduleAccessPath = module.moduleAccessPath;
                statusType = module.statusType;
                statusTypeSpecified = module.statusTypeSpecified;
            }
        }

        public void Remove(Property[] objColl) {
            if (objColl.Length > 0) {
                Property = Property.Except(objColl).ToArray();
                if (PropertyRemoved != null)
                    PropertyRemoved(this, new EventArgDevice<Property>(objColl));
            }
        }
        public event EventHandler<EventArgDevice<Property>> PropertyRemoved;

        public void Add(Property[] objColl) {
            if (objColl.Length > 0) {
                Property = Property.Union(objColl).ToArray();
                if (PropertyAdded != null)
                    PropertyAdded(this, new EventArgDevice<Property>(objColl));
            }
        }
        public event EventHandler<EventArgDevice<Property>> PropertyAdded;

        public void Remove(SignalAcyclic[] objColl) {
            if (objColl.Length > 0) {
                SignalAcyclic = SignalAcyclic.Except(objColl).ToArray();
                if (SignalAcyclicRemoved != null)
                    SignalAcyclicRemoved(this, new EventArgDevice<SignalAcyclic>(objColl));
            }
        }
        public event EventHandler<EventArgDevice<SignalAcyclic>> SignalAcyclicRemoved;

        public void Add(SignalAcyclic[] objColl) {
            if (objColl.Length > 0) {
                SignalAcyclic = SignalAcyclic.Union(objColl).ToArray();
                if (SignalAcyclicAdded != null)
                    SignalAcyclicAdded(this, new EventArgDevice<SignalAcyclic>(objColl));
            }
        }
        public event EventHandler<EventArgDevice<SignalAcyclic>> SignalAcyclicAdded;

        public void Remove(Signal[] objColl) {
            if (objColl.Length > 0) {
                Signal = Signal.Except(objColl).ToArray();
                if (SignalRemoved != null)
                    SignalRemoved(this, new EventArgDevice<Signal>(objColl));
            }
        }
        public event EventHandler<EventArgDevice<Signal>> SignalRemoved;

        public void Add(Signal[] objColl) {
            if (objColl.Length > 0) {
                Signal = Signal.Union(objColl).ToArray();
                if (SignalAdded != null)
                    SignalAdded(this, new EventArgDevice<Signal>(objColl));
            }
        }
        public event EventHandler<EventArgDevice<Signal>> SignalAdded;

        public void Remove(Module[] objColl) {
            if (objColl.Length > 0) {
                SubModule = SubModule.Except(objColl).ToArray();
                if (ModuleRemoved != null)
                    ModuleRemoved(this, new EventArgDevice<Module>(objColl));
            }
        }
        public event EventHandler<EventArgDevice<Module>> ModuleRemoved;

        public void Add(Module[] objColl) {
            if (objColl.Length > 0) {
                SubModule = SubModule.Union(objColl).ToArray();
                if (ModuleAdded != null)
                    ModuleAdded(this, new EventArgDevice<Module>(objColl));
            }
        }
        public event EventHandler<EventArgDevice<Module>> ModuleAdded;


        [System.Xml.Serialization.XmlElementAttribute("Module")]
        public Module[] SubModule {
            get {
                if (module1Field == null)
                    return new Module[] {};
                return module1Field;
            }
            set {
                module1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Signal")]
        public Signal[] Signal {
            get {
                if (signalField == null)
                    return new Signal[] {};
                return signalField;
            }
            set {
                signalField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("SignalAcyclic")]
        public SignalAcyclic[] SignalAcyclic {
            get {
                if (signalAcyclicField == null)
                    return new SignalAcyclic[] { };
                return signalAcyclicField;
            }
            set {
                signalAcyclicField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Property")]
        public Property[] Property {
            get {
                if (propertyField == null)
                    return new Property[] { };
                return propertyField;
            }
            set {
                propertyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string systemTag {
            get {
                return systemTagField;
            }
            set {
                systemTagField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string displayName {
            get {
                return displayNameField;
            }
            set {
                displayNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string moduleType {
            get {
                return moduleTypeField;
            }
            set {
                moduleTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string moduleAddress {
            get {
                return moduleAddressField;
            }
            set {
                moduleAddressField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string moduleAccessPath {
            get {
                return moduleAccessPathField;
            }
            set {
                moduleAccessPathField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public byte statusType {
            get {
                return statusTypeField;
            }
            set {
                statusTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool statusTypeSpecified {
            get {
                return statusTypeFieldSpecified;
            }
            set {
                statusTypeFieldSpecified = value;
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

    public class EventArgDevice<T> : EventArgs
    {
        public EventArgDevice(T[] adapters)
        {
            Adapters = adapters;
        }
        public T[] Adapters { get; private set; }
    }
}
