/*
 * Declares a callback signature carrying a handle, driver and device counts, a device string and
 * two integer flags.
 */
namespace Zaldato.Net.ODMV3
{
    /// <summary>
    /// Internal, so only code within this assembly can use this delegate type.
    /// </summary>
    internal delegate void BrowseProgress(System.UInt32 dwBrowseHandle, System.UInt32 dwDriversFinished, System.UInt32 dwDriversTotal, System.UInt32 dwDevices, System.UInt32 dwDevicesTotal,
                                    System.Int32 lDeviceValid, System.String bstrDevice, System.Int32 lFinished);
}
