/*
 * XML-serializable description of a single file, holding only a name that is written as an
 * attribute.
 */
using System.Xml.Serialization;

namespace Zaldato.Model.Solution.Description
{
  [System.Serializable]
  [System.Xml.Serialization.XmlRoot(Namespace = "", IsNullable = true)]
  [System.Diagnostics.DebuggerStepThrough]
  [System.ComponentModel.DesignerCategory("code")]
  public class File
  {
    private string nameField;

    /// <summary>
    /// This is written as a "Name" attribute, and a null value leaves the attribute out.
    /// </summary>
    [XmlAttribute]
    public string Name
    {
      get
      {
        return this.nameField;
      }
      set
      {
        this.nameField = value;
      }
    }
  }
}
