// Stands in for the members of the coclass EthernetDeviceConfigClass that a type-library import of the
// Ethernet device configuration control produces and that 008 lacks: UsedProtocols and the events of
// _IEthDevConfEvents_Event. The control itself supplies them at run time.
namespace EthernetDeviceConfigLib
{
    public partial class EthernetDeviceConfigClass
    {
        [System.Runtime.InteropServices.DispId(2)]
        public virtual extern uint UsedProtocols
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }

        public virtual extern event _IEthDevConfEvents_KeyDownEventHandler KeyDown;
        public virtual extern event _IEthDevConfEvents_DeviceSelectedEventHandler DeviceSelected;
        public virtual extern event _IEthDevConfEvents_ScanProgressEventHandler ScanProgress;
        public virtual extern event _IEthDevConfEvents_ConfigProgressEventHandler ConfigProgress;
        public virtual extern event _IEthDevConfEvents_ErrorEventHandler Error;
    }
}
