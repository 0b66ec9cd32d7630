// Stands in for IEthDevConfDevices of the EnDevCfgInterfaceLib interop library: the device list of the
// Ethernet device configuration control (the ActiveX hosted by 004), reached by casting the control.
// Members are those 026 calls; the control implements them.
namespace EnDevCfgInterfaceLib
{
    public interface IEthDevConfDevices
    {
        /// <summary>
        /// Reads the scanned device at the given index; the uint addresses have the first octet in the
        /// high byte.
        /// </summary>
        void GetDevice(uint index, out string macAddress, out string ipAddress, out string location,
            out uint ipValue, out uint subNetMaskValue, out uint gatewayValue, out uint protocol,
            out int status, out string startupParams);
    }
}
