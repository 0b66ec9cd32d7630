namespace EthernetDeviceConfigLib
{
    /// <summary>
    ///Event delegate for the ScanProgress event.
    ///</summary>
    /// <param name="ulPercent">
    ///An Long containing the percent progress so far. This argument is passed by value.
    ///</param>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _IEthDevConfEvents_ScanProgressEventHandler(uint ulPercent);
}
