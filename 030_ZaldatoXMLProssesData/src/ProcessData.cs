using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;
using System.IO;
using System.Xml;

namespace Zaldato.XML.ProssesData
{
    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [SerializableAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute(Namespace = "x-schema:ProcessDataSchema.xml", IsNullable = false)]
    public class ProcessData
    {

        private Version versionField;

        private Controller[] controllerField;

        private Adapter[] adapterField;

        private System.Xml.XmlElement[] anyElementField;

        private System.Xml.XmlAttribute[] anyAttributeField;

        event EventHandler __PDIXMLChanged;

        public event EventHandler PDIXMLChanged
        {
            add { __PDIXMLChanged = (EventHandler)EventHandler.Combine(__PDIXMLChanged, value); }
            remove { __PDIXMLChanged = (EventHandler)EventHandler.Remove(__PDIXMLChanged, value); }
        }

        event EventHandler<EventArgDevice<Controller>> __ControllerRemoved;

        public event EventHandler<EventArgDevice<Controller>> ControllerRemoved
        {
            add { __ControllerRemoved = (EventHandler<EventArgDevice<Controller>>)EventHandler<EventArgDevice<Controller>>.Combine(__ControllerRemoved, value); }
            remove { __ControllerRemoved = (EventHandler<EventArgDevice<Controller>>)EventHandler<EventArgDevice<Controller>>.Remove(__ControllerRemoved, value); }
        }

        event EventHandler<EventArgDevice<Controller>> __ControllerAdded;

        public event EventHandler<EventArgDevice<Controller>> ControllerAdded
        {
            add { __ControllerAdded = (EventHandler<EventArgDevice<Controller>>)EventHandler<EventArgDevice<Controller>>.Combine(__ControllerAdded, value); }
            remove { __ControllerAdded = (EventHandler<EventArgDevice<Controller>>)EventHandler<EventArgDevice<Controller>>.Remove(__ControllerAdded, value); }
        }

        event EventHandler<EventArgDevice<Adapter>> __AdapterRemoved;

        public event EventHandler<EventArgDevice<Adapter>> AdapterRemoved
        {
            add { __AdapterRemoved = (EventHandler<EventArgDevice<Adapter>>)EventHandler<EventArgDevice<Adapter>>.Combine(__AdapterRemoved, value); }
            remove { __AdapterRemoved = (EventHandler<EventArgDevice<Adapter>>)EventHandler<EventArgDevice<Adapter>>.Remove(__AdapterRemoved, value); }
        }
        
        event EventHandler<EventArgDevice<Adapter>> __AdapterAdded;

        public event EventHandler<EventArgDevice<Adapter>> AdapterAdded
        {
            add { __AdapterAdded = (EventHandler<EventArgDevice<Adapter>>)EventHandler<EventArgDevice<Adapter>>.Combine(__AdapterAdded, value); }
            remove { __AdapterAdded = (EventHandler<EventArgDevice<Adapter>>)EventHandler<EventArgDevice<Adapter>>.Remove(__AdapterAdded, value); }
        }

        public void Update(ProcessData dataObject)
        {
            if (dataObject != this)
            { 
                #region CONTROLLER

                Remove(this.Controller.Except(dataObject.Controller).ToArray());

                foreach (Controller controller in this.Controller.Intersect(dataObject.Controller))
                    controller.Update(dataObject.Controller.First(m => m.GetHashCode() == controller.GetHashCode()));

                Add(dataObject.Controller.Except(this.Controller).ToArray());

                #endregion 

                #region ADAPTER

                Remove(this.Adapter.Except(dataObject.Adapter).ToArray());

                foreach (Adapter adapter in this.Adapter.Intersect(dataObject.Adapter))
                    adapter.Update(dataObject.Adapter.First(a => a.GetHashCode() == adapter.GetHashCode()));

                Add(dataObject.Adapter.Except(this.Adapter).ToArray());

                #endregion

                Version = dataObject.Version;

                if (__PDIXMLChanged != null)
                    __PDIXMLChanged(this, EventArgs.Empty);
            }
        }

        public void Remove(Adapter[] adapters)
        {
            if (adapters.Length > 0)
            {
                Adapter = this.Adapter.Except(adapters).ToArray();

                if (__AdapterRemoved != null)
                    __AdapterRemoved(this, new EventArgDevice<Adapter>(adapters));
            }
        }

        public void Add(Adapter[] adapters)
        {
            if (adapters.Length > 0)
            {
                Adapter = this.Adapter.Union(adapters).ToArray();

                if (__AdapterAdded != null)
                    __AdapterAdded(this, new EventArgDevice<Adapter>(adapters));
            }
        }

        public void Remove(Controller[] controller)
        {
            if (controller.Length > 0)
            {
                Controller = this.Controller.Except(controller).ToArray();

                if (__ControllerRemoved != null)
                    __ControllerRemoved(this, new EventArgDevice<Controller>(controller));
            }
        }

        public void Add(Controller[] controller)
        {
            if (controller.Length > 0)
            {
                Controller = this.Controller.Union(controller).ToArray();

                if (__ControllerAdded != null)
                    __ControllerAdded(this, new EventArgDevice<Controller>(controller));
            }
        }

        public CommunicationDevice[] CommunicationDevices
		{ 
			get
			{
                var controllers = this.Controller.Select<Controller, CommunicationDevice>(c => new CommunicationDeviceController(c));
                var adapters = this.Adapter.Select<Adapter, CommunicationDevice>(c => new CommunicationDeviceAdapter(c));

                return controllers.Union(adapters).ToArray();
			}
		}

        /// <remarks/>
        public Version Version
        {
            get
            {
                return this.versionField;
            }
            set
            {
                this.versionField = value;
            }
        }


        /// <remarks/>
        [XmlElement("Controller")]
        public Controller[] Controller
        {
            get
            {
                if (this.controllerField == null)
                    return new Controller[0];
                else
                    return this.controllerField;
            }
            set
            {
                this.controllerField = value;
            }
        }

        /// <remarks/>
        [XmlElement("Adapter")]
        public Adapter[] Adapter
        {
            get
            {
                if (this.adapterField == null)
                    return new Adapter[0];
                else
                    return this.adapterField;
            }
            set
            {
                this.adapterField = value;
            }
        }

        /// <remarks/>
        [XmlAnyElement()]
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
        [XmlAnyAttribute()]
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

        public string XML()
        {
            System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(ProcessData));
            Stream stream = new MemoryStream();

            ser.Serialize(stream, this);
            stream.Flush();

            stream.Position = 0;
            StreamReader reader = new StreamReader(stream);

            return reader.ReadToEnd();
        }

        static public ProcessData CreateProcessData(String xmlString)
        {
            // Fix some setting that are wrong in old config files
            // New files will create but empty elements without value 
            xmlString = xmlString.Replace("arrayElements=\"\"", "");
            xmlString = xmlString.Replace("blockNumber=\"\"", "");
            xmlString = xmlString.Replace("moduleAddress=\"\"", "moduleAddress=\"0\"");

            XmlReaderSettings settings = new XmlReaderSettings();
            settings.ValidationType = ValidationType.None;

            XmlReader myXmlReader = XmlReader.Create(new StringReader(xmlString), settings);

            System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(ProcessData));
            return ser.Deserialize(myXmlReader) as ProcessData;
        }
    }

    public abstract class CommunicationDevice
    {
        public abstract String SystemTag { get; }

        public abstract String DisplayName { get; }

        public String SymbolicName
		{ 
			get 
			{
                String displayName = this.DisplayName;

                var pattern = "(?<SName>^\\w*)";
                var reg = new System.Text.RegularExpressions.Regex(pattern);

                if (reg.IsMatch(displayName))
                {
                    return reg.Matches(displayName)[0].Groups["SName"].Value;
                }
                else
                    return displayName;
			}
		}

        public abstract event EventHandler DeviceAccessPathChanged;

        public abstract String DeviceAccessPath { get; set; }

        public abstract string ConfigMD5 { get; set; }
    }

    public class CommunicationDeviceController : CommunicationDevice
    {
        private Controller _controller;

        public CommunicationDeviceController(Controller controller)
        {
            _controller = controller;
        }

        public override String SystemTag 
        { 
            get 
            {
                return _controller.systemTag;
            } 
        }

        public override String DisplayName 
        { 
            get 
            { 
                return _controller.displayName;
            }
        }

        public override event EventHandler DeviceAccessPathChanged
        {
            add { lock (this) { _controller.DeviceAccessPathChanged += value; } }
            remove { lock (this) { _controller.DeviceAccessPathChanged -= value; } }
        }

        public override String DeviceAccessPath
        {
            get 
            {
                return _controller.deviceAccessPath;
            }
            set
            {
                _controller.deviceAccessPath = value;
            }
        }

        public override string ConfigMD5
        {
            get
            {
                return _controller.configMD5;
            }
            set
            {
                _controller.configMD5 = value;
            }
        }

        static public explicit operator Controller(CommunicationDeviceController obj)
        {
            return obj._controller;
        }
    }

    public class CommunicationDeviceAdapter : CommunicationDevice
    {
        private Adapter _adapter;

        public CommunicationDeviceAdapter(Adapter adapter)
        {
            _adapter = adapter;
        }

        public override String SystemTag
        {
            get
            {
                return _adapter.systemTag;
            }
        }

        public override String DisplayName
        {
            get
            {
                return _adapter.displayName;
            }
        }

        public override event EventHandler DeviceAccessPathChanged
        {
            add { lock (this) { _adapter.DeviceAccessPathChanged += value; } }
            remove { lock (this) { _adapter.DeviceAccessPathChanged -= value; } }
        }

        public override String DeviceAccessPath
        {
            get
            {
                return _adapter.deviceAccessPath;
            }
            set
            {
                _adapter.deviceAccessPath = value;
            }
        }

        public override string ConfigMD5
        {
            get
            {
                return _adapter.configMD5;
            }
            set
            {
                _adapter.configMD5 = value;
            }
        }

        static public explicit operator Adapter(CommunicationDeviceAdapter obj)
        {
            return obj._adapter;
        }
    }
}
