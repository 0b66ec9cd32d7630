namespace EthernetDeviceConfigLib
{
    /// <summary>
    ///Ethernet Device Configuration provides applications with the ability to configure network
    ///interface cards (NICs) in compliance with the Device Configuration Protocol (DCP).
    ///</summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.TypeLibType(((short)(4096)))]
    [System.Runtime.InteropServices.Guid("619029D2-4CFD-4654-9D78-9F4D99051E6B")]
    [System.Runtime.InteropServices.InterfaceType(((short)(2)))]
    public partial interface _DEthernetDeviceConfig
    {
        /// <summary>
        ///Displays the about box.
        ///</summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(-552)]
        void AboutBox();
        
        /// <summary>
        ///Sets the language used for the object.
        ///</summary>
        /// <param name="lcidLanguage">
        ///Locale ID for the language.
        ///</param>
        /// <returns>
        ///Returns a <see cref="T:System.Boolean"/>.
        ///</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1)]
        bool SetLanguage(uint lcidLanguage);
        
        /// <summary>
        ///Get the current version number.
        ///</summary>
        /// <returns>
        ///Returns a <see cref="T:System.String"/>.
        ///</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(3)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetVersion();
        
        /// <summary>
        ///Shows the DCP configuration dialog.
        ///</summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(4)]
        void ShowDCPConfigDialog();
    }
}
