// Stands in for ISdnPlugInColl of the SdnPlugInLib interop library: the plug-in collection that
// 001's SDNPlugInManagerClass implements, with the members and DispIds that class declares. Nothing
// in the tree calls it; the library's interface id is not in the tree, so it is declared without
// one.
using System.Runtime.InteropServices;

namespace SdnPlugInLib
{
    public interface ISdnPlugInColl
    {
        [DispId(1610743808)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        object Item([In] uint index);

        [DispId(1610743809)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        object GetItemByProgID([In, MarshalAs(UnmanagedType.BStr)] string name);

        [DispId(1610743810)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string ConfigXml([In] uint index);

        [DispId(1610743811)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetConfigXmlByProgID([In, MarshalAs(UnmanagedType.BStr)] string name);

        uint Count
        {
            [DispId(1610743812)]
            get;
        }
    }
}
