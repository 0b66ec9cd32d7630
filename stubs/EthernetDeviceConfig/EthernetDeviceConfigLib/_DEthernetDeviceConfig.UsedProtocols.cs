// Stands in for the UsedProtocols property (DispId 2) of the Ethernet device configuration control's
// dispatch interface: the type library 004 was generated from has it, the one 008 came from does not.
namespace EthernetDeviceConfigLib
{
    public partial interface _DEthernetDeviceConfig
    {
        /// <summary>
        ///Protocols the control scans with (1 NetIdent, 2 DCP, 3 both).
        ///</summary>
        [System.Runtime.InteropServices.DispId(2)]
        uint UsedProtocols
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
    }
}
