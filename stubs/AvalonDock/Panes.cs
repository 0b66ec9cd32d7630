// Stand-in for AvalonDock 1.x DockablePane and DocumentPane: selectors of contents, here tab controls
// (the tool windows' tabs at the bottom, the documents' tabs on top).
using System.Windows.Controls;

namespace AvalonDock
{
    public class DockablePane : TabControl
    {
        public DockablePane()
        {
            TabStripPlacement = Dock.Bottom;
        }
    }

    public class DocumentPane : TabControl
    {
    }
}
