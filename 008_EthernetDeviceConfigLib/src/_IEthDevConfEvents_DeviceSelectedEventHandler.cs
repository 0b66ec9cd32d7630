namespace EthernetDeviceConfigLib
{
    /// <summary>
    ///Event delegate for the DeviceSelected event.
    ///</summary>
    /// <param name="lIndex">
    ///An integer containing the column selected by the user. The first device column on
    ///the left is column 0. This argument is passed by value.
    ///</param>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _IEthDevConfEvents_DeviceSelectedEventHandler(int lIndex);
}
