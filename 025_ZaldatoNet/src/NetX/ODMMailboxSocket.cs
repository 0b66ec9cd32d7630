/*
 * Wraps an ODM device connection as a mailbox socket that sends and receives whole raw packets.
 * The constructor only stores the client name, access path and locale id. Open builds the
 * connection from them. TransferPacket then passes each packet through the connection's interface
 * under a fixed packet-type GUID. Close and Dispose release the connection, so Open must succeed
 * before any transfer.
 */
using System;
using Zaldato.Net.ODMV3;

namespace Zaldato.Net.NetX
{
    public class ODMMailboxSocket : IDeviceMailboxSocket,IDisposable
    {
        //{795869C2-9A4D-4f25-85FD-9E6E0A9946B3}
        readonly Guid clsid = Guid.Parse("{795869C2-9A4D-4f25-85FD-9E6E0A9946B3}");
        private ODMDeviceConnection odmDeviceConnection;
        private string clientName;
        private string deviceAccessPath;
        private int lcid;
        /// <summary>
        /// True only between a successful Open and the next Close or Dispose; Close checks it to
        /// decide whether there is a connection to release.
        /// </summary>
        private bool stateOpen;
        private bool disposedODMMailboxSocket = false;

        /// <summary>
        /// No connection is made here; lcid defaults to 0 and everything is used later by Open.
        /// </summary>
        public ODMMailboxSocket(string clientName, string deviceAccessPath, int lcid = 0)
        {
            ClientName = clientName;
            DeviceAccessPath = deviceAccessPath;
            Lcid = lcid;
            StateOpen = false;
        }

        #region IDispose

        public void Dispose()
        {
            // 不要更改此代码。将清理代码放入以上 Dispose(bool disposing) 中。
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
        #region Property
        private string ClientName
        {
            get { return clientName; }
            set { clientName = value; }
        }

        private string DeviceAccessPath
        {
            get { return deviceAccessPath; }
            set { deviceAccessPath = value; }
        }

        private int Lcid
        {
            get { return lcid; }
            set { lcid = value; }
        }

        private bool StateOpen
        {
            get { return stateOpen; }
            set { stateOpen = value; }
        }
        #endregion
        #region IDeviceMailboxSocket

        /// <summary>
        /// A new connection object is created on every call, with null as its third argument. Any
        /// result from Connection() other than ODM_EOK returns false and leaves StateOpen false.
        /// </summary>
        public bool Open()
        {
            odmDeviceConnection = new ODMDeviceConnection(ClientName, DeviceAccessPath, null, Lcid);
            if(odmDeviceConnection.Connection()!=(int)ZaldatoResult.ODM_EOK)
            {
                return false;
            }
            StateOpen = true;
            return true;
        }

        /// <summary>
        /// Does nothing unless Open succeeded; because StateOpen is reset, a second call is
        /// harmless.
        /// </summary>
        public void Close()
        {
            if(StateOpen)
            {
                odmDeviceConnection.Dispose();
                odmDeviceConnection = null;
                StateOpen = false;
            }
        }

        /// <summary>
        /// Dereferences odmDeviceConnection directly, so it needs a prior successful Open. The
        /// recvState reported by the transfer is not passed back to the caller.
        /// </summary>
        public void TransferPacket(ref Array sendData, out Array recData, uint timeout)
        {
            // A whole packet (header and data) goes out as a raw packet of the RCX type (clsid),
            // and the reply packet comes back whole.
            int recvState;
            odmDeviceConnection.IConnection.TransferRawPacket(clsid, ref sendData, out recData, out recvState, timeout);
        }
        #endregion
        /// <summary>
        /// Runs its body once and releases the connection whenever one exists, whether or not
        /// StateOpen is set.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedODMMailboxSocket)
            {
                if (odmDeviceConnection != null)
                {
                    odmDeviceConnection.Dispose();
                    StateOpen = false;
                    odmDeviceConnection = null;
                }
                disposedODMMailboxSocket = true;
            }
        }

        ~ODMMailboxSocket()
        {
            // 请勿更改此代码。将清理代码放入以上 Dispose(bool disposing) 中。
            Dispose(false);
        }
    }
}
