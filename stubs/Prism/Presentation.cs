// Stand-in for Prism v2 (Composite Application Library): the Microsoft.Practices.Composite.Presentation
// namespace itself. Files of 019 import it but use none of its types; this marker only makes the
// namespace exist, so their using directive compiles.
namespace Microsoft.Practices.Composite.Presentation
{
    internal static class NamespaceMarker
    {
    }
}
