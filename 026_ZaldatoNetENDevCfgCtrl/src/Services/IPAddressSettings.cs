using System;
using Zaldato.Net.ENDevCfgCtrl.Models;
using System.Net;
using Zaldato.Net.ENDevCfgCtrl.Interfaces;
using AxEthernetDeviceConfigLib;
using System.Windows.Forms;
using EnDevCfgInterfaceLib;


namespace Zaldato.Net.ENDevCfgCtrl.Services
{
    /// <summary>
    /// This class is responsible to set the IP Address in a FC3 or LnLHST device. 
    /// If this class is initialized with a valid NetWorkDevice and the property is set 
    /// successfully to Permanent, the execute method could be called 
    /// Example: class.Execute();
    /// </summary>
    public class IPAddressSettings : ICommand
    {
        /// <summary>
        /// The device whose MacID, Protocol and address strings are passed to the control; all
        /// three addresses must parse as IPv4 text before Execute runs.
        /// </summary>
        private NetWorkDevice netWorkDevice;

        private IEthDevConfControl2 ocx;
        /// <summary>
        /// Never assigned here, so it stays false unless set elsewhere; it is passed as the
        /// permanent flag on every SetDeviceAddress call.
        /// </summary>
        private bool permanent;
        /// <summary>
        /// Timeout handed to the control with each call, in whatever unit the control expects.
        /// </summary>
        private uint timeOut = 10000;

        public IPAddressSettings(NetWorkDevice netWorkDevice, AxEthernetDeviceConfig ocx)
        {
            this.NetWorkDevice = netWorkDevice;
            // If the hosted control does not implement IEthDevConfControl2 the cast yields null,
            // and Execute then throws instead of returning false.
            this.ocx = ocx.GetOcx() as IEthDevConfControl2;
        }

        /// <summary>
        /// Initialized the Device with contains the IP Address. 
        /// Input: NetWorkDevice
        /// Output: Device with new IPAddress.
        /// </summary>
        public NetWorkDevice NetWorkDevice
        {
            get { return netWorkDevice; }
            set { netWorkDevice = value; }
        }

        /// <summary>
        /// Start the task.
        /// </summary>
        public bool Execute()
        {
            if (ocx != null)
            {
                // convert ip, subnetmask and gateway to 32bit  format and switch the byte order because of devicecontrol ocx
                uint gateway = BitConverter.ToUInt32(SwichtAddressBytes(IPAddress.Parse(NetWorkDevice.Gateway).GetAddressBytes()), 0);
                uint subNetMask = BitConverter.ToUInt32(SwichtAddressBytes(IPAddress.Parse(NetWorkDevice.SubNetMask).GetAddressBytes()), 0);
                uint ipAddress = BitConverter.ToUInt32(SwichtAddressBytes(IPAddress.Parse(NetWorkDevice.IpAddress).GetAddressBytes()), 0);

                string mac = NetWorkDevice.MacID;

                // convert Protocol to int value
                uint protocol = ConvertENetWorkProtocolToUInt(NetWorkDevice.Protocol);
                // Zero means ENetWorkProtocols had no mapping (for example None); this is treated
                // as an internal error and throws rather than returning false.
                if (protocol != 0)
                {
                    try
                    {
                        // call ocx - set ip address
                        uint res = ocx.SetDeviceAddress(protocol, mac, permanent, ipAddress, subNetMask, gateway, timeOut);
                        // Any nonzero result from the control counts as failure; the code itself
                        // is not reported further.
                        if (res != 0)
                        {
                            return false;
                        }
                    }
                    catch (Exception)
                    {
                        // Exceptions from the control become a plain false, so the caller sees one
                        // failure path only.
                        return false;
                    }
                }
                else
                {
                    throw new Exception("Internal: Wrong protocol type.");
                }
            }
            else
            {
                throw new Exception("Internal: OCX for net ident is not available.");
            }
            return true;
        }

        /// <summary>
        /// Change the byte order of the IP-Address array.
        /// </summary>
        private byte[] SwichtAddressBytes(byte[] address)
        {
            // This is the same array, not a copy, so the caller's bytes are reversed in place.
            var swichtedAddress = address;
            byte temp = 0;
            const int length = 4;
            // Only 4-byte (IPv4) arrays are reversed; IPv6 bytes pass through unchanged and
            // BitConverter reads just their first four.
            if (swichtedAddress.Length == length)
            {
                temp = swichtedAddress[0];
                swichtedAddress[0] = swichtedAddress[3];
                swichtedAddress[3] = temp;

                temp = swichtedAddress[1];
                swichtedAddress[1] = swichtedAddress[2];
                swichtedAddress[2] = temp;
            }
            return swichtedAddress;
        }

        /// <summary>
        /// nach EN_DEVICE_CONFIG_PROTOCOL in DeviceConfig.h
        /// </summary>
        private uint ConvertENetWorkProtocolToUInt(ENetWorkProtocols protocol)
        {
            // These numbers must match the protocol values the control expects; NetIdent_and_DCP
            // is 3, the bitwise OR of 1 and 2.
            switch (protocol)
            {
                case ENetWorkProtocols.DCP:
                    return 2;

                case ENetWorkProtocols.NetIdent:
                    return 1;

                case ENetWorkProtocols.NetIdent_and_DCP:
                    return 3;

                default:
                    return 0;
            }
        }
    }
}
