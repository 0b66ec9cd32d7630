namespace EthernetDeviceConfigLib
{
    /// <summary>
    ///Event delegate for the Error event.
    ///</summary>
    /// <param name="ulError">
    ///An Long containing the Error code. This argument is passed by value.
    ///</param>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _IEthDevConfEvents_ErrorEventHandler(uint ulError);
}
