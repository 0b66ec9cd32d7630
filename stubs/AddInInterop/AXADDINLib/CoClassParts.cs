// Stands in for the coclass pieces of the configuration add-in's interop library (AXADDINLib) that
// 001 lacks: the coclass interface SDNPlugInManager of 001's SDNPlugInManagerClass (the tree's
// coclass interfaces carry their class's id), and the OnProgress event member of 001's
// CReloadCatalogClass, which the runtime routes through 001's _DReloadCatalogEvents_EventProvider.
using System.Runtime.InteropServices;

namespace AXADDINLib
{
    [ComImport]
    [Guid("2BB69D28-C96A-4839-8808-154D2D02EC85")]
    [CoClass(typeof(SDNPlugInManagerClass))]
    public interface SDNPlugInManager : SdnPlugInLib.ISdnPlugInColl
    {
    }

    public partial class CReloadCatalogClass
    {
        public virtual extern event _DReloadCatalogEvents_OnProgressEventHandler OnProgress;
    }
}
