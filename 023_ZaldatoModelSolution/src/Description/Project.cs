/*
 * XML-serializable entry for one project in a solution description, holding its name and location
 * as lowercase attributes.
 */
using System.Xml.Serialization;

namespace Zaldato.Model.Solution.Description
{
  [System.Serializable]
  [System.Diagnostics.DebuggerStepThrough]
  [System.Xml.Serialization.XmlRoot(Namespace = "", IsNullable = false)]
  [System.ComponentModel.DesignerCategory("code")]
  [System.Xml.Serialization.XmlType(AnonymousType = true)]
  public class Project
  {
    private string moduleNameField;

    private string locationField;

    /// <summary>
    /// The attribute is named "name" in lowercase, so XML with a capitalised "Name" attribute would
    /// not fill this property when read.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="name")]
    public string Name
    {
      get
      {
        return this.moduleNameField;
      }
      set
      {
        this.moduleNameField = value;
      }
    }

    /// <summary>
    /// SolutionStorage in this document fills only Name when it writes entries, so this attribute
    /// is left out of the files it produces.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="location")]
    public string Location
    {
      get
      {
        return this.locationField;
      }
      set
      {
        this.locationField = value;
      }
    }
  }
}
