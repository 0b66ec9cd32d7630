namespace Zaldato.Net.ENDevCfgCtrl.Views
{
  using System;
  using System.Collections.Generic;
  using System.Windows;

  using EnDevCfgInterfaceLib;

  /// <summary>
  /// Thw view for the "ENDevCtrl" control.
  /// </summary>
  public partial class ENDevCtrlView : IDisposable
  {
    #region Fields

    /// <summary>
    /// Default value for the IP address.
    /// </summary>
    private static IList<byte> defaultIP = new byte[1];

    /// <summary>
    /// Default value for the communication protocol.
    /// </summary>
    private static uint defaultProtocol = 0;
    
    /// <summary>
    /// The scan timeout in ms.
    /// </summary>
    private const uint ScanTimeOut = 5000;

    /// <summary>
    /// The index of the selected device. (-1 as default means no device is selected.)
    /// </summary>
    private static int selectedDevice = -1;

    /// <summary>
    /// Holds the parent window.
    /// </summary>
    private Window parentWindow;

    /// <summary>
    /// Holds the instance to the ethernet device config control.
    /// </summary>
    private IEthDevConfControl2 ethernetDeviceConfigControl;

    /// <summary>
    /// Indicates whether the control was loaded at least once or not.
    /// </summary>
    private static bool loadedOnce = false;

    /// <summary>
    /// Indicates whether the object ENDevCtrlView was disposed or not.
    /// </summary>
    private bool disposedENDevCtrlView = false;

    #endregion // Fields

    #region Dependency Properties

    /// <summary>
    /// IP address Dependency Property.
    /// </summary>
    public static readonly DependencyProperty IPAddressProperty =
        DependencyProperty.Register("IPAddress", typeof(IList<byte>), typeof(ENDevCtrlView),
            new FrameworkPropertyMetadata(defaultIP, new PropertyChangedCallback(OnIPAddressChanged)));

    /// <summary>
    /// IP address Changed Event.
    /// </summary>
    public static readonly RoutedEvent IPAddressChangedEvent =
        EventManager.RegisterRoutedEvent("IPAddressChanged", RoutingStrategy.Bubble,
                                         typeof(RoutedPropertyChangedEventHandler<IList<byte>>), typeof(ENDevCtrlView));

    /// <summary>
    /// IP address change callback.
    /// </summary>
    /// <param name="obj">The object.</param>
    /// <param name="args">The event arguments.</param>
    private static void OnIPAddressChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
    {
      // Registered with this class as owner, so the sender is expected to be an ENDevCtrlView. The
      // same callback pattern repeats for each property below.
      ENDevCtrlView control = (ENDevCtrlView)obj;

      // WPF calls this only when the new value differs from the old one. For IList<byte> that is a
      // reference comparison, so each fresh array raises the event even when its bytes are
      // unchanged.
      RoutedPropertyChangedEventArgs<IList<byte>> eventArgs =
        new RoutedPropertyChangedEventArgs<IList<byte>>((IList<byte>)args.OldValue,
                                                        (IList<byte>)args.NewValue, IPAddressChangedEvent);

      control.OnIPAddressChanged(eventArgs);
    }

    /// <summary>
    /// Raises the IPAddressChanged event.
    /// </summary>
    /// <param name="args">RoutedPropertyChangedEventArgs containing event data for the event.</param>
    protected virtual void OnIPAddressChanged(RoutedPropertyChangedEventArgs<IList<byte>> args)
    {
      // The event is registered as Bubble, so it travels from this control up through its
      // ancestors.
      RaiseEvent(args);
    }

    /// <summary>
    /// Occurs when IP address changed.
    /// </summary>
    public event RoutedPropertyChangedEventHandler<IList<byte>> IPAddressChanged
    {
      add
      {
        AddHandler(IPAddressChangedEvent, value);
      }
      remove
      {
        RemoveHandler(IPAddressChangedEvent, value);
      }
    }

    /// <summary>
    /// Gets or sets the IP address.
    /// </summary>
    public IList<byte> IPAddress
    {
      get
      {
        // Until a value is set, this returns the default array. That array holds one byte and is
        // the same instance for IPAddress, SubNetMask and Gateway on every control.
        return (IList<byte>)GetValue(IPAddressProperty);
      }
      set
      {
        // SelectDevice writes through this setter. Such a local write replaces a OneWay binding on
        // the property, while a TwoWay binding keeps working and passes the value on to its
        // source.
        SetValue(IPAddressProperty, value);
      }
    }

    /// <summary>
    /// Subnet mask Dependency Property.
    /// </summary>
    public static readonly DependencyProperty SubNetMaskProperty =
        DependencyProperty.Register("SubNetMask", typeof(IList<byte>),
            typeof(ENDevCtrlView), new FrameworkPropertyMetadata(defaultIP,
                new PropertyChangedCallback(OnSubNetMaskChanged)));

    /// <summary>
    /// Subnet mask Changed Event.
    /// </summary>
    public static readonly RoutedEvent SubNetMaskChangedEvent =
        EventManager.RegisterRoutedEvent("SubNetMaskChanged", RoutingStrategy.Bubble,
                                         typeof(RoutedPropertyChangedEventHandler<IList<byte>>), typeof(ENDevCtrlView));

    /// <summary>
    /// SubNetMask changed property call back.
    /// </summary>
    /// <param name="obj">The object.</param>
    /// <param name="args">The event arguments.</param>
    private static void OnSubNetMaskChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
    {
      ENDevCtrlView control = (ENDevCtrlView)obj;

      RoutedPropertyChangedEventArgs<IList<byte>> eventArgs =
        new RoutedPropertyChangedEventArgs<IList<byte>>((IList<byte>)args.OldValue,
                                                        (IList<byte>)args.NewValue, SubNetMaskChangedEvent);

      control.OnSubNetMaskChanged(eventArgs);
    }

    /// <summary>
    /// Raises the SubNetMaskChanged event.
    /// </summary>
    /// <param name="args">RoutedPropertyChangedEventArgs containing event data for the event.</param>
    protected virtual void OnSubNetMaskChanged(RoutedPropertyChangedEventArgs<IList<byte>> args)
    {
      RaiseEvent(args);
    }

    /// <summary>
    /// Occurs when subnet mask changed.
    /// </summary>
    public event RoutedPropertyChangedEventHandler<IList<byte>> SubNetMaskChanged
    {
      add
      {
        AddHandler(SubNetMaskChangedEvent, value);
      }
      remove
      {
        RemoveHandler(SubNetMaskChangedEvent, value);
      }
    }

    /// <summary>
    /// Gets or sets the subnet mask.
    /// </summary>
    public IList<byte> SubNetMask
    {
      get
      {
        return (IList<byte>)GetValue(SubNetMaskProperty);
      }
      set
      {
        SetValue(SubNetMaskProperty, value);
      }
    }

    /// <summary>
    /// Gateway Dependency Property.
    /// </summary>
    public static readonly DependencyProperty GatewayProperty =
        DependencyProperty.Register("Gateway", typeof(IList<byte>), typeof(ENDevCtrlView), new FrameworkPropertyMetadata(
            defaultIP, new PropertyChangedCallback(OnGatewayChanged)));

    /// <summary>
    /// Gateway Changed Event.
    /// </summary>
    public static readonly RoutedEvent GatewayChangedEvent =
        EventManager.RegisterRoutedEvent("GatewayChanged", RoutingStrategy.Bubble,
                                         typeof(RoutedPropertyChangedEventHandler<IList<byte>>), typeof(ENDevCtrlView));

    /// <summary>
    /// Gateway changed property call back.
    /// </summary>
    /// <param name="obj">The object.</param>
    /// <param name="args">The event arguments.</param>
    private static void OnGatewayChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
    {
      ENDevCtrlView control = (ENDevCtrlView)obj;

      RoutedPropertyChangedEventArgs<IList<byte>> eventArgs =
        new RoutedPropertyChangedEventArgs<IList<byte>>((IList<byte>)args.OldValue,
                                                        (IList<byte>)args.NewValue, GatewayChangedEvent);

      control.OnGatewayChanged(eventArgs);
    }

    /// <summary>
    /// Raises the GatewayChanged event.
    /// </summary>
    /// <param name="args">RoutedPropertyChangedEventArgs containing event data for the event.</param>
    protected virtual void OnGatewayChanged(RoutedPropertyChangedEventArgs<IList<byte>> args)
    {
      RaiseEvent(args);
    }

    /// <summary>
    /// Occurs when gateway changed.
    /// </summary>
    public event RoutedPropertyChangedEventHandler<IList<byte>> GatewayChanged
    {
      add
      {
        AddHandler(GatewayChangedEvent, value);
      }
      remove
      {
        RemoveHandler(GatewayChangedEvent, value);
      }
    }

    /// <summary>
    /// Gets or sets the gateway.
    /// </summary>
    public IList<byte> Gateway
    {
      get
      {
        return (IList<byte>)GetValue(GatewayProperty);
      }
      set
      {
        SetValue(GatewayProperty, value);
      }
    }

    /// <summary>
    /// Enum of communication protocols.
    /// </summary>
    public enum UsedProtocols : uint
    {
      /// <summary>
      /// NetIdent protocol.
      /// </summary>
      NetIdent = 1,

      /// <summary>
      /// DCP protocol.
      /// </summary>
      DCP = 2,

      /// <summary>
      /// NetIdent or DCP protocol.
      /// </summary>
      NetIdent_and_DCP = 3
    }

    /// <summary>
    /// UsedProtocols Dependency Property.
    /// </summary>
    public static readonly DependencyProperty UsedProtocolProperty =
        DependencyProperty.Register("UsedProtocol", typeof(UsedProtocols), typeof(ENDevCtrlView),
            new FrameworkPropertyMetadata(UsedProtocols.NetIdent_and_DCP,
                new PropertyChangedCallback(OnUsedProtocolChanged)));

    /// <summary>
    /// UsedProtocols Changed Event.
    /// </summary>
    public static readonly RoutedEvent UsedProtocolChangedEvent =
        EventManager.RegisterRoutedEvent("UsedProtocolChanged", RoutingStrategy.Bubble,
                                         typeof(RoutedPropertyChangedEventHandler<UsedProtocols>),
                                         typeof(ENDevCtrlView));

    /// <summary>
    /// Gets or sets the used protocol.
    /// </summary>
    public UsedProtocols UsedProtocol
    {
      get
      {
        // Defaults to NetIdent_and_DCP. The value is copied to the COM control once, during the
        // first load, before the scan starts.
        return (UsedProtocols)GetValue(UsedProtocolProperty);
      }
      set
      {
        SetValue(UsedProtocolProperty, value);
      }
    }

    /// <summary>
    /// UsedProtocol changed property call back.
    /// </summary>
    /// <param name="obj">The object.</param>
    /// <param name="args">The event arguments.</param>
    private static void OnUsedProtocolChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
    {
      ENDevCtrlView control = (ENDevCtrlView)obj;
      
      RoutedPropertyChangedEventArgs<UsedProtocols> eventArgs =
        new RoutedPropertyChangedEventArgs<UsedProtocols>((UsedProtocols)args.OldValue,
                                                          (UsedProtocols)args.NewValue, UsedProtocolChangedEvent);

      control.OnUsedProtocolChanged(eventArgs);
    }

    /// <summary>
    /// Raises the UsedProtocolChanged event.
    /// </summary>
    /// <param name="args">RoutedPropertyChangedEventArgs containing event data for the event.</param>
    protected virtual void OnUsedProtocolChanged(RoutedPropertyChangedEventArgs<UsedProtocols> args)
    {
      RaiseEvent(args);
    }

    /// <summary>
    /// Occurs when used protocol changed.
    /// </summary>
    public event RoutedPropertyChangedEventHandler<UsedProtocols> UsedProtocolChanged
    {
      add
      {
        AddHandler(UsedProtocolChangedEvent, value);
      }
      remove
      {
        RemoveHandler(UsedProtocolChangedEvent, value);
      }
    }

    /// <summary>
    /// IsScanActive Dependency Property.
    /// </summary>
    public static readonly DependencyProperty IsScanActiveProperty =
        DependencyProperty.Register("IsScanActive", typeof(bool),
            typeof(ENDevCtrlView), new FrameworkPropertyMetadata(false,
                new PropertyChangedCallback(OnIsScanActiveChanged)));

    /// <summary>
    /// IsScanActive Changed Event.
    /// </summary>
    public static readonly RoutedEvent IsScanActiveChangedEvent =
        EventManager.RegisterRoutedEvent("IsScanActiveChanged", RoutingStrategy.Bubble,
                                         typeof(RoutedPropertyChangedEventHandler<Boolean>), typeof(ENDevCtrlView));

    /// <summary>
    /// Gets or sets a value indicating whether the scan is active.
    /// </summary>
    public bool IsScanActive
    {
      get
      {
        // Set by the ScanProgress handler and cleared at 100 percent or on a device selection. If
        // it is already true at first load, no scan is started.
        return (bool)GetValue(IsScanActiveProperty);
      }
      set
      {
        SetValue(IsScanActiveProperty, value);
      }
    }


    /// <summary>
    /// IsScanActive changed property call back.
    /// </summary>
    /// <param name="obj">The object.</param>
    /// <param name="args">The event arguments.</param>
    private static void OnIsScanActiveChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
    {
      ENDevCtrlView control = (ENDevCtrlView)obj;
      
      RoutedPropertyChangedEventArgs<Boolean> eventArgs =
        new RoutedPropertyChangedEventArgs<Boolean>((Boolean)args.OldValue,
                                                    (Boolean)args.NewValue, IsScanActiveChangedEvent);

      control.OnIsScanActiveChanged(eventArgs);
    }

    /// <summary>
    /// Raises the IsScanActiveChanged event.
    /// </summary>
    /// <param name="args">RoutedPropertyChangedEventArgs containing event data for the event.</param>
    protected virtual void OnIsScanActiveChanged(RoutedPropertyChangedEventArgs<Boolean> args)
    {
      RaiseEvent(args);
    }

    /// <summary>
    /// Occurs when IsScanActive changed.
    /// </summary>
    public event RoutedPropertyChangedEventHandler<Boolean> IsScanActiveChanged
    {
      add
      {
        AddHandler(IsScanActiveChangedEvent, value);
      }
      remove
      {
        RemoveHandler(IsScanActiveChangedEvent, value);
      }
    }

    /// <summary>
    /// IsDeviceSelected Dependency Property.
    /// </summary>
    public static readonly DependencyProperty IsDeviceSelectedProperty =
        DependencyProperty.Register("IsDeviceSelected", typeof(Boolean),
            typeof(ENDevCtrlView), new FrameworkPropertyMetadata(false,
                new PropertyChangedCallback(OnIsDeviceSelectedChanged)));

    /// <summary>
    /// IsDeviceSelected changed Event.
    /// </summary>
    public static readonly RoutedEvent IsDeviceSelectedChangedEvent =
        EventManager.RegisterRoutedEvent("IsDeviceSelectedChanged", RoutingStrategy.Bubble,
                                         typeof(RoutedPropertyChangedEventHandler<Boolean>), typeof(ENDevCtrlView));

    /// <summary>
    /// Gets or sets a value indicating whether a device is selected.
    /// </summary>
    public bool IsDeviceSelected
    {
      get
      {
        // Stays true across later selections, so IsDeviceSelectedChanged fires only when the value
        // switches between true and false. Per-device changes show up in the address, name and
        // protocol events.
        return (bool)GetValue(IsDeviceSelectedProperty);
      }
      set
      {
        SetValue(IsDeviceSelectedProperty, value);
      }
    }

    /// <summary>
    /// IsDeviceSelected changed property call back.
    /// </summary>
    /// <param name="obj">The object.</param>
    /// <param name="args">The event arguments.</param>
    private static void OnIsDeviceSelectedChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
    {
      ENDevCtrlView control = (ENDevCtrlView)obj;

      RoutedPropertyChangedEventArgs<Boolean> eventArgs =
        new RoutedPropertyChangedEventArgs<Boolean>((Boolean)args.OldValue,
                                                    (Boolean)args.NewValue, IsDeviceSelectedChangedEvent);

      control.OnIsDeviceSelectedChanged(eventArgs);
    }

    /// <summary>
    /// Raises the IsDeviceSelectedChanged event.
    /// </summary>
    /// <param name="args">RoutedPropertyChangedEventArgs containing event data for the event.</param>
    protected virtual void OnIsDeviceSelectedChanged(RoutedPropertyChangedEventArgs<Boolean> args)
    {
      RaiseEvent(args);
    }

    /// <summary>
    /// Occurs when IsDeviceSelected changed.
    /// </summary>
    public event RoutedPropertyChangedEventHandler<Boolean> IsDeviceSelectedChanged
    {
      add
      {
        AddHandler(IsDeviceSelectedChangedEvent, value);
      }
      remove
      {
        RemoveHandler(IsDeviceSelectedChangedEvent, value);
      }
    }

    /// <summary>
    /// OCX Dependency Property.
    /// </summary>
    public static readonly DependencyProperty OCXProperty =
        DependencyProperty.Register("OCX", typeof(AxEthernetDeviceConfigLib.AxEthernetDeviceConfig),
            typeof(ENDevCtrlView), new FrameworkPropertyMetadata(null,
                new PropertyChangedCallback(OnOCXChanged)));

    /// <summary>
    /// OCX Changed Event.
    /// </summary>
    public static readonly RoutedEvent OCXChangedEvent =
        EventManager.RegisterRoutedEvent("OCXChanged", RoutingStrategy.Bubble,
                                         typeof(RoutedPropertyChangedEventHandler<AxEthernetDeviceConfigLib.AxEthernetDeviceConfig>), typeof(ENDevCtrlView));

    /// <summary>
    /// OCX changed property call back.
    /// </summary>
    /// <param name="obj">The object.</param>
    /// <param name="args">The event arguments.</param>
    private static void OnOCXChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
    {
      ENDevCtrlView control = (ENDevCtrlView)obj;

      RoutedPropertyChangedEventArgs<AxEthernetDeviceConfigLib.AxEthernetDeviceConfig> eventArgs =
        new RoutedPropertyChangedEventArgs<AxEthernetDeviceConfigLib.AxEthernetDeviceConfig>((AxEthernetDeviceConfigLib.AxEthernetDeviceConfig)args.OldValue,
                                                    (AxEthernetDeviceConfigLib.AxEthernetDeviceConfig)args.NewValue, OCXChangedEvent);

      control.OnOCXChanged(eventArgs);
    }

    /// <summary>
    /// Raises the OCXChanged event.
    /// </summary>
    /// <param name="args">RoutedPropertyChangedEventArgs containing event data for the event.</param>
    protected virtual void OnOCXChanged(RoutedPropertyChangedEventArgs<AxEthernetDeviceConfigLib.AxEthernetDeviceConfig> args)
    {
      RaiseEvent(args);
    }

    /// <summary>
    /// Occurs when OCX changed.
    /// </summary>
    public event RoutedPropertyChangedEventHandler<AxEthernetDeviceConfigLib.AxEthernetDeviceConfig> OCXChanged
    {
      add
      {
        AddHandler(OCXChangedEvent, value);
      }
      remove
      {
        RemoveHandler(OCXChangedEvent, value);
      }
    }

    /// <summary>
    /// Gets or sets the OCX.
    /// </summary>
    public AxEthernetDeviceConfigLib.AxEthernetDeviceConfig OCX
    {
      get
      {
        // Defaults to null and must be assigned before the host loads. Dispose disposes the
        // control and sets this back to null, which raises OCXChanged.
        return (AxEthernetDeviceConfigLib.AxEthernetDeviceConfig)GetValue(OCXProperty);
      }
      set
      {
        SetValue(OCXProperty, value);
      }
    }

    /// <summary>
    /// Mac address Dependency Property.
    /// </summary>
    public static readonly DependencyProperty MacAddressProperty =
        DependencyProperty.Register("MacAddress", typeof(string),
            typeof(ENDevCtrlView), new FrameworkPropertyMetadata(string.Empty,
                new PropertyChangedCallback(OnMacAddressChanged)));

    /// <summary>
    /// MacAddress Changed Event.
    /// </summary>
    public static readonly RoutedEvent MacAddressChangedEvent =
        EventManager.RegisterRoutedEvent("MacAddressChanged", RoutingStrategy.Bubble,
                                         typeof(RoutedPropertyChangedEventHandler<string>), typeof(ENDevCtrlView));

    /// <summary>
    /// Mac address changed property call back.
    /// </summary>
    /// <param name="obj">The object.</param>
    /// <param name="args">The event arguments.</param>
    private static void OnMacAddressChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
    {
      ENDevCtrlView control = (ENDevCtrlView)obj;

      RoutedPropertyChangedEventArgs<string> eventArgs =
        new RoutedPropertyChangedEventArgs<string>((string)args.OldValue,
                                                   (string)args.NewValue, MacAddressChangedEvent);

      control.OnMacAddressChanged(eventArgs);
    }

    /// <summary>
    /// Raises the MacAddressChanged event.
    /// </summary>
    /// <param name="args">RoutedPropertyChangedEventArgs containing event data for the event.</param>
    protected virtual void OnMacAddressChanged(RoutedPropertyChangedEventArgs<string> args)
    {
      RaiseEvent(args);
    }

    /// <summary>
    /// Occurs when MacAddress changed.
    /// </summary>
    public event RoutedPropertyChangedEventHandler<string> MacAddressChanged
    {
      add
      {
        AddHandler(MacAddressChangedEvent, value);
      }
      remove
      {
        RemoveHandler(MacAddressChangedEvent, value);
      }
    }

    /// <summary>
    /// Gets or sets the MAC address.
    /// </summary>
    public string MacAddress
    {
      get
      {
        // Holds the string exactly as the COM control reports it. Assigning an equal string raises
        // no change event.
        return (string)GetValue(MacAddressProperty);
      }
      set
      {
        SetValue(MacAddressProperty, value);
      }
    }

    /// <summary>
    /// Device Name Dependency Property.
    /// </summary>
    public static readonly DependencyProperty DeviceNameProperty =
        DependencyProperty.Register("DeviceName", typeof(string),
            typeof(ENDevCtrlView), new FrameworkPropertyMetadata(string.Empty,
                new PropertyChangedCallback(OnDeviceNameChanged)));

    /// <summary>
    /// DeviceName Changed Event.
    /// </summary>
    public static readonly RoutedEvent DeviceNameChangedEvent =
        EventManager.RegisterRoutedEvent("DeviceNameChanged", RoutingStrategy.Bubble,
                                         typeof(RoutedPropertyChangedEventHandler<string>), typeof(ENDevCtrlView));

    /// <summary>
    /// Device name changed property call back.
    /// </summary>
    /// <param name="obj">The object.</param>
    /// <param name="args">The event arguments.</param>
    private static void OnDeviceNameChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
    {
      ENDevCtrlView control = (ENDevCtrlView)obj;
      
      RoutedPropertyChangedEventArgs<string> eventArgs =
        new RoutedPropertyChangedEventArgs<string>((string)args.OldValue,
                                                   (string)args.NewValue, DeviceNameChangedEvent);

      control.OnDeviceNameChanged(eventArgs);
    }

    /// <summary>
    /// Raises the DeviceNameChanged event.
    /// </summary>
    /// <param name="args">RoutedPropertyChangedEventArgs containing event data for the event.</param>
    protected virtual void OnDeviceNameChanged(RoutedPropertyChangedEventArgs<string> args)
    {
      RaiseEvent(args);
    }

    /// <summary>
    /// Occurs when DeviceName changed.
    /// </summary>
    public event RoutedPropertyChangedEventHandler<string> DeviceNameChanged
    {
      add
      {
        AddHandler(DeviceNameChangedEvent, value);
      }
      remove
      {
        RemoveHandler(DeviceNameChangedEvent, value);
      }
    }

    /// <summary>
    /// Gets or sets the device name.
    /// </summary>
    public string DeviceName
    {
      get
      {
        return (string)GetValue(DeviceNameProperty);
      }
      set
      {
        SetValue(DeviceNameProperty, value);
      }
    }

    /// <summary>
    /// Protocol Dependency Property.
    /// </summary>
    public static readonly DependencyProperty ProtocolProperty =
        DependencyProperty.Register("Protocol", typeof(uint),
            typeof(ENDevCtrlView), new FrameworkPropertyMetadata(defaultProtocol,
                new PropertyChangedCallback(OnProtocolChanged)));

    /// <summary>
    /// Protocol Changed Event.
    /// </summary>
    public static readonly RoutedEvent ProtocolChangedEvent =
        EventManager.RegisterRoutedEvent("ProtocolChanged", RoutingStrategy.Bubble,
                                         typeof(RoutedPropertyChangedEventHandler<uint>), typeof(ENDevCtrlView));

    /// <summary>
    /// Protocol changed property call back.
    /// </summary>
    /// <param name="obj">The object.</param>
    /// <param name="args">The event arguments.</param>
    private static void OnProtocolChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
    {
      ENDevCtrlView control = (ENDevCtrlView)obj;

      RoutedPropertyChangedEventArgs<uint> eventArgs =
        new RoutedPropertyChangedEventArgs<uint>((uint)args.OldValue,
                                                 (uint)args.NewValue, ProtocolChangedEvent);

      control.OnProtocolChanged(eventArgs);
    }

    /// <summary>
    /// Raises the ProtocolChanged event.
    /// </summary>
    /// <param name="args">RoutedPropertyChangedEventArgs containing event data for the event.</param>
    protected virtual void OnProtocolChanged(RoutedPropertyChangedEventArgs<uint> args)
    {
      RaiseEvent(args);
    }

    /// <summary>
    /// Occurs when Protocol changed.
    /// </summary>
    public event RoutedPropertyChangedEventHandler<uint> ProtocolChanged
    {
      add
      {
        AddHandler(ProtocolChangedEvent, value);
      }
      remove
      {
        RemoveHandler(ProtocolChangedEvent, value);
      }
    }

    /// <summary>
    /// Gets or sets the protocol.
    /// </summary>
    public uint Protocol
    {
      get
      {
        // Starts at 0 and then carries the raw protocol value the device reports, which need not
        // be a UsedProtocols member.
        return (uint)GetValue(ProtocolProperty);
      }
      set
      {
        SetValue(ProtocolProperty, value);
      }
    }

    #endregion // Dependency Properties

    /// <summary>
    /// Initializes a new instance of the <see cref="ENDevCtrlView"/> class.
    /// </summary>
    public ENDevCtrlView()
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// Configures the COM control for COM control wrapper usage.
    /// </summary>
    private void ConfigureOCX()
    {
      // Called only right after the field is assigned during load. The check keeps it harmless if
      // it is called earlier.
      if (this.ethernetDeviceConfigControl != null)
      {
        this.ethernetDeviceConfigControl.ShowControlElement(
          1u,
          false);

        this.ethernetDeviceConfigControl.EnableBuiltInMenu(false);
      }
    }
    
    /// <summary>
    /// Selects the device.
    /// </summary>
    private void SelectDevice()
    {
      // Device data is read only while the COM control reports no running scan. During a scan
      // nothing here changes, not even IsDeviceSelected. The field must already hold the COM
      // control, which the Loaded handler assigns.
      if (!this.ethernetDeviceConfigControl.IsScanActive())
      {
        string mac;
        string ip;
        string location;
        uint ipValue;
        uint snmValue;
        uint gwValue;
        uint protocol;
        int status;
        string startupParams;

        // Queries the same COM object for its device-list interface.
        IEthDevConfDevices devices = this.ethernetDeviceConfigControl as IEthDevConfDevices;

        // selectedDevice is static, so the index is shared by every instance of this view. A value
        // of -1 means no device is selected.
        if (selectedDevice != -1)
        {
          // The index is non-negative here, so the cast to uint keeps its value.
          devices.GetDevice(
            (uint)selectedDevice,
            out mac,
            out ip,
            out location,
            out ipValue,
            out snmValue,
            out gwValue,
            out protocol,
            out status,
            out startupParams);

          // Each assignment raises its own change event at once, in this order. A handler for
          // IPAddressChanged therefore still sees the previous subnet mask, gateway, MAC address,
          // protocol and name.
          this.IPAddress = this.SwichtAddressBytes(ipValue);
          this.SubNetMask = this.SwichtAddressBytes(snmValue);
          this.Gateway = this.SwichtAddressBytes(gwValue);
          this.MacAddress = mac;
          this.Protocol = protocol;
          this.DeviceName = location;

          // Set last so that a handler reacting to this flag finds all device values already
          // updated.
          this.IsDeviceSelected = true;
        }
        else
        {
          // Only the flag is cleared. The values of the previously selected device remain in the
          // properties.
          this.IsDeviceSelected = false;
        }
      }
    }

    /// <summary>
    /// Switches the address bytes.
    /// </summary>
    /// <param name="address">The address.</param>
    /// <returns>The changed address.</returns>
    private byte[] SwichtAddressBytes(uint address)
    {
      // On a little-endian host, 0xC0A80001 gives {0x01, 0x00, 0xA8, 0xC0}. After the swaps below
      // the result is {0xC0, 0xA8, 0x00, 0x01}, most significant byte first, which reads as
      // 192.168.0.1.
      byte[] bytes = BitConverter.GetBytes(address);

      byte temp = 0;

      // GetBytes of a uint always returns four bytes, so the swap always runs.
      if (bytes.Length == 4)
      {
        temp = bytes[0]; 
        bytes[0] = bytes[3];
        bytes[3] = temp;

        temp = bytes[1];
        bytes[1] = bytes[2];
        bytes[2] = temp;
      }
      return bytes;
    }

    /// <summary>
    /// A handlerfor the AxEthernetDeviceConfigLib.AxEthernetDeviceConfig.ScanProgress event.
    /// </summary>
    /// <param name="sender">Sending object.</param>
    /// <param name="e">Event arguments.</param>
    private void OCX_ScanProgress(object sender,
      AxEthernetDeviceConfigLib._IEthDevConfEvents_ScanProgressEvent e)
    {
      // The first progress report marks the scan as running. Later reports leave the flag alone
      // until completion.
      if (!this.IsScanActive)
      {
        this.IsScanActive = true;
      }

      uint hundredPercent = 100;

      // Only exactly 100 ends the scan state here. A device selection also clears it.
      if (e.ulPercent == hundredPercent)
      {
        this.IsScanActive = false;
      }
    }

    /// <summary>
    /// A handlerfor the AxEthernetDeviceConfigLib.AxEthernetDeviceConfig.DeviceSelected event.
    /// </summary>
    /// <param name="sender">Sending object.</param>
    /// <param name="e">Event arguments.</param>
    private void OCX_DeviceSelected(object sender,
      AxEthernetDeviceConfigLib._IEthDevConfEvents_DeviceSelectedEvent e)
    {
      // Cleared unconditionally, even if the COM control is still scanning.
      this.IsScanActive = false;
      // Stored in the static field, so the selection is visible to all instances.
      selectedDevice = e.lIndex;

      // The device values are read only when the COM control reports no running scan. Otherwise
      // only the index is kept.
      if (!this.ethernetDeviceConfigControl.IsScanActive())
      {
        this.SelectDevice();
      }
    }

    /// <summary>
    /// Called upon exiting the parent window.
    /// </summary>
    /// <param name="sender">The sender object.</param>
    /// <param name="e">The event args.</param>
    private void ClosingWindow(object sender, EventArgs e)
    {
      // Closing the parent window disposes this view, which releases the COM control.
      this.Dispose();
    }

    /// <summary>
    /// Called when [ENDevConfigProp loaded].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">
    /// The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.
    /// </param>
    private void ENDevConfigProp_Loaded(object sender, RoutedEventArgs e)
    {
      // loadedOnce is static, so setup runs once per process until some instance is disposed, not
      // once per instance. A later Loaded event, such as after the control is re-added to the
      // visual tree, does nothing.
      if (!loadedOnce)
      {
        // Returns null when the control is not inside a Window. That case throws below.
        this.parentWindow = Window.GetWindow(this);

        if (this.parentWindow != null)
        {
          this.parentWindow.Closed += this.ClosingWindow;
          // OCX must be assigned before this point, because it defaults to null.
          this.host.Child = this.OCX;
        
          // This is a direct cast, so a COM object without IEthDevConfControl2 throws
          // InvalidCastException here.
          this.ethernetDeviceConfigControl =
              (IEthDevConfControl2)this.OCX.GetOcx();
          
          // Handlers are attached before the scan starts so the first progress and selection
          // events are not missed.
          this.OCX.DeviceSelected += this.OCX_DeviceSelected;
          this.OCX.ScanProgress += this.OCX_ScanProgress;

          this.ConfigureOCX();
        }
        else
        {
          // Thrown from the Loaded handler, so it surfaces on the dispatcher. loadedOnce stays
          // false, and setup is tried again on the next Loaded event.
          throw new Exception(
            "Internal Error: The 'Window.GetWindow(this)' do not return a parent window!");
        }

        // Must come before StartScan so the scan uses the requested protocols. Changing
        // UsedProtocol after this point only raises UsedProtocolChanged.
        this.OCX.UsedProtocols = (uint)this.UsedProtocol;

        if (!this.IsScanActive)
        {
          // ScanTimeOut is 5000 ms.
          this.ethernetDeviceConfigControl.StartScan(ScanTimeOut);
        }

        // Set last, so an exception above leaves the flag false.
        loadedOnce = true;
      }
    }

    /// <summary>
    /// Disposes all used resources.
    /// </summary>
    public void Dispose()
    {
      // Cleanup is done here, so the finalizer is suppressed.
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    #region Implement of the dispose pattern for an ENDevCtrlView object.

    /// <summary>
    /// Releases resources utilized by the selected ENDevCtrlView instance.
    /// </summary>
    /// <param name="disposing">
    /// '<b>true</b>' to release both managed and unmanaged resources; '<b>false</b>' to release only unmanaged resources.
    /// </param>
    protected virtual void Dispose(bool disposing)
    {
      if (!this.disposedENDevCtrlView)
      {
        // Managed cleanup runs only on an explicit Dispose, and only if setup found a parent
        // window. The finalizer path leaves the OCX and the window alone, since they are managed
        // objects.
        if (disposing && this.parentWindow != null)
        {
          // Removes the window's reference to this view.
          this.parentWindow.Closed -= this.ClosingWindow;

          // Handlers are detached before the control is disposed, so no event reaches this view
          // afterwards.
          this.OCX.DeviceSelected -= this.OCX_DeviceSelected;
          this.OCX.ScanProgress -= this.OCX_ScanProgress;
         
          // This is a soft cast, so a missing or different COM object skips the stop instead of
          // throwing.
          IEthDevConfControl2 ethDevCfgCtrl2 =
            this.OCX.GetOcx() as IEthDevConfControl2;

          if (ethDevCfgCtrl2 != null)
          {
            // A running scan is stopped before the control is disposed.
            if (ethDevCfgCtrl2.IsScanActive())
            {
              ethDevCfgCtrl2.StopScan();
            }
          }

          this.OCX.Dispose();
          // This write raises OCXChanged with the disposed control as the old value.
          this.OCX = null;
        }

        // Reset even on the finalizer path. Because the flag is shared by all instances, disposing
        // any instance lets the next Loaded event run setup again.
        loadedOnce = false;

        // Later calls to Dispose return at once.
        this.disposedENDevCtrlView = true;
      }
    }

    /// <summary>
    /// Destructor.
    /// </summary>
    ~ENDevCtrlView()
    {
      // Passing false means only the flags are reset, since managed objects may already be
      // finalized.
      Dispose(false);
    }

    #endregion // Implement of the dispose pattern for an ENDevCtrlView object.
  }
}
