/*
 * Wraps an ODM COM server for one client and one device connection. The constructor registers a
 * client under a name and locale ID, and Connection then opens a device by access path, storing
 * the connection interface. Most device methods cast that interface to IODMDeviceManagement, so
 * Connection must succeed before they are called. Many COM failures become return codes: a
 * COMException gives its HRESULT and any other exception gives -1. Event delivery goes through one
 * ODMCallback built from the dispatcher delegate, which is both advised by ToggleAdvise and passed
 * to downloads. Dispose unregisters the client and releases the connection object.
 */
using System;
using System.Runtime.InteropServices;
using ODMV3Lib;
using System.IO;
using System.Threading;
using System.Collections.Generic;

namespace Zaldato.Net.ODMV3
{
  public class ODMDeviceConnection : IDisposable
  {
    /// <summary>
    /// With a zero handle the call allocates a new memory block, and fDelete true frees that block
    /// when the stream is released.
    /// </summary>
    [DllImport("OLE32.DLL")]
    static extern int CreateStreamOnHGlobal(IntPtr hGlobal, bool fDelete,
                                              ref System.Runtime.InteropServices.ComTypes.IStream stm);

    /// <summary>
    /// The dispatcher delegate is handed to the ODMCallback, and an lcid of 0 means the current
    /// thread culture is used.
    /// </summary>
    public ODMDeviceConnection(string clientName, string deviceAccessPath, Action<Action> dispatcherFunc, int lcid = 0)
    {
      this.odmCallback = new ODMCallback(dispatcherFunc);

      DeviceAccessPath = deviceAccessPath;
      m_cODM = new ODMClass();
      // For example, a thread culture of en-US gives LCID 1033, which is passed as the client's
      // locale.
      if (lcid == 0) lcid = Thread.CurrentThread.CurrentCulture.LCID;
      // The returned client ID is needed later by OpenDeviceConnection and UnregisterClient.
      m_uiClientID = m_cODM.RegisterClient(clientName, (uint)lcid);
    }


    public const uint ODM_DEVICE_MODE_NONE = 0;                         ///< not in host mode
    public const uint ODM_DEVICE_MODE_FIRMWARE = 1;                     ///< device is is firmware host mode
    public const uint ODM_DEVICE_MODE_CONFIGURATION = 2;                ///< device is is configuration host mode

    public const uint RCX_PACKET_DEST_SYSTEM                        = ( 0x00000000 );
    public const uint RCX_HW_IDENTIFY_REQ                           = ( 0x00001EB8 );
    /// <summary>
    /// Each confirmation code is its request code plus one.
    /// </summary>
    public const uint RCX_HW_IDENTIFY_CNF                           = ( RCX_HW_IDENTIFY_REQ + 1 );
    public const uint RCX_CHANNEL_INFORMATION_BLOCK_REQ             = ( 0x00001E34 );
    public const uint RCX_CHANNEL_INFORMATION_BLOCK_CNF             = ( RCX_CHANNEL_INFORMATION_BLOCK_REQ + 1 );

    public string DeviceAccessPath { get; set; }
    public ODMV3Lib.ODMDeviceConnection IConnection
    {
      get { return m_IConnection; }
    }

    public IODMCallbackInterop OdmCallback
    {
      get { return odmCallback; }
    }

    private ODMV3Lib.ODMDeviceConnection m_IConnection;
    uint m_uiClientID;
    uint m_uiConn;
    bool m_fDisposed;
    /// <summary>
    /// Zero means no advise registration is active, and ToggleAdvise uses this as its on/off state.
    /// </summary>
    uint m_uiCookie;
    ODMV3Lib.ODM m_cODM;
    ODMCallback odmCallback;
    private bool disposedODMDeviceConnection;

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    ~ODMDeviceConnection()
    {
      Dispose(false);
    }

    /// <summary>
    /// The flag makes repeated calls no-ops, whether they come from Dispose or the finalizer.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (!this.disposedODMDeviceConnection)
      {
        m_cODM.UnregisterClient(m_uiClientID);
        if (this.m_IConnection != null)
        {
          Marshal.ReleaseComObject(this.m_IConnection);
        }
      }

      this.disposedODMDeviceConnection = true;
    }

    /// <summary>
    /// Any exception yields an empty string, so callers cannot tell a failure from an empty
    /// configuration.
    /// </summary>
    public string GetDriverConfiguration( ODMDriverInfo driver )
    {
      try
      {
        return m_cODM.GetDriverConfiguration( driver.CLSID );
      }
      catch ( Exception )
      {}
      return string.Empty;
    }

    public ODMInformation GetInformation()
    {
      return new ODMInformation( m_cODM.GetInformation() );
    }

    /// <summary>
    /// As an iterator, it calls the COM BrowseDrivers only when enumeration starts, and it wraps
    /// each returned string in an ODMDriverInfo.
    /// </summary>
    public IEnumerable<ODMDriverInfo> BrowseDrivers()
    {
      var enumDrivers = m_cODM.BrowseDrivers();
      foreach (string driver in enumDrivers)
      {
        yield return new ODMDriverInfo( driver );
      }
    }

    public string BrowseDevices( string clsids, string browseInfo)
    {
      return m_cODM.BrowseDevices(clsids, browseInfo);
    }

    /// <summary>
    /// Returns 0 on success. The access path gets a "PATH=\" prefix, so "abc" is opened as
    /// "PATH=\abc".
    /// </summary>
    public int Connection()
    {
      int retVal = 0;

      try
      {
        m_uiConn = m_cODM.OpenDeviceConnection(m_uiClientID,
                                                       "PATH=\\" + DeviceAccessPath,
                                                       out m_IConnection);

        IODMDeviceManagement iDeviceManagement = (IODMDeviceManagement)this.m_IConnection;

      }
      catch ( COMException e )
      {
        retVal = e.ErrorCode;
      }
      catch ( Exception )
      {
        retVal = -1;
      }

      return retVal;
    }

    /// <summary>
    /// Calling this once subscribes the callback and calling it again unsubscribes it. If a call
    /// throws, the error is swallowed and the cookie keeps its previous value.
    /// </summary>
    public void ToggleAdvise()
    {
      try
      {
        if ( 0 != m_uiCookie )
        {
          m_IConnection.Unadvise( m_uiCookie );
          m_uiCookie = 0;
        }
        else
        {
          m_uiCookie = m_IConnection.Advise( this.odmCallback );
        }
      }
      catch ( COMException )
      {}
      catch ( Exception )
      {}

    }




    /// <summary>
    /// All exceptions are swallowed, so the caller gets no sign of whether the state changed.
    /// </summary>
    public void SetHostState(ushort usMode, uint uiTimeout)
    {
      IODMDeviceManagement iDeviceManagement = (IODMDeviceManagement)this.m_IConnection;

      try
      {
        iDeviceManagement.SetHostState(usMode, uiTimeout);
      }
      catch ( COMException )
      {}
      catch ( Exception )
      {}
    }

    /// <summary>
    /// szError stays "OK" on success, or holds the exception message alongside a nonzero return
    /// code.
    /// </summary>
    public int GetHostState(out ushort usState, out string szError)
    {
      IODMDeviceManagement iDeviceManagement = (IODMDeviceManagement)this.m_IConnection;
      usState = 0;
      szError = "OK";

      int retVal = 0;

      try
      {
        usState = iDeviceManagement.GetHostState();
      }
      catch ( COMException e )
      {
          retVal = e.ErrorCode;
          szError = e.Message;
      }
      catch ( Exception e )
      {
          retVal = -1;
          szError = e.Message;
      }

      return retVal;
    }

    public int ExchangeIO()
    {
      return 0;
    }

    public int ReadSendData()
    {
      return 0;
    }

    /// <summary>
    /// Copies the whole array into a memory-backed COM stream, commits it, and downloads it with
    /// the shared callback.
    /// </summary>
    public int ConfigDownload(byte[] configData)
    {
      IODMDeviceManagement iDeviceManagement = (IODMDeviceManagement)this.m_IConnection;

      System.Runtime.InteropServices.ComTypes.IStream iStream = null;

      //create stream objects from bytes
      IntPtr hgbl = new System.IntPtr(0);
      CreateStreamOnHGlobal(hgbl, true, ref iStream);
      IntPtr bytesWritten = new System.IntPtr(0);
      // A zero pcbWritten pointer tells IStream.Write not to report the byte count.
      iStream.Write(configData, configData.Length, bytesWritten);
      iStream.Commit(0);

      int retVal = 0;
      try
      {
        iDeviceManagement.Download(2, (ODMV3Lib.IStream)iStream, odmCallback);
      }
      catch (COMException e)
      {
        retVal = e.ErrorCode;
      }
      catch (Exception )
      {
        retVal = -1;
      }

      return retVal;
    }

    public int ConfigDownload(Stream compoundDownloadStm)
    {
      IODMDeviceManagement iDeviceManagement = (IODMDeviceManagement)m_IConnection;

      System.Runtime.InteropServices.ComTypes.IStream iStream = null;

      //create stream objects from bytes
      IntPtr hgbl = new System.IntPtr(0);
      CreateStreamOnHGlobal(hgbl, true, ref iStream);
      // The buffer is sized to the full stream length and reading starts from position 0. The loop
      // fills the buffer until Read returns 0, and only the bytes actually read are written.
      byte[] bytes = new byte[compoundDownloadStm.Length];
      compoundDownloadStm.Position = 0;
      int read = 0;
      while (read < bytes.Length)
      {
        int n = compoundDownloadStm.Read(bytes, read, bytes.Length - read);
        if (n == 0) break;
        read += n;
      }
      IntPtr bytesWritten = new System.IntPtr(0);
      iStream.Write(bytes, read, bytesWritten);

      int retVal = 0;
      try
      {
        iDeviceManagement.Download(100, (ODMV3Lib.IStream)iStream, odmCallback);
      }
      catch (COMException e)
      {
        retVal = e.ErrorCode;
      }
      catch (Exception)
      {
        retVal = -1;
      }

      return retVal;
    }

    /// <summary>
    /// A cast of null yields null, so the reset is skipped when no connection has been opened.
    /// </summary>
    public void ResetDevice()
    {
      var iDeviceManagement = (IODMDeviceManagement)m_IConnection;
      if (iDeviceManagement != null)
        iDeviceManagement.ResetDevice(2, 7000);
    }

    public int Download(out string szError, string firmwareFileName)
    {
      szError = "OK";
      int retVal = 0;

      return retVal;
    }

    /// <summary>
    /// Returns 0 with the device state in uiState. On failure it returns the HRESULT or -1, with
    /// the exception message in szError.
    /// </summary>
    public int Bootstart(uint uiCmd, out uint uiState, out string szError)
    {
      szError = "OK";
      int retVal = 0;

      IODMDeviceManagement iDeviceManagement = (IODMDeviceManagement)this.m_IConnection;
      uiState = 0;

      try
      {
        uiState = iDeviceManagement.Bootstart(uiCmd);
      }
      catch ( COMException e )
      {
          retVal = e.ErrorCode;
          szError = e.Message;
      }
      catch ( Exception e )
      {
          retVal = -1;
          szError = e.Message;
      }

      return retVal;
    }
  }
}
