/*
 * Mirrors a shared NetWorkDevice for the IP settings view. The constructor copies the device's
 * address strings into 4-byte arrays along with its name, MAC and static flag, then subscribes to
 * the device's change event. The IpAddress, Gateway, SubNetMask and IsStaticIP setters write back
 * to the device as strings, while DeviceName and MacID stay local. OnNetWorkDeviceChange pulls
 * fresh values when the device reports a change, so edits flow both ways. IsBootP and IsDHCP live
 * only here; the wizard's CreateNXD reads them.
 */
using System;
using System.Net;
using Zaldato.Net.ENDevCfgCtrl.Models;
using Microsoft.Practices.Prism.ViewModel;

namespace Zaldato.Net.ENDevCfgCtrl.ViewModels
{
    public class IPSettingViewModel : NotificationObject
    {
        private NetWorkDevice netWorkDevice;

        /// <summary>
        /// Nothing here keeps the three modes exclusive; CreateNXD tests static, then BootP, then
        /// DHCP, and throws if none is set.
        /// </summary>
        private bool isBootP;
        private bool isDHCP;
        private bool isStaticIP;

        /// <summary>
        /// The one-byte placeholders never share a reference with a parsed array, so the
        /// constructor's first assignments always pass the setters' change checks.
        /// </summary>
        private byte[] ipAddress = new byte[1];
        private byte[] gateway = new byte[1];
        private byte[] subNetMask = new byte[1];

        /// <summary>
        /// Empty-string defaults let the setters call Equals on the field without a null reference.
        /// </summary>
        private string macID = string.Empty;
        private string deviceName = string.Empty;

        /// <summary>
        /// IPAddress.Parse throws unless the device already holds valid address strings. Each
        /// assignment also writes the formatted address back to the device, and the subscription
        /// comes after them, so this object handles no events they might trigger.
        /// </summary>
        public IPSettingViewModel(NetWorkDevice netWorkDevice)
        {
            // consume incoming networkdevice
            this.netWorkDevice = netWorkDevice;

            // set ip address
            IpAddress = IPAddress.Parse(this.netWorkDevice.IpAddress).GetAddressBytes();
            SubNetMask = IPAddress.Parse(this.netWorkDevice.SubNetMask).GetAddressBytes();
            Gateway = IPAddress.Parse(this.netWorkDevice.Gateway).GetAddressBytes();
            DeviceName = this.netWorkDevice.DeviceName;
            MacID = this.netWorkDevice.MacID;
            IsStaticIP = this.netWorkDevice.StaticIP;
            //register to events of networkdevice
            this.netWorkDevice.netWorkDeviceChanges += OnNetWorkDeviceChange;
        }

        public byte[] IpAddress
        {
            get
            {
                return ipAddress;
            }
            set
            {
                // Arrays compare by reference, so any new array counts as a change even when its
                // bytes are equal.
                if (ipAddress != value)
                {
                    ipAddress = value;
                    IPAddress newIPAddress = new IPAddress(IpAddress);

                    netWorkDevice.IpAddress = newIPAddress.ToString();

                    RaisePropertyChanged(() => IpAddress);
                }
            }
        }

        public byte[] Gateway
        {
            get
            {
                return gateway;
            }
            set
            {
                if (gateway != value)
                {
                    gateway = value;

                    IPAddress newGateway = new IPAddress(Gateway);

                    netWorkDevice.Gateway = newGateway.ToString();

                    RaisePropertyChanged(() => Gateway);
                }
            }
        }

        public string DeviceName
        {
            get
            {
                return deviceName;
            }
            set
            {
                // Only this view model is updated; the device's name is not written.
                if (!deviceName.Equals(value))
                {

                    deviceName = value;

                    RaisePropertyChanged(() => DeviceName);
                }
            }
        }

        public string MacID
        {
            get
            {
                return macID;
            }
            set
            {
                // As with DeviceName, the MAC is kept locally and not copied to the device.
                if (!macID.Equals(value))
                {
                    macID = value;
                    RaisePropertyChanged(() => MacID);
                }
            }
        }

        public byte[] SubNetMask
        {
            get
            {
                return subNetMask;
            }
            set
            {
                if (subNetMask != value)
                {
                    subNetMask = value;
                    IPAddress newSubNetMask = new IPAddress(SubNetMask);
                    netWorkDevice.SubNetMask = newSubNetMask.ToString();
                    RaisePropertyChanged(() => SubNetMask);
                }
            }
        }

        public bool IsBootP
        {
            get
            {
                return isBootP;
            }
            set
            {
                if (isBootP != value)
                {
                    isBootP = value;
                    RaisePropertyChanged(() => IsBootP);
                }
            }
        }

        public bool IsDHCP
        {
            get
            {
                return isDHCP;
            }
            set
            {
                if (isDHCP != value)
                {
                    isDHCP = value;
                    RaisePropertyChanged(() => IsDHCP);
                }
            }
        }

        public bool IsStaticIP
        {
            get
            {
                return isStaticIP;
            }
            set
            {
                if (isStaticIP != value)
                {
                    isStaticIP = value;
                    // The only mode flag stored on the device; BootP and DHCP are not.
                    netWorkDevice.StaticIP = value;
                    RaisePropertyChanged(() => IsStaticIP);
                }
            }
        }

        /// <summary>
        /// Switches on the changed property's name; names other than the five below are ignored.
        /// </summary>
        public void OnNetWorkDeviceChange(object sender, NetWorkDeviceChangeEventArgs e)
        {
            switch (e.Property.Property)
            {
                case "IP":
                    {
                        var netWorkDeviceIPTemp = IPAddress.Parse(netWorkDevice.IpAddress);
                        // GetAddressBytes returns a new array, so this reference test always
                        // passes and the setter runs, raising PropertyChanged and writing the
                        // device string again.
                        if (IpAddress != netWorkDeviceIPTemp.GetAddressBytes())
                        {
                            IpAddress = netWorkDeviceIPTemp.GetAddressBytes();
                        }
                    }
                    break;

                case "SubNetMask":
                    {
                        var netWorkDeviceSubNetMaskTemp = IPAddress.Parse(netWorkDevice.SubNetMask);
                        if (SubNetMask != netWorkDeviceSubNetMaskTemp.GetAddressBytes())
                        {
                            SubNetMask = netWorkDeviceSubNetMaskTemp.GetAddressBytes();
                        }
                    }
                    break;

                case "Gateway":
                    {
                        var netWorkDeviceGatewayTemp = IPAddress.Parse(netWorkDevice.Gateway);
                        if (Gateway != netWorkDeviceGatewayTemp.GetAddressBytes())
                        {
                            Gateway = netWorkDeviceGatewayTemp.GetAddressBytes();
                        }
                    }
                    break;

                case "DeviceName":
                    {
                        // Strings compare by value, so only a name that actually differs is copied
                        // and announced.
                        if (!DeviceName.Equals(netWorkDevice.DeviceName))
                        {
                            DeviceName = netWorkDevice.DeviceName;
                        }
                    }
                    break;

                case "Mac":
                    {
                        if (!MacID.Equals(netWorkDevice.MacID))
                        {
                            MacID = netWorkDevice.MacID;
                        }
                    }
                    break;

                default:
                    break;
            }
        }
    }
}
