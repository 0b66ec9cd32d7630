using System;
using System.Net;
namespace Zaldato.Net.ENDevCfgCtrl.Models
{
    /// <summary>
    /// Holds one device's network settings as strings and raises netWorkDeviceChanges with the
    /// property's EProperties name each time a tracked value changes.
    /// </summary>
    public class NetWorkDevice
    {
        #region Variable Declarations
        /// <summary>
        /// Fields start as empty strings rather than null, so the Equals checks in the setters can
        /// run safely during construction.
        /// </summary>
        private string oldIPAddress = string.Empty;
        private string ipAddress = string.Empty;
        private string subNetMask = string.Empty;
        private string gateway = string.Empty;
        private string macID = string.Empty;
        private string deviceName = string.Empty;
        private bool staticIP;
        private ENetWorkProtocols protocol ;
        #endregion

        #region Constructor/Destructor

        /// <summary>
        /// Initializes a new instance of the NetWorkDevice class.
        /// </summary>
        public NetWorkDevice()
        {
            // The setters run while no handler is attached yet, so building the object raises no
            // change events.
            StaticIP = false;
            OldIPAddress = IPAddress.Any.ToString();
            IpAddress = IPAddress.Any.ToString();
            SubNetMask = IPAddress.Any.ToString();
            Gateway = IPAddress.Any.ToString();
            MacID = string.Empty;
            protocol = ENetWorkProtocols.None;
        }

        /// <summary>
        /// Initializes a new instance of the NetWorkDevice class.
        /// </summary>
        /// <param name="ipAddress">Ip Address.</param>
        /// <param name="subNetMask">SubNet Mask.</param>
        /// <param name="gateway">Gateway Address.</param>
        /// <param name="macID">MAC ID.</param>
        /// <param name="protocol">Network Protocol.</param>
        public NetWorkDevice(string ipAddress, string subNetMask, string gateway, string macID, ENetWorkProtocols protocol)
        {
           // This overload leaves StaticIP false and OldIPAddress empty; a null argument throws in
           // the matching setter because Equals is called on the field.
           IpAddress = ipAddress;
           SubNetMask = subNetMask;
           Gateway = gateway;
           MacID = macID;
           Protocol = protocol;
        }

        #endregion

        #region Events

        /// <summary>
        /// Definition of event to be raised when any of the
        /// properties of this class is changed.
        /// </summary>
       public event EventHandler<NetWorkDeviceChangeEventArgs> netWorkDeviceChanges;

        #endregion

        #region Properties

        /// <summary>
        /// A change here raises no event, unlike the other settings.
        /// </summary>
        public bool StaticIP
        {
            get { return staticIP; }
            set
            {
                if (staticIP != value)
                {
                    staticIP = value;
                }
            }
        }


        /// <summary>
        /// Gets or sets old IP Address of device.
        /// </summary>
        public string OldIPAddress
        {
            get
            {
                return oldIPAddress;
            }
            set
            {
                // Only records the previous address and raises no event, so listeners never hear
                // about it.
                if (!oldIPAddress.Equals(value))
                {
                    oldIPAddress = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets IPAddress of device.
        /// </summary>
        public string IpAddress
        {
            get { return ipAddress; }
            set
            {
                // The check uses ordinal comparison, so a value that differs only in letter case
                // or spacing still counts as a change and raises the event.
                if (!ipAddress.Equals(value))
                {
                    ipAddress = value;
                    if (netWorkDeviceChanges != null)
                        netWorkDeviceChanges(this, new NetWorkDeviceChangeEventArgs(new ChangedNetWorkDeviceProperty(EProperties.IP.ToString())));
                }
            }
        }

        /// <summary>
        /// Gets or sets SubNetMask.
        /// </summary>
        public string SubNetMask
        {
            get { return subNetMask; }
            set
            {
                if (!subNetMask.Equals(value))
                {
                    subNetMask = value;
                    if (netWorkDeviceChanges != null)
                        netWorkDeviceChanges(this, new NetWorkDeviceChangeEventArgs(new ChangedNetWorkDeviceProperty(EProperties.SubNetMask.ToString())));
                }
            }
        }

        /// <summary>
        /// Gets or sets Gateway.
        /// </summary>
        public string Gateway
        {
            get { return gateway; }
            set
            {
                if (!gateway.Equals(value))
                {
                    gateway = value;
                    if (netWorkDeviceChanges != null)
                        netWorkDeviceChanges(this, new NetWorkDeviceChangeEventArgs(new ChangedNetWorkDeviceProperty(EProperties.Gateway.ToString())));
                }
            }
        }

        /// <summary>
        /// Gets or sets MAC ID of device.
        /// </summary>
        public string MacID
        {
            get { return macID; }
            set
            {
                if (!macID.Equals(value))
                {
                    macID = value;
                    if (netWorkDeviceChanges != null)
                        netWorkDeviceChanges(this, new NetWorkDeviceChangeEventArgs(new ChangedNetWorkDeviceProperty(EProperties.Mac.ToString())));
                }
            }
        }

        public ENetWorkProtocols Protocol
        {
            get { return protocol; }
            set
            {
                if (protocol != value)
                {
                    protocol = value;
                    if (netWorkDeviceChanges != null)
                        netWorkDeviceChanges(this, new NetWorkDeviceChangeEventArgs(new ChangedNetWorkDeviceProperty(EProperties.Protocol.ToString())));
                }
            }
        }

        public string DeviceName
        {
           get { return deviceName; }
           set 
           {
              // Uses the string operator instead of Equals, so null is accepted here, unlike in
              // the other string setters.
              if (deviceName != value)
              {
                  deviceName = value;
                 if (netWorkDeviceChanges != null)
                    netWorkDeviceChanges(this, new NetWorkDeviceChangeEventArgs(new ChangedNetWorkDeviceProperty(EProperties.DeviceName.ToString())));
              }
           }
        }
        #endregion
    }

    /// <summary>
    /// A class which simply stores the property which has been changed. It has also got to be WPF bindable.
    /// You would then use this in the event handler.
    /// </summary>
    public class ChangedNetWorkDeviceProperty
    {
        #region Variable Declarations
        private string property;
        #endregion

        #region Constructor

        public ChangedNetWorkDeviceProperty(string property)
        {
            Property = property;
        }
        #endregion
        #region Properties
        /// <summary>
        /// The name of the changed property, taken from an EProperties member, for example "IP" or
        /// "SubNetMask".
        /// </summary>
        public string Property
        {
            get { return property; }
            set { property = value; }
        }

        #endregion
    }

    /// <summary>
    /// A Custom SM Event Args class. You'll use this when raising the event.
    /// </summary>
    public class NetWorkDeviceChangeEventArgs : EventArgs
    {
        #region Properties
        /// <summary>
        /// A container for the ChangedDevConfigNetProperty. Note this is a class and
        /// thanks to the magic of C# -> will be by reference, and as such will be able to
        /// pass back to the host.
        /// </summary>
        public ChangedNetWorkDeviceProperty Property { get; private set; }
        #endregion

        #region Constructor
        public NetWorkDeviceChangeEventArgs(ChangedNetWorkDeviceProperty property)
        {
            Property = property;
        }
        #endregion
    }
}
