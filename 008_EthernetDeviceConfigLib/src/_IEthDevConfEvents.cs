namespace EthernetDeviceConfigLib
{
    /// <summary>
    ///Events raised by the Ethernet Device Configuration object.
    ///</summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.InterfaceType(((short)(2)))]
    [System.Runtime.InteropServices.Guid("AC44CA5D-915C-4D91-93E8-40B29E1C0950")]
    [System.Runtime.InteropServices.TypeLibType(((short)(4096)))]
    public interface _IEthDevConfEvents
    {
        /// <summary>
        ///A Key has been hit.
        ///</summary>
        /// <param name="KeyCode">
        ///An integer containing the keycode corresponding to the key pressed. The KeyCode argument
        ///is passed by reference.
        ///</param>
        /// <param name="Shift">
        ///An integer that corresponds to the state of the SHIFT, CTRL and ALT keys whenever
        ///a KeyDown event occurs. The Shift argument is a bit-field with bits set to indicate
        ///the states SHIFT (bit 0), CTRL (bit 1), and ALT (bit 2).
        ///</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(-602)]
        void KeyDown(ref short KeyCode, short Shift);
        
        /// <summary>
        ///Notification of which device was selected on Main Config Dialog.
        ///</summary>
        /// <param name="lIndex">
        ///An integer containing the column selected by the user. The first device column on
        ///the left is column 0. This argument is passed by value.
        ///</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1)]
        void DeviceSelected(int lIndex);
        
        /// <summary>
        ///Notification of scanning update.
        ///</summary>
        /// <param name="ulPercent">
        ///An Long containing the percent progress so far. This argument is passed by value.
        ///</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(2)]
        void ScanProgress(uint ulPercent);
        
        /// <summary>
        ///Notification of configuration download update.
        ///</summary>
        /// <param name="ulPercent">
        ///An Long containing the percent progress so far. This argument is passed by value.
        ///</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(3)]
        void ConfigProgress(uint ulPercent);
        
        /// <summary>
        ///Notification of an Error.
        ///</summary>
        /// <param name="ulError">
        ///An Long containing the Error code. This argument is passed by value.
        ///</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(4)]
        void Error(uint ulError);
    }
}
