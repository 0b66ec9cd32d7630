/*
 * Describes one Item entry of a compound download as three XML attributes, with unmatched content
 * kept in AnyElement and AnyAttribute.
 */
namespace Zaldato.CAL.Infrastructure
{
   using System.Xml;
   using System.Xml.Serialization;

   public class CompoundItem
   {
      [XmlAttribute("mode")]
      public int Mode;

      [XmlAttribute("fileName")]
      public string FileName;

      /// <summary>
      /// XmlSerializer writes a byte[] attribute as base64 text and decodes it on read.
      /// </summary>
      [XmlAttribute("data")]
      public byte[] Data;
      
      private System.Xml.XmlElement[] anyElementField;
      
      private System.Xml.XmlAttribute[] anyAttributeField;
      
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
