/*
 * XML-serializable description of a folder tree, in which each folder carries a name attribute
 * plus child folders and files, so the tree can nest to any depth.
 */
using System.Xml.Serialization;

namespace Zaldato.Model.Solution.Description
{
  [System.Serializable]
  [System.Xml.Serialization.XmlRoot(Namespace = "", IsNullable = true)]
  [System.Diagnostics.DebuggerStepThrough]
  [System.ComponentModel.DesignerCategory("code")]
  public class Folder
  {
    private string nameField;

    private Folder[] foldersField;

    private File[] filesField;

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

    /// <summary>
    /// There is no array wrapper, so each child folder is written as its own repeated "Folders"
    /// element, and a null array writes none.
    /// </summary>
    [XmlElement("Folders")]
    public Folder[] Folders
    {
      get
      {
        return this.foldersField;
      }
      set
      {
        this.foldersField = value;
      }
    }

    /// <summary>
    /// Files are serialized the same way, as repeated "Files" elements with no wrapper.
    /// </summary>
    [XmlElement("Files")]
  public File[] Files
    {
      get
      {
        return this.filesField;
      }
      set
      {
        this.filesField = value;
      }
    }
  }
}
