// Stands in for the event interface _IEthDevConfEvents_Event that a type-library import of the Ethernet
// device configuration control produces and that 008 lacks. The runtime routes its events through
// 008's _IEthDevConfEvents_EventProvider, which advises _IEthDevConfEvents sinks on the control.
namespace EthernetDeviceConfigLib
{
    [System.Runtime.InteropServices.ComEventInterface(typeof(_IEthDevConfEvents), typeof(_IEthDevConfEvents_EventProvider))]
    [System.Runtime.InteropServices.TypeLibType(((short)(16)))]
    [System.Runtime.InteropServices.ComVisible(false)]
    public interface _IEthDevConfEvents_Event
    {
        event _IEthDevConfEvents_KeyDownEventHandler KeyDown;
        event _IEthDevConfEvents_DeviceSelectedEventHandler DeviceSelected;
        event _IEthDevConfEvents_ScanProgressEventHandler ScanProgress;
        event _IEthDevConfEvents_ConfigProgressEventHandler ConfigProgress;
        event _IEthDevConfEvents_ErrorEventHandler Error;
    }
}
