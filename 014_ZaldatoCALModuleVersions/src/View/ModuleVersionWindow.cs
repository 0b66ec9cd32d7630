using System.Windows;

namespace Zaldato.CAL.ModuleVersions.View
{
    /// <summary>
    /// The modal dialog the module versions list is shown in; the controller sets its title,
    /// content and owner.
    /// </summary>
    public class ModuleVersionWindow : Window
    {
        public ModuleVersionWindow()
        {
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }
    }
}
