// Stand-in for RibbonControlsLibrary's Microsoft.Windows.Controls.Ribbon.RibbonWindow: the framework's
// System.Windows.Controls.Ribbon.RibbonWindow under the old name. It keeps the framework class's
// default style (DefaultStyleKey is inherited), so it looks and works as that one does.
namespace Microsoft.Windows.Controls.Ribbon
{
    public class RibbonWindow : System.Windows.Controls.Ribbon.RibbonWindow
    {
    }
}
