namespace EthernetDeviceConfigLib
{
    /// <summary>
    ///Ethernet Device Configuration provides applications with the ability to configure network
    ///interface cards (NICs) in compliance with the Device Configuration Protocol (DCP).
    ///</summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.TypeLibType(((short)(34)))]
    [System.Runtime.InteropServices.ClassInterface(((short)(0)))]
    [System.Runtime.InteropServices.ComSourceInterfaces("EthernetDeviceConfigLib._IEthDevConfEvents\0\0")]
    [System.Runtime.InteropServices.Guid("F0257D61-20FF-485B-BD6D-BFE9A0B95BB4")]
    public partial class EthernetDeviceConfigClass : _DEthernetDeviceConfig, EthernetDeviceConfigLib.EthernetDeviceConfig, _IEthDevConfEvents_Event
    {
        /// <summary>
        ///Displays the about box.
        ///</summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(-552)]
        public virtual extern void AboutBox();
        
        /// <summary>
        ///Sets the language used for the object.
        ///</summary>
        /// <returns>
        ///Returns a <see cref="T:System.Boolean"/>.
        ///</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1)]
        public virtual extern bool SetLanguage(uint lcidLanguage);
        
        /// <summary>
        ///Get the current version number.
        ///</summary>
        /// <returns>
        ///Returns a <see cref="T:System.String"/>.
        ///</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(3)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string GetVersion();
        
        /// <summary>
        ///Shows the DCP configuration dialog.
        ///</summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(4)]
        public virtual extern void ShowDCPConfigDialog();
    }
}
