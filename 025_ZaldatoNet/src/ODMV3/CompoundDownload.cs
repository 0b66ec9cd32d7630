/*
 * Maps an XML document whose root holds repeated Item elements onto CompoundDownload and
 * CompoundItem objects through XmlSerializer, and writes them back out as XML text.
 * CreateCompoundDownload reads a whole stream into the object graph, while ToString serializes the
 * current graph into a MemoryStream and reads it back as a string. Each item carries mode,
 * fileName and data attributes; elements and attributes that match no member are kept in the
 * AnyElement and AnyAttribute arrays, so they survive a read and write round trip.
 */
using System;

using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace Zaldato.Net.ODMV3
{
    public class CompoundDownload
    {

        private CompoundItem[] itemField;

        private XmlElement[] anyElementField;

        private XmlAttribute[] anyAttributeField;

        /// <remarks/>
        [XmlElement("Item")]
        public CompoundItem[] Item
        {
            get
            {
                return this.itemField;
            }
            set
            {
                this.itemField = value;
            }
        }

        public static CompoundDownload CreateCompoundDownload(Stream stream)
        {
            XmlSerializer serializer  = new XmlSerializer(typeof(CompoundDownload));
            // Deserialize throws InvalidOperationException on XML that does not fit the type; the
            // as cast yields null instead of throwing on a wrong result type.
            return serializer.Deserialize(stream) as CompoundDownload;
        }

        public override string ToString()
        {
            XmlSerializer xs = new XmlSerializer(typeof(CompoundDownload));
            Stream stream = new MemoryStream();
            xs.Serialize(stream, this);
            stream.Flush();
            // Rewinds to the start so the reader sees what Serialize just wrote; without it
            // ReadToEnd would return an empty string.
            stream.Position = 0;
            StreamReader streamReader = new StreamReader(stream);
            return streamReader.ReadToEnd();
        }

        /// <remarks/>
        [XmlAnyElement]
        public XmlElement[] AnyElement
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
        [XmlAnyAttribute]
        public XmlAttribute[] AnyAttribute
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
    
    /// <remarks/>
    public class CompoundItem {
        
        [XmlAttributeAttribute("mode")]
        public Int32 Mode;
        [XmlAttributeAttribute("fileName")]
        public string FileName;
        /// <summary>
        /// XmlSerializer writes a byte[] attribute as base64 text and reads it back the same way.
        /// </summary>
        [XmlAttributeAttribute("data")]
        public byte[] Data;
        
        private System.Xml.XmlElement[] anyElementField;
        
        private System.Xml.XmlAttribute[] anyAttributeField;
        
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
