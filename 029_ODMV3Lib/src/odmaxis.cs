/*
 * Declares the .NET view of a COM component: two enumerable collection classes, a main dual
 * interface for registering clients, browsing drivers and devices, reading and writing driver
 * configuration and opening device connections, and an IUnknown-only callback interface that the
 * component calls into. Requests go out through IODM. Results come back as BSTR strings, as
 * collection objects whose GetEnumerator turns COM enumeration into an IEnumerator, or as calls on
 * IODMCallback. IODMCallback_SinkHelper implements that callback interface by passing each call to
 * a public delegate field, so .NET code receives callbacks by setting those fields. In each
 * ComImport interface the order of the methods decides the vtable slot each call uses, so members
 * must not be reordered, inserted or removed.
 */
namespace ODMV3Lib
{
  using System;
  using System.Collections;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Creating this class with new activates the COM class registered under the Guid below.
  /// ClassInterface value 0 is ClassInterfaceType.None, so no extra class interface is generated
  /// and callers reach it through its interfaces. The extern members have no .NET body; the runtime
  /// routes each call to the COM object.
  /// </summary>
  [ClassInterface((System.Int16) 0)]
  [Guid("DA326EBC-6CE4-4DB8-9715-7B62F19A0C47")]
  [ComImport]
  public class EnumBSTRClass : IEnumBSTR, EnumBSTR
  {
    /// <summary>
    /// DispId -4 is the standard COM identifier for a new enumerator. The custom marshaler wraps
    /// the returned IEnumVARIANT in an IEnumerator, which is what lets foreach walk the collection.
    /// </summary>
    [DispId(-4)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    public extern virtual IEnumerator GetEnumerator();
    /// <summary>
    /// The .NET string is converted to a BSTR for the duration of the call and released by the
    /// marshaler afterwards.
    /// </summary>
    [DispId(2)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    public extern virtual void Add([In, MarshalAs(UnmanagedType.BStr)] string bstrItem);
  }

  /// <summary>
  /// FDual means each method can be reached both through the vtable and by DispId through
  /// IDispatch, so the declaration order and the DispIds must both match the component. No method
  /// sets PreserveSig, so a failing HRESULT from any call surfaces as a COMException, and the uint
  /// or string shown as the return value is the call's out-value.
  /// </summary>
  [Guid("1CA2C3AF-749C-48C0-9776-DE37F771EE6C")]
  [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
  [ComImport]
  public interface IODM
  {
    /// <summary>
    /// The uint result has the same type as the dwClient argument taken by OpenDeviceConnection,
    /// UnregisterClient and SetLCID.
    /// </summary>
    [DispId(1)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    uint RegisterClient([In, MarshalAs(UnmanagedType.BStr)] string bstrClientName, [In] uint lcidLanguage);
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(2)]
    [return: MarshalAs(UnmanagedType.Interface)]
    EnumBSTR BrowseDrivers();
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(3)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string BrowseDevices([In, MarshalAs(UnmanagedType.BStr)] string bstrCLSIDs, [In, MarshalAs(UnmanagedType.BStr)] string bstrBrowseInfo);
    /// <summary>
    /// Returns a uint of the same type as the argument of CancelAsyncBrowse and the first argument
    /// of IODMCallback.OnBrowseProgress. The callback object passed here is the one the component
    /// calls back on; a .NET object implementing IODMCallback is handed over through a COM callable
    /// wrapper.
    /// </summary>
    [DispId(4)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    uint BrowseDevicesAsync([In, MarshalAs(UnmanagedType.BStr)] string bstrCLSIDs, [In, MarshalAs(UnmanagedType.BStr)] string bstrBrowseInfo, [In, MarshalAs(UnmanagedType.Interface)] IODMCallback pICallback);
    [DispId(5)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    void CancelAsyncBrowse([In] uint dwBrowseHandle);
    /// <summary>
    /// The connection object comes back through the out parameter as a runtime callable wrapper,
    /// while the uint is the method's own result.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(6)]
    uint OpenDeviceConnection([In] uint dwClient, [In, MarshalAs(UnmanagedType.BStr)] string bstrDeviceID, [MarshalAs(UnmanagedType.Interface)] out ODMDeviceConnection ppIODMDevice);
    [DispId(7)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    void UnregisterClient([In] uint dwClient);
    [DispId(8)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetDriverConfiguration([In, MarshalAs(UnmanagedType.BStr)] string bstrGUID);
    [DispId(9)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string SetDriverConfiguration([In, MarshalAs(UnmanagedType.BStr)] string bstrGUID, [In, MarshalAs(UnmanagedType.BStr)] string bstrConfig);
    [DispId(10)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetInformation();
    [DispId(11)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    void SetLCID([In] uint dwClientID, [In] uint lcidLang);
  }

  /// <summary>
  /// Follows the same pattern as EnumBSTRClass, but its items are IODMQueueInfo interface pointers
  /// rather than strings. The enumerator still goes through IEnumVARIANT, so foreach yields object
  /// values that the caller casts.
  /// </summary>
  [Guid("D7B4B49A-5B9E-4C8D-9283-98B95F899FD1")]
  [ClassInterface((System.Int16) 0)]
  [ComImport]
  public class EnumQueuesClass : IEnumQueue, EnumQueues
  {
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(-4)]
    [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    public extern virtual IEnumerator GetEnumerator();
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(2)]
    public extern virtual void Add([In, MarshalAs(UnmanagedType.Interface)] IODMQueueInfo pIODMQueueInfo);
  }

  /// <summary>
  /// Redeclaring GetEnumerator with new lets it carry DispId -4 and the enumerator marshaler while
  /// still satisfying IEnumerable, so foreach works.
  /// </summary>
  [Guid("DA9E7724-C0DC-415B-8AF5-1835791F36FF")]
  [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
  [ComImport]
  public interface IEnumQueue : IEnumerable
  {
    [DispId(-4)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    new IEnumerator GetEnumerator();
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(2)]
    void Add([In, MarshalAs(UnmanagedType.Interface)] IODMQueueInfo pIODMQueueInfo);
  }

  /// <summary>
  /// InterfaceIsIUnknown means calls arrive only through the vtable, with no IDispatch and no
  /// DispIds, so the method order here is the whole binding with the component.
  /// </summary>
  [Guid("67FAB7EA-376C-45FB-B8CD-C5C27561E896")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [TypeLibType(TypeLibTypeFlags.FOleAutomation | TypeLibTypeFlags.FNonExtensible)]
  [ComImport]
  public interface IODMCallback
  {
    /// <summary>
    /// The message payload arrives as a SAFEARRAY mapped to System.Array and passed by reference.
    /// The byte values, state and handles reach the handler unchanged.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    void OnReceiveMessage([In] byte bRX, [In] byte bTX, [In] byte bNR, [In] byte bA, [In] byte bF, [In] byte bB, [In] byte bE, [In] ref Array ppSAMessage, [In] int lState, [In] uint dwMsgHandle, [In] uint dwUserHandle);
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    void OnReceivePacket([In] uint dwDestination, [In] uint dwSource, [In] uint dwDestinationId, [In] uint dwSourceId, [In] uint dwID, [In] uint dwState, [In] uint dwCmd, [In] uint dwExtension, [In] uint dwRouting, [In] ref Array ppSAData, [In] uint dwUserHandle, [In] uint dwPacketState, [In] uint dwPacketHandle);
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    void OnReceiveRawPacket([In] Guid tPacketType, [In] ref Array ppSAData, [In] uint dwUserHandle, [In] uint dwPacketState, [In] uint dwPacketHandle);
    /// <summary>
    /// hrError is marshalled as an SCODE, so it holds a raw HRESULT. For example, 0 means success,
    /// and any negative value has the severity bit set and signals failure.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    void OnProgress([In] uint dwStep, [In] uint dwNumberOfSteps, [In, MarshalAs(UnmanagedType.BStr)] string bstrStepDescr, [In, MarshalAs(UnmanagedType.Error)] int hrError, [In] int lDone);
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    void OnBrowseProgress([In] uint dwBrowseHandle, [In] uint dwDriversFinished, [In] uint dwDriversTotal, [In] uint dwDevices, [In] uint dwDevicesTotal, [In] int lDeviceValid, [In, MarshalAs(UnmanagedType.BStr)] string bstrDevice, [In] int lFinished);
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    void OnDeviceStateChange([In] uint dwNewState, [In] uint dwExtendedInfo);
  }

  /// <summary>
  /// A dual string collection interface. Add passes one BSTR, and GetEnumerator, under DispId -4,
  /// returns the COM enumerator adapted to IEnumerator.
  /// </summary>
  [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
  [Guid("D92DA016-9D34-490D-8A7A-8DCB7FA0A9A9")]
  [ComImport]
  public interface IEnumBSTR : IEnumerable
  {
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(-4)]
    [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    new IEnumerator GetEnumerator();
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(2)]
    void Add([In, MarshalAs(UnmanagedType.BStr)] string bstrItem);
  }

  /// <summary>
  /// Receives IODMCallback calls on the .NET side and hands each one to the matching delegate
  /// field. ClassInterfaceType.None means COM sees only IODMCallback. The constructor is internal,
  /// so code outside the assembly cannot create a sink but can set its public fields.
  /// </summary>
  [ClassInterface(ClassInterfaceType.None)]
  [TypeLibType(TypeLibTypeFlags.FHidden)]
  public sealed class IODMCallback_SinkHelper : IODMCallback
  {
    /// <summary>
    /// There is one delegate per callback. A null field makes the matching callback return without
    /// doing anything. Plain assignment replaces any earlier handler, while += combines handlers
    /// into one multicast delegate.
    /// </summary>
    public IODMCallback_OnReceiveMessageEventHandler m_OnReceiveMessageDelegate;
    public IODMCallback_OnReceivePacketEventHandler m_OnReceivePacketDelegate;
    public IODMCallback_OnReceiveRawPacketEventHandler m_OnReceiveRawPacketDelegate;
    public IODMCallback_OnProgressEventHandler m_OnProgressDelegate;
    public IODMCallback_OnBrowseProgressEventHandler m_OnBrowseProgressDelegate;
    public IODMCallback_OnDeviceStateChangeEventHandler m_OnDeviceStateChangeDelegate;
    public int m_dwCookie;

    /// <summary>
    /// Clears every field explicitly, so a new sink ignores every callback until a delegate is
    /// assigned.
    /// </summary>
    internal IODMCallback_SinkHelper() {
      m_dwCookie = 0;
      m_OnReceiveMessageDelegate = null;
      m_OnReceivePacketDelegate = null;
      m_OnReceiveRawPacketDelegate = null;
      m_OnProgressDelegate = null;
      m_OnBrowseProgressDelegate = null;
      m_OnDeviceStateChangeDelegate = null;
    }
    
    /// <summary>
    /// Because ppSAMessage is passed by ref, a handler that assigns a different array changes the
    /// variable seen by this method's caller. An exception thrown by the handler propagates out of
    /// this method, and when COM made the call it is returned as a failure HRESULT.
    /// </summary>
    public void OnReceiveMessage(byte bRX, byte bTX, byte bNR, byte bA, byte bF, byte bB, byte bE, ref Array ppSAMessage, int lState, uint dwMsgHandle, uint dwUserHandle)
    {
        if (m_OnReceiveMessageDelegate != null)
        {
            m_OnReceiveMessageDelegate(bRX, bTX, bNR, bA, bF, bB, bE, ref ppSAMessage, lState, dwMsgHandle, dwUserHandle);
            return;
        }
    }
    /// <summary>
    /// Forwards all thirteen values in the order the delegate declares them. With no handler set,
    /// the packet is dropped.
    /// </summary>
    public void OnReceivePacket(uint dwDestination, uint dwSource, uint dwDestinationId, uint dwSourceId, uint dwID, uint dwState, uint dwCmd, uint dwExtension, uint dwRouting, ref Array ppSAData, uint dwUserHandle, uint dwPacketState, uint dwPacketHandle)
    {
        if (m_OnReceivePacketDelegate != null)
        {
            m_OnReceivePacketDelegate(dwDestination, dwSource, dwDestinationId, dwSourceId, dwID, dwState, dwCmd, dwExtension, dwRouting, ref ppSAData, dwUserHandle, dwPacketState, dwPacketHandle);
            return;
        }
    }
    /// <summary>
    /// tPacketType arrives as a Guid value, so a handler can compare it directly with Guid
    /// constants.
    /// </summary>
    public void OnReceiveRawPacket(Guid tPacketType, ref Array ppSAData, uint dwUserHandle, uint dwPacketState, uint dwPacketHandle)
    {
        if (m_OnReceiveRawPacketDelegate != null)
        {
            m_OnReceiveRawPacketDelegate(tPacketType, ref ppSAData, dwUserHandle, dwPacketState, dwPacketHandle);
            return;
        }
    }
    /// <summary>
    /// The handler receives hrError exactly as the component sent it; no exception is raised here
    /// for a failure code.
    /// </summary>
    public void OnProgress(uint dwStep, uint dwNumberOfSteps, string bstrStepDescr, int hrError, int lDone)
    {
        if (m_OnProgressDelegate != null)
        {
            m_OnProgressDelegate(dwStep, dwNumberOfSteps, bstrStepDescr, hrError, lDone);
            return;
        }
    }
    /// <summary>
    /// The counts and flags are passed through without being checked, so any relation between
    /// finished and total values rests with the component.
    /// </summary>
    public void OnBrowseProgress(uint dwBrowseHandle, uint dwDriversFinished, uint dwDriversTotal, uint dwDevices, uint dwDevicesTotal, int lDeviceValid, string bstrDevice, int lFinished)
    {
        if (m_OnBrowseProgressDelegate != null)
        {
            m_OnBrowseProgressDelegate(dwBrowseHandle, dwDriversFinished, dwDriversTotal, dwDevices, dwDevicesTotal, lDeviceValid, bstrDevice, lFinished);
            return;
        }
    }
    /// <summary>
    /// Has the same null-check-then-forward shape as the other callbacks; with no handler the state
    /// change is ignored.
    /// </summary>
    public void OnDeviceStateChange(uint dwNewState, uint dwExtendedInfo)
    {
        if (m_OnDeviceStateChangeDelegate != null)
        {
            m_OnDeviceStateChangeDelegate(dwNewState, dwExtendedInfo);
            return;
        }
    }
  }

  /// <summary>
  /// ComVisible(false) keeps these handler types out of anything exported to COM. They only type
  /// the sink helper's fields, and their parameter attributes mirror the matching IODMCallback
  /// methods.
  /// </summary>
  [ComVisible(false)]
  public delegate void IODMCallback_OnProgressEventHandler([In] uint dwStep, [In] uint dwNumberOfSteps, [In, MarshalAs(UnmanagedType.BStr)] string bstrStepDescr, [In, MarshalAs(UnmanagedType.Error)] int hrError, [In] int lDone);

  /// <summary>
  /// lDeviceValid and lFinished stay ints, as in IODMCallback, and the sink does not interpret
  /// them.
  /// </summary>
  [ComVisible(false)]
  public delegate void IODMCallback_OnBrowseProgressEventHandler([In] uint dwBrowseHandle, [In] uint dwDriversFinished, [In] uint dwDriversTotal, [In] uint dwDevices, [In] uint dwDevicesTotal, [In] int lDeviceValid, [In, MarshalAs(UnmanagedType.BStr)] string bstrDevice, [In] int lFinished);

  /// <summary>
  /// Matches IODMCallback.OnDeviceStateChange and receives both uint values unchanged.
  /// </summary>
  [ComVisible(false)]
  public delegate void IODMCallback_OnDeviceStateChangeEventHandler([In] uint dwNewState, [In] uint dwExtendedInfo);
}
