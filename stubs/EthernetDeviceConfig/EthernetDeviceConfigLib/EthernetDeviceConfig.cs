// Stands in for the coclass interface EthernetDeviceConfig that a type-library import of the Ethernet
// device configuration control (EthernetDeviceConfigLib) produces and that 008 lacks; 008's
// EthernetDeviceConfigClass implements it.
namespace EthernetDeviceConfigLib
{
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.Guid("619029D2-4CFD-4654-9D78-9F4D99051E6B")]
    [System.Runtime.InteropServices.CoClass(typeof(EthernetDeviceConfigClass))]
    public interface EthernetDeviceConfig : _DEthernetDeviceConfig, _IEthDevConfEvents_Event
    {
    }
}
