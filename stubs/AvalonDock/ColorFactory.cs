// Stand-in for AvalonDock 1.x ColorFactory: keeps the base colour it is given; every DockingManager
// paints its background with it when loaded.
using System.Windows.Media;

namespace AvalonDock
{
    public static class ColorFactory
    {
        /// <summary>The colour last given to ChangeColors, or null.</summary>
        public static Color? BaseColor { get; private set; }

        public static void ChangeColors(Color baseColor)
        {
            BaseColor = baseColor;
        }
    }
}
