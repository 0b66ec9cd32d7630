using System;
using System.Linq;

namespace Zaldato.Model.OPCConfig {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Configuration {
        
        private ItemServer itemServerField;
        
        private string slotField = "0";
        
        public Configuration() {
            this.ItemServer = new ItemServer
                              {
                                  Fieldbus = new Fieldbus()
                              };
        }

        public override bool Equals(object obj) {
            if (obj == null) return false;
            var conf = obj as Configuration;
            if (conf == null) return false;
            var result = conf.ItemServer != null && ItemServer != null;
            result &= conf.ItemServer.configfile != null && ItemServer.configfile != null;
            return result && conf.ItemServer.configfile == ItemServer.configfile;
        }
        public override int GetHashCode() {
            return 1;
        }

        [System.Xml.Serialization.XmlElementAttribute("ItemServer")]
        public ItemServer ItemServer {
            get {
                return this.itemServerField;
            }
            set {
                this.itemServerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnore()]
        public string slot {
            get {
                return this.slotField;
            }
            set {
                this.slotField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class OpcServer {
        
        private System.Collections.Generic.List<Configuration> configurationField = new System.Collections.Generic.List<Configuration>();
        
        private Trace traceField = new Trace();
        
        public static OpcServer CreateOpcServer() {
            var fullDir = InternalDir;
            if (!System.IO.Directory.Exists(fullDir))
                System.IO.Directory.CreateDirectory(fullDir);

            if (!System.IO.File.Exists(InternalFullPath))
                return new OpcServer();

            using (var streamReader = System.IO.File.OpenText(InternalFullPath)) {
                var xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof (OpcServer));
                return xmlSerializer.Deserialize(streamReader) as OpcServer;
            }            
        }
        public void Add(Configuration configuration) {
            this.configurationField.Add(configuration);
        }
        public void Remove(Configuration configuration) {
            this.configurationField.Remove(configuration);
        }
        public Configuration this[string systemTag] {
            get {                
                return this.configurationField.FirstOrDefault(p => MatchesSystemTag(p, systemTag));
            }
        }
        private bool MatchesSystemTag(Configuration p, string systemTag) {
            var isValid = p.ItemServer != null;
            isValid &= p.ItemServer.IOConfiguration != null;
            if (isValid && p.ItemServer.IOConfiguration.Controller.Length > 0) {
                var controller = p.ItemServer.IOConfiguration.Controller.FirstOrDefault(c => c.systemTag==systemTag);
                return controller!=null;
            }
            if (isValid && p.ItemServer.IOConfiguration.Adapter.Length > 0) {
                return p.ItemServer.IOConfiguration.Adapter.Any(a => a.systemTag == systemTag);
            }
            return isValid;                   
        }

        public void Download()
        {
            var currentConfiguration = CreateOpcServer();
            var delta = currentConfiguration.Configuration.Except(Configuration);
            foreach (var configuration in delta)
            {                                                      
                if (System.IO.File.Exists(configuration.ItemServer.configfile))
                {
                    System.IO.File.Delete(configuration.ItemServer.configfile);
                }
            }
            using (var fileStream = System.IO.File.Open(InternalFullPath, System.IO.FileMode.Create)) {
                var xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof (OpcServer));
                xmlSerializer.Serialize(fileStream, this);
            }            
        }
        [System.Xml.Serialization.XmlElementAttribute("Configuration")]
        public Configuration[] Configuration {
            get {
                return this.configurationField.ToArray();
            }
            set {
                this.configurationField.Clear();
                if (value != null)
                    this.configurationField.InsertRange(0,value);
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Trace")]
        public Trace Trace {
            get {
                return this.traceField;
            }
            set {
                this.traceField = value;
            }
        }
        public static string InternalDir {
            get {
                return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Zaldato GmbH", "OPC server NETX");
            }
        }
        private static string InternalFullPath
        {
            get { return System.IO.Path.Combine(InternalDir,"hopcxsrv.config"); }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ItemServer {
        
        private string autostartField = "yes";

        private string channelField;

        private string configfileField;

        private string confignxdMD5Field;

        private string deviceAccessPathField;

        private Fieldbus fieldbusField;

        private string tracelevelField = "0";

        private string traceprefixField = "User_Def";

        private string diagTagPrefixField = "User_Def";

        
        private Zaldato.XML.ProssesData.ProcessData processData;

        public ItemServer() {}

        [System.Xml.Serialization.XmlIgnore()]
        public bool IsAutostart {
            get {
                if (this.autostart == "yes")
                    return true;
                return false;
            }
            set {
                if (value)
                    this.autostart = "yes";
                else
                    this.autostart = "no";
            }
        }
        [System.Xml.Serialization.XmlIgnore()]
        public Zaldato.XML.ProssesData.ProcessData IOConfiguration {
            get {
                return this.processData;
            }
            set {
                if ((value.Controller == null || value.Controller.Length != 1) && (value.Adapter == null || value.Adapter.Length != 1))
                    throw new ArgumentException("Invalid Prosess Data!");
                if (processData==value)
                    return;                                   
                confignxdMD5 = value.CommunicationDevices[0].ConfigMD5;
                channel = Channel.ToString();
                deviceAccessPath = String.Format("PATH=\\{0},SLOTNUMBER={1}",value.CommunicationDevices[0].DeviceAccessPath, SlotNumber);
                configfile = System.IO.Path.Combine(OpcServer.InternalDir, String.Format("{0}.xml", value.CommunicationDevices[0].SystemTag));
                processData = value;
            }
        }

        public int Channel {
            get { return 2; }
        }

        public int Slot { get { return 0; } }
        [System.Xml.Serialization.XmlIgnore()]
        public string SlotNumber { get; set; }

        public void Download()
        {            
            using (var streamWriter = System.IO.File.CreateText(configfile)) {
                var xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(Zaldato.XML.ProssesData.ProcessData));
                xmlSerializer.Serialize(streamWriter, IOConfiguration);
            }            
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string autostart {
            get {
                return this.autostartField;
            }
            set {
                this.autostartField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string channel {
            get {
                return this.channelField;
            }
            set {
                this.channelField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string configfile {
            get {
                return this.configfileField;
            }
            set {
                this.configfileField = value;
                if (!System.IO.File.Exists(configfile)) 
                    return;
                using (var streamReader = System.IO.File.OpenText(configfile)) {
                    var xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(Zaldato.XML.ProssesData.ProcessData));
                    processData = xmlSerializer.Deserialize(streamReader) as Zaldato.XML.ProssesData.ProcessData;
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string confignxdMD5 {
            get {
                return this.confignxdMD5Field;
            }
            set {
                this.confignxdMD5Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string deviceAccessPath {
            get {
                return this.deviceAccessPathField;
            }
            set {
                this.deviceAccessPathField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("Fieldbus")]
        public Fieldbus Fieldbus {
            get {
                return this.fieldbusField;
            }
            set {
                this.fieldbusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string tracelevel {
            get {
                return this.tracelevelField;
            }
            set {
                this.tracelevelField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string traceprefix
        {
            get
            {
                return this.traceprefixField;
            }
            set
            {
                this.traceprefixField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string diagTagPrefix
        {
            get
            {
                return this.diagTagPrefixField;
            }
            set
            {
                this.diagTagPrefixField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Fieldbus {
        
        private string channelField = "1";
        
        private string protocolclassField = "0x17";
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string channel {
            get {
                return this.channelField;
            }
            set {
                this.channelField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string protocolclass {
            get {
                return this.protocolclassField;
            }
            set {
                this.protocolclassField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Trace {
        
        private string activateField = "no";
        
        private string levelField = "0x00ff";
        
        private string maxKBsizeField = "2048";

        private string pathField = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                                                          "hopcsrv.log");

        private string stopconditionField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string activate {
            get {
                return this.activateField;
            }
            set {
                this.activateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string level {
            get {
                return this.levelField;
            }
            set {
                this.levelField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string maxKBsize {
            get {
                return this.maxKBsizeField;
            }
            set {
                this.maxKBsizeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string path {
            get {
                return this.pathField;
            }
            set {
                this.pathField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string stopcondition {
            get {
                return this.stopconditionField;
            }
            set {
                this.stopconditionField = value;
            }
        }
        [System.Xml.Serialization.XmlIgnore()]
        public bool IsAtivate {
            get {
                if (this.activate == "yes")
                    return true;
                return false;
            }
            set {
                if (value)
                    this.activate = "yes";
                else
                    this.activate = "no";
            }
        }
    }
}
