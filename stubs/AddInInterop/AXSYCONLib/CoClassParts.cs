// Stands in for the coclass pieces of the network view control's interop library (AXSYCONLib)
// that 007 lacks: the coclass interfaces AxNetworkView, AxProjectTree and DeviceCatalog (each with
// the id of its class's default interface, so new on them creates 007's class), and the event
// members of 007's AxNetworkViewClass and DeviceCatalogClass, which the runtime routes through
// 007's event providers.
using System.Runtime.InteropServices;

namespace AXSYCONLib
{
    [ComImport]
    [Guid("9C14D2B1-1BE5-432E-BD57-753029561BA2")]
    [CoClass(typeof(AxNetworkViewClass))]
    public interface AxNetworkView : _DAxNetworkView, _DAxNetworkViewEvents_Event
    {
    }

    [ComImport]
    [Guid("8F7EFBA8-1750-4120-9381-6A5BAE506C64")]
    [CoClass(typeof(AxProjectTreeClass))]
    public interface AxProjectTree : _DAxProjectTree, _DAxProjectTreeEvents_Event
    {
    }

    [ComImport]
    [Guid("AC732D9A-4104-4526-ACDD-0AB3BA1DC8B6")]
    [CoClass(typeof(DeviceCatalogClass))]
    public interface DeviceCatalog : IDeviceCatalog, _IDeviceCatalogEvents_Event
    {
    }

    public partial class AxNetworkViewClass
    {
        public virtual extern event _DAxNetworkViewEvents_OnConfigurationUpdatedEventHandler OnConfigurationUpdated;
        public virtual extern event _DAxNetworkViewEvents_OnPrepareConfigurationUpdateEventHandler OnPrepareConfigurationUpdate;
    }

    public partial class DeviceCatalogClass
    {
        public virtual extern event _IDeviceCatalogEvents_OnProgressEventHandler OnProgress;
    }
}
