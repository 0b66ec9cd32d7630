namespace EthernetDeviceConfigLib
{
    /// <summary>
    ///Event delegate for the KeyDown event.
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
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _IEthDevConfEvents_KeyDownEventHandler(ref short KeyCode, short Shift);
}
