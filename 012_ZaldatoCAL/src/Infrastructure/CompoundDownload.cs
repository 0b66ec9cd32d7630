/*
 * Maps an XML document whose root holds repeated Item elements to and from objects with
 * XmlSerializer. CreateCompoundDownload reads one from a stream, and ToString writes the current
 * object back out as XML text. Elements and attributes that match no declared member are kept in
 * AnyElement and AnyAttribute, so they survive a read-then-write round trip.
 */
using System;
using System.Xml.Serialization;

namespace Zaldato.CAL.Infrastructure
{
   using System.Xml;

   public class CompoundDownload {
      
      private System.Xml.XmlElement[] anyElementField;
      
      private System.Xml.XmlAttribute[] anyAttributeField;
      
      /// <summary>
      /// XmlElement on an array places each CompoundItem as a sibling Item element directly under
      /// the root, with no wrapping element.
      /// </summary>
      [System.Xml.Serialization.XmlElementAttribute("Item")]
      public CompoundItem[] Item {
         get;
         set;
      }
      
      public static CompoundDownload CreateCompoundDownload(System.IO.Stream stream)
      {
         var xmlSerializer = new XmlSerializer(typeof(CompoundDownload));
         // Malformed XML makes Deserialize throw InvalidOperationException.
         return xmlSerializer.Deserialize(stream) as CompoundDownload;
      }
      
      public override String ToString()
      {
         var xmlSerializer = new XmlSerializer(typeof(CompoundDownload));
         System.IO.Stream stream = new System.IO.MemoryStream();
         xmlSerializer.Serialize(stream, this);
         stream.Flush();
         // Serialize leaves the position at the end; without rewinding, ReadToEnd would return an
         // empty string.
         stream.Position = 0;
         var reader = new System.IO.StreamReader(stream);
         return reader.ReadToEnd();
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
