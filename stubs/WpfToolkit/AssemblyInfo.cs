// Stands in for the Extended WPF Toolkit's assembly attributes: its XAML namespace and its theme styles.
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]
[assembly: XmlnsPrefix("http://schemas.xceed.com/wpf/xaml/toolkit", "xctk")]
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]

namespace Xceed.Wpf.Toolkit.Primitives
{
    /// <summary>
    /// The toolkit's Primitives namespace holds base classes the tree does not use; 019 imports the
    /// namespace, so it has to exist.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
