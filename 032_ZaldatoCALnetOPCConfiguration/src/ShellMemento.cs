/*
 * An XML-serializable snapshot of the shell window's bounds, window state and docking layout,
 * where a null Bounds or WindowState is written as a nil element.
 */
using System.Windows;
using System.Xml.Serialization;

namespace Zaldato.CAL.netOPCConfiguration
{
    [XmlRoot("ShellMemento")]
    public class ShellMemento
    {
        [XmlElement("WindowBounds", IsNullable = true)]
        public Rect? Bounds { get; set; }

        [XmlElement("DockingManagerLayout")]
        public string DockingManagerLayout { get; set; }

        [XmlElement("WindowState", IsNullable = true)]
        public WindowState? WindowState { get; set; }
    }

}
