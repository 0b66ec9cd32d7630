/*
 * Wraps one connection to a device through the ODMV3Lib COM library: it registers a client, opens
 * a device connection, and then runs downloads, uploads, host-state changes, resets and request
 * packets on that connection. The constructor registers the client. OpenConnection must succeed
 * before any method that uses m_IConnection, and Dispose unregisters the client and releases the
 * connection. Hardware and channel requests are answered asynchronously: once advised, the library
 * calls OnReceivePacket on this object, which raises RcvHwOptions or RcvFwProperties. Downloads
 * and uploads pass this object as their progress sink, so OnProgress raises DownloadProgress. Int
 * results are 0 on success, a COM error code when the library threw a COMException, and -1 for any
 * other exception.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Windows;
using System.Windows.Threading;
using System.Threading;
using ODMV3Lib;
using Zaldato.CAL.Infrastructure;

namespace Zaldato.Model.ODM
{
    /// <summary>
    /// Acts both as the owner of the connection and as the IODMCallback sink the library calls back
    /// into, after ToggleAdvise and during downloads and uploads.
    /// </summary>
    public class DeviceConnection : IODMCallback, IDisposable
    {
        #region Instance Variables

        /// <summary>
        /// Null until OpenConnection has run. Methods that cast it to IODMDeviceManagement depend
        /// on that call having succeeded.
        /// </summary>
        ODMDeviceConnection m_IConnection;
        ODMClass m_cODM;
        /// <summary>
        /// Client id returned by RegisterClient in the constructor. It is needed for
        /// OpenDeviceConnection and for UnregisterClient in Dispose.
        /// </summary>
        uint m_uiClientID;
        uint m_uiConn;
        Boolean m_fDisposed;
        /// <summary>
        /// Advise cookie. 0 means this object is not advised, and ToggleAdvise and the request
        /// methods decide whether to advise or unadvise by this value.
        /// </summary>
        uint m_uiCookie;
        Dispatcher dispatcher;

        #endregion

        #region Constants

        /// <summary>
        /// Download and upload modes. They are passed to Download and Upload and stored in
        /// CompoundItem.Mode; a compound download (100) carries items that each have their own
        /// mode.
        /// </summary>
        public const ushort ODM_DEVICE_MODE_NONE                 = 0;
        public const ushort ODM_DEVICE_MODE_FIRMWARE             = 1;
        public const ushort ODM_DEVICE_MODE_CONFIGURATION        = 2;
        public const ushort ODM_DEVICE_MODE_IMAGE                = 3;
        public const ushort ODM_DEVICE_MODE_NWID                 = 4;
        public const ushort ODM_DEVICE_MODE_PDI_XML              = 5;
        public const ushort ODM_DEVICE_MODE_LIC                  = 6;
        public const ushort ODM_DEVICE_MODE_CONFIG_IN_RUN        = 7;
        public const ushort ODM_DEVICE_MODE_FILE_DOWNLOAD        = 8;
        public const ushort ODM_DEVICE_MODE_CONFIG_STORE         = 9;
        public const ushort ODM_DEVICE_MODE_COMPOUND_DOWNLOAD    = 100;
        public const ushort ODM_DEVICE_MODE_MAPPING_DBM          = 200;

        /// <summary>
        /// Packet commands come in request/confirmation pairs. The *_REQ values are sent by
        /// PutSystemPacket, and the matching *_CNF values are recognised in OnReceivePacket.
        /// </summary>
        public const uint RCX_PACKET_DEST_SYSTEM = 0x00000000;
        public const uint RCX_HW_IDENTIFY_REQ = 0x00001EB8;
        public const uint RCX_HW_IDENTIFY_CNF = 0x00001EB9;
        public const uint RCX_CHANNEL_INFORMATION_BLOCK_REQ = 0x00001E34;
        public const uint RCX_CHANNEL_INFORMATION_BLOCK_CNF = 0x00001E35;

        #region OPC Server Constants
        // communication channel index for NIF / OPC-Server
        public const byte PROSOFT_COMM_CHANNEL_START = 2;

        #endregion //OPC Server Constants

        #endregion

        #region Properties

        public ODMDeviceConnection IConnection
        {
            get { return m_IConnection; }
        }
        #endregion

        #region Events
        public delegate void OnNewMessage();

        public delegate void OnDLProgr(uint uiStep, uint uiNumberSteps, String szStep, int iError, int iDone, DeviceConnection Caller);

        /// <summary>
        /// Raised from OnReceivePacket, on the library's callback thread, with the raw confirmation
        /// data and the manufacturer id parsed from hex.
        /// </summary>
        public event RcvHwOptions_DelegateEvent RcvHwOptions;
        public delegate void RcvHwOptions_DelegateEvent (System.Array aHwOptions, ushort usManufacturer);

        /// <summary>
        /// Raised from OnReceivePacket with the raw data of a channel information block
        /// confirmation.
        /// </summary>
        public event RcvFwProperties_DelegateEvent RcvFwProperties;
        public delegate void RcvFwProperties_DelegateEvent (System.Array aHwOptions);


        #endregion

        #region Callback IODMCallback

        /// <summary>
        /// Packets other than the two confirmations are ignored. Both checks run independently, but
        /// a packet carries only one command, so at most one event fires.
        /// </summary>
        public void OnReceivePacket(uint uiDestination, uint uiSource, uint uiDestId, uint uiSourceId, uint uiID, uint uiState, uint uiCmd, uint uiExtension, uint uiRouting, ref System.Array abData, uint uiUserHandle, uint uiPacketState, uint uiPacketHandle)
        {
            if(uiCmd == RCX_HW_IDENTIFY_CNF)
            {
                // The manufacturer id comes from the connection, not from the packet. It is parsed
                // as hexadecimal, so "1A" gives 26. A value that does not parse leaves 0, and the
                // event is still raised.
                String ManufacturerID = m_IConnection.QueryInformation("MANUFACTURER_ID");
                ushort ManufacturerIDByte = 0;
                try
                {
                    ManufacturerIDByte = System.Convert.ToUInt16(ManufacturerID, 16);
                }
                catch(Exception) { }
                // The handler is copied to a local before the null check, so a handler removed
                // between the check and the call cannot cause a null invocation.
                RcvHwOptions_DelegateEvent RcvHwOpt = RcvHwOptions;
                if (RcvHwOpt != null) { RcvHwOpt(abData, ManufacturerIDByte); }
            }

            if( uiCmd == RCX_CHANNEL_INFORMATION_BLOCK_CNF)
            {
                RcvFwProperties_DelegateEvent RcvFwProp = RcvFwProperties;
                if (RcvFwProp != null) { RcvFwProp(abData); }
            }
        }

        public void OnReceiveRawPacket(Guid tPacketType, ref System.Array ppSAData, uint dwUserHandle, uint dwPacketState, uint dwPacketHandle)
        {
        }

        public void OnDeviceStateChange(uint uiNewState, uint uiExtendedInfo)
        {
        }

        public void OnBrowseProgress(uint uiBrowseHandle, uint uiDriversFinished, uint uiDriversTotal, uint uiDevices, uint uiDevicesTotal, int iDeviceValid, String szDevice, int iFinished)
        {
        }

        public void OnReceiveMessage(Byte bRX, Byte bTX, Byte bNR, Byte bA, Byte bF, Byte bB, Byte bE, ref System.Array ppSAMessage, int lState, uint dwMsgHandle, uint dwUserHandle)
        {
        }

        public event EventHandler<DownloadEventArgs> DownloadProgress;
        /// <summary>
        /// Called by the library during the Download and Upload calls that pass this object as
        /// their sink. It forwards the step, step count, text, error and done flag to
        /// DownloadProgress, with this connection as sender.
        /// </summary>
        public void OnProgress(uint uiStep, uint dwNumberOfSteps, String szStep, int iError, int iDone)
        {
            EventHandler<DownloadEventArgs> Event = DownloadProgress;
            if (Event != null)
            { Event(this, new DownloadEventArgs(uiStep, dwNumberOfSteps, szStep, iError, iDone)); }
        }

        #endregion

        #region Destructor
        /// <summary>
        /// Unregisters the client first and then releases the COM connection if one was opened. Any
        /// later call that uses m_IConnection reaches a released object.
        /// </summary>
        public void Dispose()
        {
            m_cODM.UnregisterClient(m_uiClientID);
            if (m_IConnection != null) { 
                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_IConnection); 
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Registers a new ODM client under the given name, using the current thread's culture LCID
        /// as its locale. No device is opened yet.
        /// </summary>
        public DeviceConnection(String clientName)
        {
            m_cODM = new ODMClass();
            int lcid = System.Threading.Thread.CurrentThread.CurrentCulture.LCID;
            m_uiClientID = m_cODM.RegisterClient(clientName, (uint) lcid);
        }

        #endregion




        #region Method BrowseDrivers
        /// <summary>
        /// Iterator: the library's BrowseDrivers runs only when enumeration starts, and again on
        /// every new enumeration. Each driver string becomes a Driver.
        /// </summary>
        public IEnumerable<Driver> BrowseDrivers()
        {
            EnumBSTR enumDrivers = m_cODM.BrowseDrivers();
            foreach (string driver in enumDrivers)
            {
                yield return new Driver(driver);
            }
        }

        /// <summary>
        /// Holds one driver description, parsed from a comma-separated list of key=value pairs.
        /// </summary>
        public class Driver
        {
            private Dictionary<string, string> _odmDriverStringArray = new Dictionary<string, string>();

            public Driver(string odmDriverString)
            {
                // For example, "NAME=a,VENDOR=b" yields the keys NAME and VENDOR. A value that
                // contains '=' keeps only its text up to the next '=', and a piece without '='
                // throws IndexOutOfRangeException. A key that repeats throws ArgumentException
                // from Dictionary.Add.
                string[] splittedStrings = odmDriverString.Split(',');
                string[] splittedString;

                foreach (string splittedString_Title in splittedStrings)
                {
                    splittedString = splittedString_Title.Split('=');
                    _odmDriverStringArray.Add(splittedString[0], splittedString[1]);
                }
            }

            /// <summary>
            /// Returns null for keys the driver string did not contain, so every property below can
            /// be null.
            /// </summary>
            private String GetParameter(String parameter)
            {
                String result = null;
                if (_odmDriverStringArray.ContainsKey(parameter))
                {
                    result = _odmDriverStringArray[parameter];
                }
                return result;
            }

            public String CLSID
            {
                get { return GetParameter("CLSID"); }
            }
            public String NAME
            {
                get { return GetParameter("NAME"); }
            }
            public String VENDOR
            {
                get { return GetParameter("VENDOR"); }
            }
            public String VERSION
            {
                get { return GetParameter("VERSION"); }
            }
            public String DATAFMT
            {
                get { return GetParameter("DATAFMT"); }
            }
            public String CONFIGCTRL
            {
                get { return GetParameter("CONFIGCTRL"); }
            }
        }
        #endregion

        #region Method Connect
        /// <summary>
        /// Returns 0 on success, the HRESULT of a COMException, or -1 for any other failure.
        /// </summary>
        public int OpenConnection(String szDeviceID)
        {
            int iError = 0;

            try
            {
                // The id is passed as a path argument, so "dev1" becomes PATH=\dev1.
                szDeviceID = @"PATH=\" + szDeviceID;
                m_uiConn = m_cODM.OpenDeviceConnection(m_uiClientID, szDeviceID, out m_IConnection);
                // The cast checks that the new connection also supports IODMDeviceManagement,
                // which the device methods below cast to. If it throws, the result is -1 while
                // m_IConnection stays set.
                IODMDeviceManagement iDevMan = (IODMDeviceManagement)m_IConnection;
            }
            catch (System.Runtime.InteropServices.COMException e) { iError = e.ErrorCode; }
            catch (Exception) { iError = -1; }

            return iError;
        }
        #endregion

        #region Method Toggle Advise

        /// <summary>
        /// Advises when the cookie is 0 and unadvises otherwise. All exceptions are swallowed, so a
        /// failed Advise leaves the cookie at 0 and a failed Unadvise keeps the old cookie.
        /// </summary>
        public void ToggleAdvise()
        {
            try
            {
                if (m_uiCookie != 0)
                {
                    m_IConnection.Unadvise(m_uiCookie);
                    // The cookie is reset so the next call advises again.
                    m_uiCookie = 0;
                }
                else
                {
                    m_uiCookie = m_IConnection.Advise(this);
                }
            }
            catch (System.Runtime.InteropServices.COMException) { }
            catch (Exception) { }
        }

        #endregion

        #region General Device Methodes

        #region Method SetHostState
        /// <summary>
        /// Gives no result: every exception thrown by the call is swallowed, so callers cannot tell
        /// whether the state changed. GetHostState can be used to check.
        /// </summary>
        public void SetHostState(ushort usMode, uint uiTimeout)
        {
            IODMDeviceManagement iDevMng = (IODMDeviceManagement) m_IConnection;
            try { iDevMng.SetHostState(usMode, uiTimeout); }
            catch (System.Runtime.InteropServices.COMException) { } 
            catch (Exception) { }
        }
        #endregion

        #region Method GetHostState
        /// <summary>
        /// usState is 0 and szError is "OK" unless the call succeeds or fails. On failure the
        /// exception message is returned alongside the code.
        /// </summary>
        public int GetHostState(out ushort usState, out string szError)
        {
            IODMDeviceManagement iDevMng = (IODMDeviceManagement) m_IConnection;
            usState = 0;
            szError = "OK";
            int iError = 0;
            try 
            {
                usState = iDevMng.GetHostState(); 
            }
            catch (System.Runtime.InteropServices.COMException e) { iError = e.ErrorCode; szError = e.Message; }
            catch (Exception e) { iError = -1; szError = e.Message; }
            return iError;
        }
        #endregion

        #region Method ExchangeIO
        public int ExchangeIO()
        {
            return 0;
        }
        #endregion

        #region Method ReadSendData
        public int ReadSendData()
        {
            return 0;
        }

        #endregion

        #region Method ConfigDownload 
        /// <summary>
        /// Serializes the compound description to XML in memory and passes it to the stream
        /// overload.
        /// </summary>
        public int ConfigDownload(CompoundDownload compoundDownload)
        {
            System.Xml.Serialization.XmlSerializer mySerializer = new System.Xml.Serialization.XmlSerializer(typeof(CompoundDownload));
            Stream CompoundDownloadStm = new MemoryStream();
            mySerializer.Serialize(CompoundDownloadStm, compoundDownload);
            CompoundDownloadStm.Flush();
            // Rewinds the stream because the overload reads from the current position. Left at the
            // end after Serialize, the read would copy no data.
            CompoundDownloadStm.Seek(0, SeekOrigin.Begin);
            return ConfigDownload(CompoundDownloadStm);
        }

        /// <summary>
        /// Precondition: the stream is positioned at its start, since Length bytes are read from
        /// the current position.
        /// </summary>
        public int ConfigDownload(Stream compoundDownloadStm)
        {
            ODMV3Lib.IODMDeviceManagement iDevMngt = (ODMV3Lib.IODMDeviceManagement)m_IConnection;
            System.Runtime.InteropServices.UCOMIStream compoundDownloadUcom = null;
            IntPtr hGlobal = new IntPtr(0);
            // With a zero handle, CreateStreamOnHGlobal allocates new memory. fDelete true frees
            // that memory when the COM stream is released.
            CreateStreamOnHGlobal(hGlobal, true, out compoundDownloadUcom);
            Byte[] compoundDownloadbuf = new Byte[compoundDownloadStm.Length];
            compoundDownloadStm.Read(compoundDownloadbuf, 0, (int)compoundDownloadStm.Length);
            IntPtr pcbWritten = new IntPtr(0);
            compoundDownloadUcom.Write(compoundDownloadbuf, (int)compoundDownloadStm.Length, pcbWritten);

            int iError = 0;
            try
            {
                // Sends the XML as a compound download, with this object as the progress sink.
                iDevMngt.Download(DeviceConnection.ODM_DEVICE_MODE_COMPOUND_DOWNLOAD, (ODMV3Lib.IStream)compoundDownloadUcom, this);
            }
            catch (System.Runtime.InteropServices.COMException e) { iError = e.ErrorCode; }
            catch (Exception) { iError = -1; }
            return iError;
        }

        #endregion

        #region Method ResetDevice
        /// <summary>
        /// Does nothing when there is no connection. A failure is shown to the user in a message
        /// box instead of being returned.
        /// </summary>
        public void ResetDevice()
        {
            ODMV3Lib.IODMDeviceManagement iDevMngt = (ODMV3Lib.IODMDeviceManagement)m_IConnection;
            if (iDevMngt != null)
            {
                try
                {
                    iDevMngt.ResetDevice(2, 7000);
                }
                catch (Exception e) { MessageBox.Show(e.Message); }
            }
        }



        #endregion

        #region Method ConfigUpload


        /// <summary>
        /// Uploads the configuration into stm, which stays null on failure. The result codes follow
        /// the other methods.
        /// </summary>
        public int ConfigUpload(out IStream stm, out string szError)
        {
            stm = null;
            szError = "OK";
            IODMDeviceManagement iDevMng = (IODMDeviceManagement)m_IConnection;
            int iError = 0;
            try
            { iDevMng.Upload(ODM_DEVICE_MODE_CONFIGURATION, out stm, this); }
            catch (System.Runtime.InteropServices.COMException e) { iError = e.ErrorCode; szError = e.Message; }
            catch (Exception e) { iError = -1; szError = e.Message; }
            return iError;
        }

        #endregion

        #region Method FWDownloadRCX
        /// <summary>
        /// Used by ConfigDownload, FWDownloadRCX and FWDownloadRCS to copy managed bytes into a
        /// memory-backed COM IStream that Download accepts.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("OLE32.DLL")]
        static extern long CreateStreamOnHGlobal(IntPtr hGlobal, bool fDelete, out System.Runtime.InteropServices.UCOMIStream stm);
        /// <summary>
        /// Wraps the firmware file in a one-item compound download with mode FIRMWARE and sends it
        /// in compound mode. File opening and reading run outside the try, so their exceptions
        /// reach the caller instead of a result code.
        /// </summary>
        public int FWDownloadRCX(out string szError, String firmwareFileName)
        {
            szError = "OK";
            ODMV3Lib.IODMDeviceManagement iDevMngt = (ODMV3Lib.IODMDeviceManagement)m_IConnection;
            FileStream fs = File.OpenRead(firmwareFileName);
            byte[] firmwareFile = new byte[fs.Length];
            fs.Read(firmwareFile, 0, (int)fs.Length);

            Zaldato.CAL.Infrastructure.CompoundDownload compoundDownload = new Zaldato.CAL.Infrastructure.CompoundDownload();
            Zaldato.CAL.Infrastructure.CompoundItem compoundItem = new Zaldato.CAL.Infrastructure.CompoundItem();
            // A single item is used, so the XML holds exactly this file name, mode and content.
            compoundDownload.Item = new Zaldato.CAL.Infrastructure.CompoundItem[1];
            compoundItem.FileName = firmwareFileName;
            compoundItem.Mode = ODM_DEVICE_MODE_FIRMWARE;
            compoundItem.Data = firmwareFile;
            compoundDownload.Item[0] = compoundItem;
            
            System.Xml.Serialization.XmlSerializer mySerializer = new System.Xml.Serialization.XmlSerializer(typeof(Zaldato.CAL.Infrastructure.CompoundDownload));
            Stream CompoundDownloadStm = new MemoryStream();
            mySerializer.Serialize(CompoundDownloadStm, compoundDownload);
            CompoundDownloadStm.Flush();
            CompoundDownloadStm.Seek(0, SeekOrigin.Begin);

            System.Runtime.InteropServices.UCOMIStream compoundDownloadUcom = null;
            IntPtr hGlobal = new IntPtr(0);
            CreateStreamOnHGlobal(hGlobal, true, out compoundDownloadUcom);
            Byte[] compoundDownloadbuf = new Byte[CompoundDownloadStm.Length];
            CompoundDownloadStm.Read(compoundDownloadbuf, 0, (int)CompoundDownloadStm.Length);
            IntPtr pcbWritten = new IntPtr(0);
            compoundDownloadUcom.Write(compoundDownloadbuf, (int)CompoundDownloadStm.Length, pcbWritten);

            int iError = 0;
            try
            { iDevMngt.Download(DeviceConnection.ODM_DEVICE_MODE_COMPOUND_DOWNLOAD, (ODMV3Lib.IStream)compoundDownloadUcom, this); }
            catch (System.Runtime.InteropServices.COMException e) { iError = e.ErrorCode; szError = e.Message; }
            catch (Exception e) { iError = -1; szError = e.Message; }
            return iError;
        }
        #endregion

        #region Method FWDownloadRCS
        /// <summary>
        /// Unlike FWDownloadRCX, sends the raw file bytes directly in FIRMWARE mode, with no
        /// compound wrapping. File errors likewise reach the caller.
        /// </summary>
        public int FWDownloadRCS(out string szError, String firmwareFileName)
        {
            szError = "OK";
            ODMV3Lib.IODMDeviceManagement iDevMngt = (ODMV3Lib.IODMDeviceManagement)m_IConnection;
            FileStream fs = File.OpenRead(firmwareFileName);
            byte[] firmwareFile = new byte[fs.Length];
            fs.Read(firmwareFile, 0, (int)fs.Length);

            System.Runtime.InteropServices.UCOMIStream fwUcom = null;
            IntPtr hGlobal = new IntPtr(0);
            CreateStreamOnHGlobal(hGlobal, true, out fwUcom);
            IntPtr pcbWritten = new IntPtr(0);
            fwUcom.Write(firmwareFile, firmwareFile.Length, pcbWritten);

            int iError = 0;
            try
            { iDevMngt.Download(DeviceConnection.ODM_DEVICE_MODE_FIRMWARE, (ODMV3Lib.IStream)fwUcom, this); }
            catch (System.Runtime.InteropServices.COMException e) { iError = e.ErrorCode; szError = e.Message; }
            catch (Exception e) { iError = -1; szError = e.Message; }
            return iError;
        }
        #endregion

        #region Methods ReadHWOptions / ReadFWProperties / ReadRcsFWExtention

        //! Time the device may take to accept a request packet (ms).
        const uint PACKET_TIMEOUT = 5000;

        /// <summary>
        /// Asks the device for its hardware identification. The answer (RCX_HW_IDENTIFY_CNF) comes
        /// later through OnReceivePacket and RcvHwOptions, so the connection is advised here; the
        /// caller unadvises with ToggleAdvise once it has the answer.
        /// Returns 0 when the request was sent, otherwise -1 with the reason in szError.
        /// </summary>
        public int ReadHWOptions(out string szError)
        {
            return PutSystemPacket(RCX_HW_IDENTIFY_REQ, new byte[0], out szError);
        }

        /// <summary>
        /// Asks the device for the information block of one channel (the channel number as a
        /// 32-bit little-endian value). The answer (RCX_CHANNEL_INFORMATION_BLOCK_CNF) comes later
        /// through OnReceivePacket and RcvFwProperties.
        /// Returns 0 when the request was sent, otherwise -1 with the reason in szError.
        /// </summary>
        public int ReadFWProperties(byte channel, out string szError)
        {
            return PutSystemPacket(RCX_CHANNEL_INFORMATION_BLOCK_REQ, BitConverter.GetBytes((uint)channel), out szError);
        }

        /// <summary>
        /// Reads the file extension of the firmware the connected RCS device takes (e.g. "H4F").
        /// Returns 0 with the extension, otherwise -1 with the reason in szError.
        /// </summary>
        public int ReadRcsFWExtention(out string szError, out string szExtention)
        {
            // The extension is queried synchronously from the connection, yet the object is still
            // advised first if it is not already.
            szError = "OK";
            szExtention = string.Empty;
            int iError = 0;
            try
            {
                if (m_uiCookie == 0)
                {
                    ToggleAdvise();
                }
                szExtention = m_IConnection.QueryInformation("FIRMWARE_EXTENSION");
                if (string.IsNullOrEmpty(szExtention))
                {
                    szExtention = string.Empty;
                    szError = "The device did not report a firmware file extension!";
                    iError = -1;
                }
            }
            catch (Exception e) { iError = -1; szError = e.Message; }
            return iError;
        }

        /// <summary>
        /// Puts a request packet to the system channel of the device, after advising this object
        /// for the confirmation.
        /// </summary>
        int PutSystemPacket(uint uiCmd, byte[] abData, out string szError)
        {
            szError = "OK";
            int iError = 0;
            try
            {
                // Advising before PutPacket means a confirmation that arrives right after sending
                // already finds this object registered as the sink.
                if (m_uiCookie == 0)
                {
                    ToggleAdvise();
                }
                Array data = abData;
                uint uiPacketHandle = 0;
                // Only the command, the data and the timeout are set; every other routing field is
                // 0. Unlike the device-management methods, failures return -1 here, not a COM
                // error code.
                m_IConnection.PutPacket(RCX_PACKET_DEST_SYSTEM, 0, 0, 0, 0, 0, uiCmd, 0, 0, ref data, PACKET_TIMEOUT, 0, ref uiPacketHandle);
            }
            catch (Exception e) { iError = -1; szError = e.Message; }
            return iError;
        }

        #endregion

        #region Method Bootstart
        /// <summary>
        /// Passes uiCmd to the library's Bootstart and returns the state it reports. uiState stays
        /// 0 on failure.
        /// </summary>
        public int Bootstart(uint uiCmd, out uint uiState, out string szError)
        {
            szError = "OK";
            int iError = 0;
            ODMV3Lib.IODMDeviceManagement iDevMngt = (ODMV3Lib.IODMDeviceManagement)m_IConnection;
            uiState = 0;
            try
            {
                uiState = iDevMngt.Bootstart(uiCmd);
            }
            catch (System.Runtime.InteropServices.COMException e) { iError = e.ErrorCode; szError = e.Message; }
            catch (Exception e) { iError = -1; szError = e.Message; }
            return iError;
        }

        #endregion

        #endregion
    }
}
