// Stands in for IEthDevConfControl2 of the EnDevCfgInterfaceLib interop library: the scan and address
// interface of the Ethernet device configuration control (the ActiveX hosted by 004), reached by casting
// AxEthernetDeviceConfig.GetOcx(). Members are those 026 calls; the control implements them.
namespace EnDevCfgInterfaceLib
{
    public interface IEthDevConfControl2
    {
        /// <summary>Shows or hides one element of the control's own UI.</summary>
        void ShowControlElement(uint element, bool show);

        /// <summary>Enables or disables the control's context menu.</summary>
        void EnableBuiltInMenu(bool enable);

        /// <summary>Whether a network scan is running.</summary>
        bool IsScanActive();

        /// <summary>Starts a network scan that runs for the given time in ms.</summary>
        void StartScan(uint timeout);

        /// <summary>Stops a running scan.</summary>
        void StopScan();

        /// <summary>
        /// Sends an address to the device with the given MAC over the given protocol; the addresses
        /// are IPv4 values with the first octet in the high byte. Returns 0 on success.
        /// </summary>
        uint SetDeviceAddress(uint protocol, string macAddress, bool permanent, uint ipAddress, uint subNetMask, uint gateway, uint timeout);
    }
}
