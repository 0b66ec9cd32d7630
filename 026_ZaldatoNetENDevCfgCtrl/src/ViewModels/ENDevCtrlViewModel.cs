using System;
using Microsoft.Practices.Prism.ViewModel;
using Zaldato.Net.ENDevCfgCtrl.Models;
using System.Net;
using AxEthernetDeviceConfigLib;

namespace Zaldato.Net.ENDevCfgCtrl.ViewModels
{
    /// <summary>
    /// This viewmodel is responsible to get packages form the ocx.
    /// </summary>
    public class ENDevCtrlViewModel : NotificationObject
    {
        private NetWorkDevice netWorkDevice;

        /// <summary>
        /// Initialize the view model with a device and add a link to ocx
        /// </summary>
        public ENDevCtrlViewModel(NetWorkDevice netWorkDevice, AxEthernetDeviceConfig ocx)
        {
            // The device must be stored before the setters below run, since each one writes back
            // into it.
            this.netWorkDevice = netWorkDevice;

            // set ip address
            IpAddress = IPAddress.Parse(this.netWorkDevice.IpAddress).GetAddressBytes();
            // This mask is overwritten at the end of the constructor.
            SubNetMask = IPAddress.Parse(this.netWorkDevice.SubNetMask).GetAddressBytes();
            Gateway = IPAddress.Parse(this.netWorkDevice.Gateway).GetAddressBytes();

            MacAddress = netWorkDevice.MacID;
            DeviceName = netWorkDevice.DeviceName;
            OCX = ocx;
            SubNetMask = new byte[] { 255, 255, 255, 0 }; // initialize own subnetmask to be plausible
        }

        /// <summary>
        /// Gateway Address
        /// </summary>
        public byte[] Gateway
        {
            get
            {
                return gateway;
            }
            set
            {
                //check changing
                if (gateway == value)
                {
                    return;
                }
                const int arrayLength = 4;
                // A null value throws here. Any array that is not 4 bytes long falls back to
                // 0.0.0.0.
                if (arrayLength == value.Length)
                {
                    gateway = value;
                    
                    netWorkDevice.Gateway = new IPAddress(Gateway).ToString();
                }
                else
                {
                    //set default
                    gateway = IPAddress.Any.GetAddressBytes();
                    
                    netWorkDevice.Gateway = new IPAddress(Gateway).ToString();
                }
            }
        }

        /// <summary>
        /// IP Subnet mask address
        /// </summary>
        public byte[] SubNetMask
        {
            get
            {
                return subNetMask;
            }
            set
            {
                //check changing
                if (subNetMask == value)
                {
                    return;
                }
                const int arrayLength = 4;
                if (arrayLength == value.Length)
                {
                    subNetMask = value;

                    netWorkDevice.SubNetMask = new IPAddress(SubNetMask).ToString();
                }
                else
                {
                    //set default
                    subNetMask = IPAddress.Any.GetAddressBytes();

                    netWorkDevice.SubNetMask = new IPAddress(SubNetMask).ToString();
                }
            }
        }

        /// <summary>
        /// The device ip address array
        /// </summary>
        public byte[] IpAddress
        {
            get
            {
                return ipAddress;
            }
            set
            {
                if (ipAddress == value)
                {
                    return;
                }
                const int arrayLength = 4;
                if (arrayLength == value.Length)
                {
                    ipAddress = value;

                    // Setting the IP also overwrites OldIPAddress, so both hold the same address
                    // after every set.
                    netWorkDevice.IpAddress = netWorkDevice.OldIPAddress = new IPAddress(IpAddress).ToString();
                }
                else
                {
                    ipAddress = IPAddress.Any.GetAddressBytes();

                    netWorkDevice.IpAddress = netWorkDevice.OldIPAddress = new IPAddress(IpAddress).ToString();
                }
            }
        }

        /// <summary>
        /// Mac Address of current device.
        /// </summary>
        public string MacAddress
        {
            get
            {
                return macAddress;
            }
            set
            {
                // Equals on the stored string; macAddress starts as empty so it is never null
                // here, but a null value is stored as is.
                if (!macAddress.Equals(value))
                {
                    macAddress = value;

                    netWorkDevice.MacID = macAddress;
                }                
            }
        }

        /// <summary>
        /// Name of the current device
        /// </summary>
        public string DeviceName
        {
            get
            {
                return deviceName;
            }
            set
            {
                if (!deviceName.Equals(value))
                {
                    deviceName = value;

                    
                    netWorkDevice.DeviceName = deviceName;
                }
            }
        }

        /// <summary>
        /// Flag to set state of scanning
        /// </summary>
        public bool IsScanActive
        {
            get { return isScanActive; }
            set
            {
                // Unlike the address setters, these flags raise PropertyChanged.
                if (isScanActive != value)
                {
                    isScanActive = value;
                    RaisePropertyChanged(() => IsScanActive);
                }
            }
        }

        

        /// <summary>
        /// Flag to set state of device selection
        /// </summary>
        public bool IsDeviceSelected
        {
            get
            {
                return isDeviceSelected;
            }
            set
            {
                if (isDeviceSelected != value)
                {
                    isDeviceSelected = value;
                    RaisePropertyChanged(() => IsDeviceSelected);
                }
            }
        }

        /// <summary>
        /// Flag for set protocol
        /// </summary>
        public uint Protocol
        {
            get
            {
                return protocol;
            }
            set
            {
                if (protocol != value)
                {
                    protocol = value;
                    // 1, 2 and 3 (both) map as IPAddressSettings maps them back; any other value is
                    // normalised to 0 / None, which IPAddressSettings later rejects.
                    switch (value)
                    {
                        case 1:
                            netWorkDevice.Protocol = ENetWorkProtocols.NetIdent;
                            break;
                        case 2:
                            netWorkDevice.Protocol = ENetWorkProtocols.DCP;
                            break;
                        case 3:
                            netWorkDevice.Protocol = ENetWorkProtocols.NetIdent_and_DCP;
                            break;
                        default:
                            //set this value
                            protocol = 0;
                            netWorkDevice.Protocol = ENetWorkProtocols.None;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// OCX for search devices and select them. When the user hit the search
        /// button the OCX will scan the network and show up all devices.
        /// </summary>
        private AxEthernetDeviceConfig ocx;
        public AxEthernetDeviceConfig OCX
        {
            get { return ocx; }
            set { ocx = value; }
        }

        private bool isDeviceSelected;
        private uint protocol;
        /// <summary>
        /// One-byte placeholders ensure the first 4-byte assignment differs by reference and is
        /// applied.
        /// </summary>
        private byte[] gateway = new byte[1];
        private byte[] subNetMask = new byte[1];
        private byte[] ipAddress = new byte[1];

        private string macAddress = string.Empty;
        private string deviceName = string.Empty;
        private bool isScanActive = true;

        /// <summary>
        /// Provide the instance of the ocx
        /// </summary>
        public AxEthernetDeviceConfig ProvideOCX()
        {
            return OCX;
        }
    }
}
