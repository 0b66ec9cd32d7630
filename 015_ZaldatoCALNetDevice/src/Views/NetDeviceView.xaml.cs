/*
 * Hosts a Windows Forms network-configuration control inside a WPF user control and connects it to
 * the application's commands, events and presentation model. The constructor builds fifteen
 * delegate commands and registers each one on a composite command of a commands proxy; each
 * command forwards to the hosted control only when it is passed this view. Project data comes in
 * through Import or Load. Both first prepare the device catalog, then find the root device's
 * system tag, filter the catalog and copy process data, browse filters and compound download data
 * into the NetDevicePresentationModel held in DataContext. Add-in notifications then keep
 * _rootSystemTag and the model in step, and Save writes the control's project back into the
 * model's stream when the host loses focus or a save is requested. Dispose undoes the
 * registrations the constructor makes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Forms.Integration;
using System.Windows.Threading;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Diagnostics;

using Zaldato.SYCONnet;
using Zaldato.SYCONnet.Interfaces;
using Zaldato.CAL.Infrastructure.Interface;
using Zaldato.CAL.netDevice.Commands;
using Zaldato.CAL.Infrastructure;
using Microsoft.Practices.Composite.Logging;
using Microsoft.Practices.Composite.Presentation.Commands;
using Unity;
using Zaldato.Interfaces;
using Microsoft.Practices.Composite.Events;
using SYCONnetControlLib;

namespace Zaldato.CAL.netDevice.Views
{
    /// <summary>
    /// Interaction logic for NetDeviceView.xaml
    /// </summary>
    public partial class NetDeviceView : UserControl, INetDeviceView, INetDeviceStorage
    {
        #region Fields
        /// <summary>
        /// Created in the constructor and disposed only in Dispose; every command action, Can
        /// method, clipboard handler and notification handler calls into it, so none of them may
        /// run after Dispose.
        /// </summary>
        private SyconNetUserControl sdn; // The user control of SYCONnet.
        private IEventAggregator eventAggregator; // The EventAggregator
        /// <summary>
        /// System tag of the root device whose process data the model mirrors; null means no root
        /// is known. Load sets it from the model, OnConfigurationUpdated claims it for the first
        /// root it is notified about and clears it when that root is removed, and the access-path
        /// handler uses it as the target device.
        /// </summary>
        private string _rootSystemTag; // The rootSystemTag
        /// <summary>
        /// Backing delegate of the OnConfigChanged event. It is raised after Connect, after the
        /// add-in connects or disconnects a DTM, and at the end of every configuration
        /// notification.
        /// </summary>
        private EventHandler OnConfigChangedEvent; // The EventHandler for configChanged event.  
        private netDeviceCommandsProxy commandProxy; // The proxy for commands
        /// <summary>
        /// Delays the clicked-command update that follows a mouse activation. Tick stops the timer
        /// before acting, so each start produces a single run.
        /// </summary>
        private DispatcherTimer mouseActivatedTimer = null; // Make sure the mouese action only execute one time.     
        private WindowsFormsHost host; // The host of the SYCONnet user control.
        private readonly IUnityContainer container; // The IUnityContainer reference.
        /// <summary>
        /// Set by Import so that the next Save writes the stream even when the control reports
        /// nothing dirty; Save clears it again before writing.
        /// </summary>
        private bool forceToSave; // Make sure configuration have been saved once. (Example: Project's firmver version is not updated)
        #endregion

        #region Constructor and Dispose

        /// <summary>
        /// Hosts the SYCONnet user control in the view, puts the view's commands on the network
        /// device command hubs, subscribes the view's handlers and starts the control's add-ins.
        /// </summary>
        public NetDeviceView(IUnityContainer container)
        {
            InitializeComponent();

            this.container = container;
            // The aggregator is kept in a field so that Dispose unsubscribes from the same
            // instance the constructor subscribed to.
            eventAggregator = container.Resolve<IEventAggregator>();
            commandProxy = new netDeviceCommandsProxy();

            // Every Can method calls into sdn, so the control exists before the commands that use
            // those methods are created and registered.
            sdn = new SyconNetUserControl();
            host = new WindowsFormsHost();
            host.Child = sdn;
            // The WindowsFormsHost lets the Windows Forms control sit in this WPF grid. Dispose
            // removes the host from the grid and detaches the control again.
            grid.Children.Add(host);

            mouseActivatedTimer = new DispatcherTimer();
            // The Tick handler is attached only here; sdn_MouseActivated just sets the interval
            // and starts the timer.
            mouseActivatedTimer.Tick += new EventHandler(MouseActivatedTimer_Tick);

            // Each command pairs an action with its Can method. The Can method always asks sdn for
            // the control's state, while the action runs only when this view is its parameter.
            ReloadDeviceCatalogCommand = new DelegateCommand<object>(ReloadDeviceCatalog, CanReloadDeviceCatalog);
            AddBuslineCommand = new DelegateCommand<object>(AddBusline, CanAddBusline);
            DeleteBuslineCommand = new DelegateCommand<object>(DeleteBusline, CanDeleteBusline);
            StartDebugCommand = new DelegateCommand<object>(StartDebug, CanStartDebug);
            StopDebugCommand = new DelegateCommand<object>(StopDebug, CanStopDebug);
            DeviceDescriptionImportCommand = new DelegateCommand<object>(ImportDeviceDescription, CanImportDeviceDescription);
            PrintProjectDataCommand = new DelegateCommand<object>(PrintProjectData, CanPrintProjectData);
            ConnectCommand = new DelegateCommand<object>(Connect, CanConnect);
            DisconnectCommand = new DelegateCommand<object>(Disconnect, CanDisconnect);
            UploadCommand = new DelegateCommand<object>(Upload, CanUpload);
            DownloadCommand = new DelegateCommand<object>(Download, CanDownload);
            ConfigurationCommand = new DelegateCommand<object>(Configuration, CanConfiguration);
            MeasuredValueCommand = new DelegateCommand<object>(MeasuredValue, CanMeasuredValue);
            SimulationCommand = new DelegateCommand<object>(Simulation, CanSimulation);
            DiagnosticCommand = new DelegateCommand<object>(Diagnostic, CanDiagnostic);

            // Registering on the proxy's composite commands lets shared commands reach this view.
            // The delete-busline command goes on the hub for deleting the last busline.
            commandProxy.ReloadDeviceCatalogCommand.RegisterCommand(ReloadDeviceCatalogCommand);
            commandProxy.AddBuslineCommand.RegisterCommand(AddBuslineCommand);
            commandProxy.DeleteLastBuslineCommand.RegisterCommand(DeleteBuslineCommand);
            commandProxy.StartDebugCommand.RegisterCommand(StartDebugCommand);
            commandProxy.StopDebugCommand.RegisterCommand(StopDebugCommand);
            commandProxy.DeviceDescriptionImportCommand.RegisterCommand(DeviceDescriptionImportCommand);
            commandProxy.PrintProjectDataCommand.RegisterCommand(PrintProjectDataCommand);
            commandProxy.ConnectDeviceCommand.RegisterCommand(ConnectCommand);
            commandProxy.DisconnectDeviceCommand.RegisterCommand(DisconnectCommand);
            commandProxy.DeviceUploadCommand.RegisterCommand(UploadCommand);
            commandProxy.DeviceDownloadCommand.RegisterCommand(DownloadCommand);
            commandProxy.DeviceConfigCommand.RegisterCommand(ConfigurationCommand);
            commandProxy.DeviceMeasuredValueCommand.RegisterCommand(MeasuredValueCommand);
            commandProxy.DeviceSimulationCommand.RegisterCommand(SimulationCommand);
            commandProxy.DeviceDiagnosticCommand.RegisterCommand(DiagnosticCommand);

            // When focus leaves the host, Save runs, so edits made in the control reach the model
            // stream as soon as the user leaves it.
            host.LostFocus += WindowsFormsHost_LostFocus;
            sdn.OnWriteOutputView += sdn_OnWriteOutputView;
            sdn.MouseActivated += sdn_MouseActivated;
            // Both subscriptions point at this view's methods and are removed again in Dispose.
            eventAggregator.GetEvent<Zaldato.CAL.Infrastructure.ViewActivated>().Subscribe(ViewActivated);
            eventAggregator.GetEvent<Zaldato.CAL.Infrastructure.OPCConfigurationRequestSaveStream>().Subscribe(OPCConfigurationRequestSaveStream);
            // On application exit, sdn.Exit is called even if Dispose has not run.
            System.Windows.Application.Current.Exit += Current_Exit;

            // The control is started and given its component properties before its add-in is read
            // and subscribed to.
            sdn.StartUp();
            SetNetDeviceProperties();

            // The add-in's connect and disconnect events drive the solution's online state. Its
            // configuration event feeds OnConfigurationUpdated, which keeps _rootSystemTag and the
            // model in step with the project.
            AXADDINLib.CAddInfInClass netDeviceAddIn = sdn.NetDeviceAddIn;
            netDeviceAddIn.AfterDTMConnected += NetDeviceAddIn_AfterDTMConnected;
            netDeviceAddIn.AfterDTMDisconnected += NetDeviceAddIn_AfterDTMDisconnected;
            netDeviceAddIn.OnConfigurationUpdated += OnConfigurationUpdated;
        }

        /// <summary>
        /// Undoes the constructor: takes the commands off their hubs, drops the handlers, shuts the
        /// control's add-ins down and disposes the control and its host.
        /// </summary>
        public void Dispose()
        {
            // The add-in is read from sdn before sdn.Exit and sdn.Dispose run further down, so its
            // handlers are removed while the control is still alive.
            AXADDINLib.CAddInfInClass netDeviceAddIn = sdn.NetDeviceAddIn;
            netDeviceAddIn.AfterDTMConnected -= NetDeviceAddIn_AfterDTMConnected;
            netDeviceAddIn.AfterDTMDisconnected -= NetDeviceAddIn_AfterDTMDisconnected;
            netDeviceAddIn.OnConfigurationUpdated -= OnConfigurationUpdated;

            System.Windows.Application.Current.Exit -= Current_Exit;
            eventAggregator.GetEvent<Zaldato.CAL.Infrastructure.ViewActivated>().Unsubscribe(ViewActivated);
            eventAggregator.GetEvent<Zaldato.CAL.Infrastructure.OPCConfigurationRequestSaveStream>().Unsubscribe(OPCConfigurationRequestSaveStream);
            sdn.MouseActivated -= sdn_MouseActivated;
            sdn.OnWriteOutputView -= sdn_OnWriteOutputView;
            host.LostFocus -= WindowsFormsHost_LostFocus;

            // Unregistering keeps the shared hubs from calling the actions and Can methods of a
            // control that is about to be disposed.
            commandProxy.ReloadDeviceCatalogCommand.UnregisterCommand(ReloadDeviceCatalogCommand);
            commandProxy.AddBuslineCommand.UnregisterCommand(AddBuslineCommand);
            commandProxy.DeleteLastBuslineCommand.UnregisterCommand(DeleteBuslineCommand);
            commandProxy.StartDebugCommand.UnregisterCommand(StartDebugCommand);
            commandProxy.StopDebugCommand.UnregisterCommand(StopDebugCommand);
            commandProxy.DeviceDescriptionImportCommand.UnregisterCommand(DeviceDescriptionImportCommand);
            commandProxy.PrintProjectDataCommand.UnregisterCommand(PrintProjectDataCommand);
            commandProxy.ConnectDeviceCommand.UnregisterCommand(ConnectCommand);
            commandProxy.DisconnectDeviceCommand.UnregisterCommand(DisconnectCommand);
            commandProxy.DeviceUploadCommand.UnregisterCommand(UploadCommand);
            commandProxy.DeviceDownloadCommand.UnregisterCommand(DownloadCommand);
            commandProxy.DeviceConfigCommand.UnregisterCommand(ConfigurationCommand);
            commandProxy.DeviceMeasuredValueCommand.UnregisterCommand(MeasuredValueCommand);
            commandProxy.DeviceSimulationCommand.UnregisterCommand(SimulationCommand);
            commandProxy.DeviceDiagnosticCommand.UnregisterCommand(DiagnosticCommand);

            // Stopping the timer keeps a pending Tick from running ClickedCommandExecute against a
            // disposed control.
            mouseActivatedTimer.Stop();
            mouseActivatedTimer.Tick -= new EventHandler(MouseActivatedTimer_Tick);

            // The control is shut down first; then the host is taken out of the grid, its Child is
            // cleared, and host and control are disposed separately.
            sdn.Exit();
            grid.Children.Remove(host);
            host.Child = null;
            host.Dispose();
            sdn.Dispose();
        }

        #endregion

        /// <summary>
        /// OLE32 function that maps a COM class id to its ProgID. Its HRESULT return value is not
        /// read by GetDtmProgIDFromSystemTag, which judges success only by whether the resulting
        /// string is empty.
        /// </summary>
        [DllImport("ole32.dll", EntryPoint = "ProgIDFromCLSID")]
        private static extern int ProgIDFromCLSID([In] ref Guid clsid, [MarshalAs(UnmanagedType.LPWStr)] out string lplpszProgID);

        /// <summary>
        /// Application.Exit handler. It shuts the control down when the application ends,
        /// independent of Dispose.
        /// </summary>
        private void Current_Exit(object sender, System.Windows.ExitEventArgs e)
        {
            sdn.Exit();
        }

        /// <summary>
        /// Passes the component properties of netDevice to SYCONnet.
        /// </summary>
        private void SetNetDeviceProperties()
        {
            // Fixed XML description of one component with two dword properties; maxRootNetworks is
            // given as 1.
            string properties = "<Components>\r\n                          <Component name='netDevice' version='1.0' clsid='FB9603E9-291D-4B63-923C-45CA409B3314'>\r\n                            <Properties>\r\n                              <DwordProperty name='maxRootNetworks' value='1'/>\r\n                              <DwordProperty name='rootDeviceKind' value='7'/>\r\n                            </Properties>\r\n                          </Component>\r\n                        </Components>";
            sdn.SetProperties(properties);
        }

        /// <summary>
        /// The command class to reload device catalog.
        /// Only for COMMAND only
        /// </summary>
        /// <param name="parameter"></param>
        public void ReloadDeviceCatalog(object parameter)
        {
            // A composite hub executes the matching command of every registered view with the same
            // parameter. This identity check therefore makes only the view passed as the parameter
            // act; the other command actions below use the same check.
            if (parameter == this)
                sdn.UpdateCatalog();
        }

        /// <summary>
        /// The Can methods ignore their parameter and report the control's own state, so each
        /// registered view answers only for itself.
        /// </summary>
        public bool CanReloadDeviceCatalog(object parameter)
        {
            return sdn.CanReloadDeviceCatalog();
        }

        public void AddBusline(object parameter)
        {
            if (parameter == this)
                sdn.AddBusline();
        }
        public bool CanAddBusline(object parameter)
        {
            return sdn.CanAddBusline();
        }

        public void DeleteBusline(object parameter)
        {
            if (parameter == this)
                sdn.DeleteBusline();
        }
        public bool CanDeleteBusline(object parameter)
        {
            return sdn.CanDeleteBusline();
        }

        public void StartDebug(object parameter)
        {
            if (parameter == this)
                sdn.StartDebug();
        }
        public bool CanStartDebug(object parameter)
        {
            return sdn.CanStartDebug();

        }

        public void StopDebug(object parameter)
        {
            if (parameter == this)
                sdn.StopDebug();
        }
        public bool CanStopDebug(object parameter)
        {
            return sdn.CanStopDebug();
        }

        public void ImportDeviceDescription(object parameter)
        {
            if (parameter == this)
                sdn.ImportDeviceDescription();
        }
        public bool CanImportDeviceDescription(object parameter)
        {
            return sdn.CanImportDeviceDescription();
        }

        public void PrintProjectData(object parameter)
        {
            if (parameter == this)
                sdn.PrintProjectData();
        }
        public bool CanPrintProjectData(object paremeter)
        {
            return sdn.CanPrintProjectData();
        }

        /// <summary>
        /// Unlike the other command actions, Connect also raises OnConfigChanged, right after
        /// sdn.Connect returns.
        /// </summary>
        public void Connect(object parameter)
        {
            if (parameter == this)
            {
                sdn.Connect();

                if (OnConfigChangedEvent != null)
                    OnConfigChangedEvent(this, new EventArgs());
            }
        }
        public bool CanConnect(object parameter)
        {
            return sdn.CanConnect();
        }

        public void Disconnect(object parameter)
        {
            if (parameter == this)
                sdn.Disconnect();
        }
        public bool CanDisconnect(object parameter)
        {
            return sdn.CanDisconnect();
        }

        public void Download(object parameter)
        {
            if (parameter == this)
                sdn.Download();
        }
        public bool CanDownload(object parameter)
        {
            return sdn.CanDownload();
        }

        public void Upload(object parameter)
        {
            if (parameter == this)
                sdn.Upload();
        }
        public bool CanUpload(object parameter)
        {
            return sdn.CanUpload();
        }

        public void Configuration(object parameter)
        {
            if (parameter == this)
                sdn.Configuration();
        }
        public bool CanConfiguration(object parameter)
        {
            return sdn.CanConfiguration();
        }

        public void MeasuredValue(object parameter)
        {
            if (parameter == this)
                sdn.MeasuredValue();
        }
        public bool CanMeasuredValue(object parameter)
        {
            return sdn.CanMeasuredValue();
        }

        public void Simulation(object parameter)
        {
            if (parameter == this)
                sdn.Simulation();
        }
        public bool CanSimulation(object parameter)
        {
            return sdn.CanSimulation();
        }

        public void Diagnostic(object parameter)
        {
            if (parameter == this)
                sdn.Diagnostic();
        }
        public bool CanDiagnostic(object parameter)
        {
            return sdn.CanDiagnostic();
        }


        /// <summary>
        /// Backing fields of the command properties. Each is set once by the constructor through
        /// the private setter, and Dispose reads it to unregister the same instance it registered.
        /// </summary>
        DelegateCommand<object> reloadDeviceCatalogCommand;
        public DelegateCommand<object> ReloadDeviceCatalogCommand
        {
            get { return reloadDeviceCatalogCommand; }
            private set { reloadDeviceCatalogCommand = value; }
        }

        DelegateCommand<object> addBuslineCommand;
        public DelegateCommand<object> AddBuslineCommand
        {
            get { return addBuslineCommand; }
            private set { addBuslineCommand = value; }
        }

        DelegateCommand<object> deleteBuslineCommand;
        public DelegateCommand<object> DeleteBuslineCommand
        {
            get { return deleteBuslineCommand; }
            private set { deleteBuslineCommand = value; }
        }

        DelegateCommand<object> startDebugCommand;
        public DelegateCommand<object> StartDebugCommand
        {
            get { return startDebugCommand; }
            private set { startDebugCommand = value; }
        }

        DelegateCommand<object> stopDebugCommand;
        public DelegateCommand<object> StopDebugCommand
        {
            get { return stopDebugCommand; }
            private set { stopDebugCommand = value; }
        }

        DelegateCommand<object> deviceDescriptionImportCommand;
        public DelegateCommand<object> DeviceDescriptionImportCommand
        {
            get { return deviceDescriptionImportCommand; }
            private set { deviceDescriptionImportCommand = value; }
        }

        DelegateCommand<object> printProjectDataCommand;
        public DelegateCommand<object> PrintProjectDataCommand
        {
            get { return printProjectDataCommand; }
            private set { printProjectDataCommand = value; }
        }

        DelegateCommand<object> connectCommand;
        public DelegateCommand<object> ConnectCommand
        {
            get { return connectCommand; }
            private set { connectCommand = value; }
        }

        DelegateCommand<object> disconnectCommand;
        public DelegateCommand<object> DisconnectCommand
        {
            get { return disconnectCommand; }
            private set { disconnectCommand = value; }
        }

        DelegateCommand<object> uploadCommand;
        public DelegateCommand<object> UploadCommand
        {
            get { return uploadCommand; }
            private set { uploadCommand = value; }
        }

        DelegateCommand<object> downloadCommand;
        public DelegateCommand<object> DownloadCommand
        {
            get { return downloadCommand; }
            private set { downloadCommand = value; }
        }

        DelegateCommand<object> configurationCommand;
        public DelegateCommand<object> ConfigurationCommand
        {
            get { return configurationCommand; }
            private set { configurationCommand = value; }
        }

        DelegateCommand<object> measuredValueCommand;
        public DelegateCommand<object> MeasuredValueCommand
        {
            get { return measuredValueCommand; }
            private set { measuredValueCommand = value; }
        }

        DelegateCommand<object> simulationCommand;
        public DelegateCommand<object> SimulationCommand
        {
            get { return simulationCommand; }
            private set { simulationCommand = value; }
        }

        DelegateCommand<object> diagnosticCommand;
        public DelegateCommand<object> DiagnosticCommand
        {
            get { return diagnosticCommand; }
            private set { diagnosticCommand = value; }
        }

        /// <summary>
        /// DataContext accessor.
        /// </summary>
        public IModel Model
        {
            // The cast throws if DataContext holds something other than an IModel; a null
            // DataContext is returned as null. The other methods here instead use an 'as' cast to
            // NetDevicePresentationModel and skip their work when it fails.
            get { return (IModel)DataContext; }
            set { DataContext = value; }
        }

        /// <summary>
        /// Import Configuration file for SYCONnet.
        /// </summary>
        /// <param name="sdnXmlFilePath">Filename of the Configuration file.</param>
        public void Import(string sdnXmlFilePath)
        {
            // ReloadCatalog runs first and may import device descriptions and reload the catalog
            // before the project file is opened.
            ReloadCatalog();
            sdn.OpenProject(sdnXmlFilePath);
            // Marks the imported project so the next Save writes it even if the control does not
            // report it dirty.
            forceToSave = true;

            string dtmSystemTag;
            // Only the first root DTM is considered. When there is none, Import stops after
            // opening the project and setting the save flag.
            bool isOk = sdn.GetFirstRootDtmSystemTag(out dtmSystemTag);
            if (isOk == true)
            {
                string masterDtmProgID = string.Empty;
                // The ProgID of the root DTM drives the generic slave setup, the catalog filter
                // and the choice of data format.
                isOk = GetDtmProgIDFromSystemTag(dtmSystemTag, out masterDtmProgID);
                if (isOk == true)
                {
                    // The result of SetGenericSlaveDTM is discarded; only SetCatalogFilter decides
                    // whether the notification below is sent. DataFMT is set whenever a model is
                    // present, whatever the filter result.
                    SetGenericSlaveDTM(masterDtmProgID);
                    isOk = SetCatalogFilter(masterDtmProgID);
                    NetDevicePresentationModel model = this.DataContext as NetDevicePresentationModel;
                    if (model != null)
                        model.OPCConfiguration.CommunicationSetting.DataFMT = GetDataFMT(masterDtmProgID);
                }

                // Replays a notification for the root as device kind 1003 with action 0, so
                // OnConfigurationUpdated fills the model the same way it does for a live change.
                // This step is skipped when the ProgID lookup or the catalog filter fails. It only
                // claims the root if _rootSystemTag is null or already equals dtmSystemTag.
                if (isOk == true)
                    OnConfigurationUpdated(dtmSystemTag, 1003, 0);
            }
        }

        /// <summary>
        /// Input stream from file.
        /// </summary>
        /// <param name="stream">The input stream</param>
        public void Load(Stream stream)
        {
            // Same catalog preparation as Import, but the project comes from a stream instead of a
            // file, and forceToSave is left unchanged.
            ReloadCatalog();
            sdn.Load(stream);

            // Without a NetDevicePresentationModel the project is loaded into the control but
            // nothing is mirrored into the model.
            NetDevicePresentationModel model = this.DataContext as NetDevicePresentationModel;
            if (model == null)
                return;

            // The root tag first comes from the first device of the item server process data;
            // it stays null if that list is empty. If the fieldbus process data has devices,
            // the tag is replaced from there further down.
            var itemServerDevices = model.OPCConfiguration.ItemServerConfiguration.GetProcessData().CommunicationDevices;
            _rootSystemTag = itemServerDevices.Length > 0 ? itemServerDevices[0].SystemTag : null;

            string DtmProgID = string.Empty;
            // When no ProgID is found, the generic slave, filter and data format steps are
            // skipped, and DataFMT keeps its previous value.
            bool isOk = GetDtmProgIDFromSystemTag(_rootSystemTag, out DtmProgID);
            if (isOk == true)
            {
                SetGenericSlaveDTM(DtmProgID);
                isOk = SetCatalogFilter(DtmProgID);
                model.OPCConfiguration.CommunicationSetting.DataFMT = GetDataFMT(DtmProgID);
            }

            string procDataInfo = "";

            // The root's process data description is read from the add-in. It replaces the
            // fieldbus process data only when the returned text is non-empty.
            sdn.NetDeviceAddIn.GetProcessDataInfoBySystemTag(_rootSystemTag, out procDataInfo);

            if (procDataInfo.Length > 0)
                model.OPCConfiguration.FiledbusConfiguration.PDIXML.Update(Zaldato.XML.ProssesData.ProcessData.CreateProcessData(procDataInfo));

            if (model.OPCConfiguration.FiledbusConfiguration.PDIXML.CommunicationDevices.Length > 0)
            {
                // Load attaches the access-path handler to the first device so later path edits in
                // the model are pushed back to the control; it is removed first, so it is attached
                // once however often Load runs.
                model.OPCConfiguration.FiledbusConfiguration.PDIXML.CommunicationDevices[0].DeviceAccessPathChanged -= new EventHandler(NetDeviceView_DeviceAccessPathChanged);
                model.OPCConfiguration.FiledbusConfiguration.PDIXML.CommunicationDevices[0].DeviceAccessPathChanged += new EventHandler(NetDeviceView_DeviceAccessPathChanged);
                // The tag of the first fieldbus device replaces the item-server tag, so the steps
                // below target the device that carries the fieldbus process data.
                _rootSystemTag = model.OPCConfiguration.FiledbusConfiguration.PDIXML.CommunicationDevices[0].SystemTag;
            }


            // Every add-in call below needs a root tag. With none, the access path, browse filters
            // and compound download keep their previous values.
            if (_rootSystemTag != null)
            {
                try
                {
                    // Allows browsing on the four listed pages of the root device. An exception
                    // from any call ends this block, but it is swallowed so the rest of Load still
                    // runs.
                    sdn.NetDeviceAddIn.SetViewStatus(_rootSystemTag, AXADDINLib.eOdmPage.eOUPG_COMMUNICATION, AXADDINLib.eViewStatus.eVIEW_BROWSEALLOWED);
                    sdn.NetDeviceAddIn.SetViewStatus(_rootSystemTag, AXADDINLib.eOdmPage.eOUPG_PARAMETER, AXADDINLib.eViewStatus.eVIEW_BROWSEALLOWED);
                    sdn.NetDeviceAddIn.SetViewStatus(_rootSystemTag, AXADDINLib.eOdmPage.eOUPG_PROCESSDATA, AXADDINLib.eViewStatus.eVIEW_BROWSEALLOWED);
                    sdn.NetDeviceAddIn.SetViewStatus(_rootSystemTag, AXADDINLib.eOdmPage.eOUPG_PARAM_GD, AXADDINLib.eViewStatus.eVIEW_BROWSEALLOWED);
                }
                catch (Exception) { }

                // A null assignment is sent to the control as an empty access path.
                string dapString = model.OPCConfiguration.CommunicationSetting.Assignment;
                try
                {
                    sdn.NetDeviceAddIn.SetAccessPath(_rootSystemTag, dapString == null ? "" : dapString);
                }
                catch (Exception) { }

                string driver;
                string filter;
                // The browse filter is copied into both the stored and the current filter, so the
                // current filter starts out equal to the stored one.
                filter = sdn.NetDeviceAddIn.GetBrowseProperty(_rootSystemTag);
                model.OPCConfiguration.CommunicationSetting.BrowseInfoFilter = filter;
                model.OPCConfiguration.CommunicationSetting.CurrentBrowseInfoFilter = filter;
                driver = sdn.NetDeviceAddIn.GetDriver(_rootSystemTag);
                model.OPCConfiguration.CommunicationSetting.BrowseDriverFilter = driver;

                // Compound download data is exported only when the setting is not RCS. It is
                // parsed only when the export reports success, and an exception from the export or
                // the parsing shows a warning box instead of propagating.
                if (!model.OPCConfiguration.CommunicationSetting.IsRCS)
                {
                    try
                    {
                        byte[] ConfigurationData = null;
                        isOk = sdn.NetDeviceAddIn.ExportConfigurationDataBySystemTag2(_rootSystemTag, "COMP_DOWN_XML", out ConfigurationData);
                        if (isOk)
                            model.OPCConfiguration.FiledbusConfiguration.CompoundDownload = CompoundDownload.CreateCompoundDownload(new MemoryStream(ConfigurationData));
                    }
                    catch (Exception)
                    {
                        System.Windows.MessageBox.Show("Due to errors in the configuration the Database can not be created! Please check the configuration!", "Warning", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                    }
                }
            }
        }

        /// <summary>
        /// Prepares the device catalog. If the solution was restored from a device, description
        /// files are first imported from the solution's folder. The catalog is then reloaded when
        /// none is available or at least one new device was imported. Example: a restored solution
        /// with 2 new devices and a catalog present triggers a reload; 0 new devices with a catalog
        /// present triggers none.
        /// </summary>
        private void ReloadCatalog()
        {
            bool hasDevices = false;

            ISolutionService solutionService = null;
            // A failure to resolve the solution service is swallowed and treated like a missing
            // service, so the catalog check below still runs.
            try
            {
                ISolutionService resolvedSolutionService = container.Resolve<ISolutionService>();
                if (resolvedSolutionService != null)
                    solutionService = resolvedSolutionService;
            }
            catch (Exception)
            { }

            if ((solutionService != null) && (solutionService.RestoredFromDevice.Length > 0))
            {
                DDFilesInfo ddFilesInfo = new DDFilesInfo(solutionService.GetMetadata(KindOfMetadata.FdtProtocol), container.Resolve<ILoggerFacade>());
                IProgressBarMonitor monitor = container.Resolve<IProgressBarMonitor>();

                // Two progress units are reported, one before and one after the import, and the
                // task is closed with Done.
                monitor.BeginTask("Import Device Descriptions files", 2);
                monitor.Worked(1);

                string projectPath = solutionService.GetMetadata(KindOfMetadata.SolutionFullPath);
                // Description files are imported relative to the solution's folder, which is
                // GetDirectoryName of its full path. The returned count of new devices decides
                // whether a reload is forced.
                int numberOfNewDevices = ddFilesInfo.ImportDDFiles(Path.GetDirectoryName(projectPath), true);

                monitor.Worked(1);
                monitor.Done();

                hasDevices = numberOfNewDevices > 0;
            }

            AXADDINLib.CReloadCatalogClass reloadCatalog = new AXADDINLib.CReloadCatalogClass();

            // IsCatalogAvailable is evaluated first. A reload happens when it returns false or
            // when new devices were imported.
            if ((!reloadCatalog.IsCatalogAvailable()) || hasDevices)
            {
                try
                {
                    IProgressBarMonitor monitor = container.Resolve<IProgressBarMonitor>();

                    monitor.BeginTask("Reloading catalog", 2);
                    monitor.Worked(1);

                    reloadCatalog.Reload();

                    monitor.Worked(1);
                    monitor.Done();
                }
                catch (Exception ex)
                {
                    // A reload failure is rethrown with the original as its inner exception, so
                    // Import and Load stop here instead of opening the project against the current
                    // catalog.
                    throw new Exception(string.Format("Internal error: Cannot execute update catalog command.\n {0}", ex.Message), ex);
                }
            }
        }

        /// <summary>
        /// Returns true unless the property service rejects the generic slave setting. Missing
        /// services, missing slave info and any exception all leave the result true.
        /// </summary>
        private bool SetGenericSlaveDTM(string masterDtmProgID)
        {
            bool isOk = true;

            try
            {
                IDtmSettings dtmSettings = container.Resolve<IDtmSettings>();
                IProperty property = container.Resolve<IProperty>();

                if ((dtmSettings != null) && (property != null))
                {
                    string genericSlaveDtmProtocols = string.Empty;
                    string genericSlaveDtmProgID = string.Empty;

                    // Looks up the generic slave DTM ProgID and protocols configured for the
                    // master ProgID; when no such info exists, nothing is set.
                    bool hasInfo = dtmSettings.GetGenericSlaveDtmInfo(masterDtmProgID, out genericSlaveDtmProgID, out genericSlaveDtmProtocols);
                    if (hasInfo == true)
                        isOk = property.SetGenericSlaveDTM(genericSlaveDtmProtocols, genericSlaveDtmProgID, false);
                }
            }
            catch (Exception)
            { }

            return isOk;
        }

        /// <summary>
        /// Returns RCS only when the DTM settings report the master ProgID through IsEC1Dtm. Any
        /// other answer, a missing settings service or an exception gives RCX.
        /// </summary>
        private string GetDataFMT(string masterDtmProgID)
        {
            //FMT format compatibility: in case RCS and RCX a different procotol handling will be used.
            //Identification of RCS/RCX via DtmProgID, because at RestoreFromDatadase the System Tag may be not unique.

            try
            {
                IDtmSettings dtmSettings = container.Resolve<IDtmSettings>();

                if ((dtmSettings != null) && dtmSettings.IsEC1Dtm(masterDtmProgID))
                    return ProjectDataFMT.ID_SYSTEM_RCS;
            }
            catch (Exception)
            { }

            return ProjectDataFMT.ID_SYSTEM_RCX;
        }

        /// <summary>
        /// Asks the add-in for the DTM object of a system tag and turns its COM class id into a
        /// ProgID. The result is true exactly when a non-empty ProgID came out.
        /// </summary>
        private bool GetDtmProgIDFromSystemTag(string dtmSystemTag, out string dtmProgID)
        {
            bool isOk = false;
            object Dtm = null;
            dtmProgID = string.Empty;

            try
            {
                // An exception here leaves Dtm null, which makes the method return false with an
                // empty ProgID.
                sdn.NetDeviceAddIn.GetDtmForSystemTag(dtmSystemTag, out Dtm); 
            }
            catch (Exception)
            {
            }

            if (Dtm != null)
            {
                Guid classID;

                // The class id is read through IPersistStreamInit when the object supports it,
                // otherwise through IPersistPropertyBag. An object that supports neither leaves
                // the ProgID empty.
                Microsoft.VisualStudio.OLE.Interop.IPersistStreamInit psi = Dtm as Microsoft.VisualStudio.OLE.Interop.IPersistStreamInit;

                if (psi != null)
                {
                    psi.GetClassID(out classID);
                    ProgIDFromCLSID(ref classID, out dtmProgID);
                }
                else
                {
                    Microsoft.VisualStudio.OLE.Interop.IPersistPropertyBag ppb = Dtm as Microsoft.VisualStudio.OLE.Interop.IPersistPropertyBag;

                    if (ppb != null)
                    {
                        ppb.GetClassID(out classID);
                        ProgIDFromCLSID(ref classID, out dtmProgID);
                    }
                }
            }

            if (string.IsNullOrEmpty(dtmProgID) == false)
                isOk = true;

            return isOk;
        }

        /// <summary>
        /// Applies the list of excluded DTM ProgIDs that the settings give for this master. A
        /// missing settings service or any exception returns false.
        /// </summary>
        private bool SetCatalogFilter(string masterDtmProgID)
        {
            bool isOk = false;

            try
            {
                IDtmSettings dtmSettings = container.Resolve<IDtmSettings>();

                if (dtmSettings != null)
                {
                    List<string> blackDtmProgidList = dtmSettings.GetBlackDtmProgIDs(masterDtmProgID);
                    isOk = SetCatalogFilter(blackDtmProgidList);
                }
            }
            catch (Exception)
            { }

            return isOk;
        }

        /// <summary>
        /// Limits the catalog to plain devices and gateways, minus the excluded DTMs. A null
        /// catalog or a null list returns false without changing the filter.
        /// </summary>
        private bool SetCatalogFilter(List<string> blackDtmList)
        {
            bool isOk = false;
            
            ICatalog catalog = container.Resolve<ICatalog>();

            if ((catalog != null) && (blackDtmList != null))
            {
                List<CatalogDeviceType> includedDeviceTypes = new List<CatalogDeviceType>();
                includedDeviceTypes.Add(CatalogDeviceType.DEVICE);
                includedDeviceTypes.Add(CatalogDeviceType.GATEWAY);

                isOk = catalog.SetFilter(includedDeviceTypes, blackDtmList);
            }

            return isOk;
        }

        // Handle event from AddIn.
        private void NetDeviceView_DeviceAccessPathChanged(object sender, EventArgs e)
        {
            // Pushes the first fieldbus device's access path from the model to the root device in
            // the control. With no model or no devices, an empty path is sent, and a null path is
            // also sent as empty.
            string dap = string.Empty;
            NetDevicePresentationModel model = this.DataContext as NetDevicePresentationModel;
            if ((model != null) && (model.OPCConfiguration.FiledbusConfiguration.PDIXML.CommunicationDevices.Length > 0))
            {
                dap = model.OPCConfiguration.FiledbusConfiguration.PDIXML.CommunicationDevices[0].DeviceAccessPath;
            }

            try
            {
                // Exceptions from SetAccessPath are swallowed, so a rejected path does not reach
                // the code that changed the model.
                sdn.NetDeviceAddIn.SetAccessPath(_rootSystemTag, dap == null ? "" : dap);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Returns whatever the control reports as selected. ClickedCommandExecute treats null or
        /// empty as no selection.
        /// </summary>
        public string GetSelectedDevice()
        {
            return sdn.GetSelectedDevice();
        }

        // Handle notification from AddIn.
        private void OnConfigurationUpdated(string bstrSystemTag, int lDeviceKind, int lAction)
        {
            // Called by the add-in and directly by Import. Action 1 for the current root clears
            // the root. Kinds 1000 and 1003 claim or refresh the root, and kind 1001 claims it
            // with fewer pages. Other notifications reach only the dirty check and the event at
            // the end.
            NetDevicePresentationModel model = this.DataContext as NetDevicePresentationModel;
            if (model == null)
                return;

            // Action 1 on the root detaches the access-path handler, forgets the root and resets
            // the process data to empty; the compound download is reset only outside RCS. Example:
            // with root 'A', ('A', any kind, 1) takes this branch, while ('B', 1000, 1) falls
            // through to the kind checks and changes nothing there.
            if ((_rootSystemTag == bstrSystemTag) && (lAction == 1))
            {
                if (model.OPCConfiguration.FiledbusConfiguration.PDIXML.CommunicationDevices.Length > 0)
                    model.OPCConfiguration.FiledbusConfiguration.PDIXML.CommunicationDevices[0].DeviceAccessPathChanged -= new EventHandler(NetDeviceView_DeviceAccessPathChanged);

                _rootSystemTag = null;
                model.OPCConfiguration.FiledbusConfiguration.PDIXML.Update(new Zaldato.XML.ProssesData.ProcessData());
                if (!model.OPCConfiguration.CommunicationSetting.IsRCS)
                    model.OPCConfiguration.FiledbusConfiguration.CompoundDownload = new CompoundDownload();
            }
            else
            {
                if ((lDeviceKind == 1000) || (lDeviceKind == 1003))
                {
                    // A root is claimed only when none is set or the notification is for the same
                    // tag, so notifications for other devices leave the current root alone.
                    // Example: with the root null, ('X', 1003, 0) sets it to 'X'; a later ('Y',
                    // 1000, 0) is ignored.
                    if ((_rootSystemTag == null) || (_rootSystemTag == bstrSystemTag))
                    {
                        _rootSystemTag = bstrSystemTag;
                        // Only action 0 refreshes the pages, the browse filters and the
                        // access-path handler. Other actions for the root go straight to the
                        // process data refresh below.
                        if (lAction == 0)
                        {
                            string procDataInfo = "";
                            try
                            {
                                sdn.NetDeviceAddIn.GetProcessDataInfoBySystemTag(_rootSystemTag, out procDataInfo);

                                if (procDataInfo.Length > 0)
                                    model.OPCConfiguration.FiledbusConfiguration.PDIXML.Update(Zaldato.XML.ProssesData.ProcessData.CreateProcessData(procDataInfo));
                            }
                            catch (Exception ex)
                            {
                                Trace.Assert(true, ex.Message);
                            }

                            if (model.OPCConfiguration.FiledbusConfiguration.PDIXML.CommunicationDevices.Length > 0)
                            {
                                // The handler is removed before it is added, so repeated action-0
                                // notifications for the same root keep one registration, which the
                                // removal for action 1 takes away.
                                model.OPCConfiguration.FiledbusConfiguration.PDIXML.CommunicationDevices[0].DeviceAccessPathChanged -= new EventHandler(NetDeviceView_DeviceAccessPathChanged);
                                model.OPCConfiguration.FiledbusConfiguration.PDIXML.CommunicationDevices[0].DeviceAccessPathChanged += new EventHandler(NetDeviceView_DeviceAccessPathChanged);
                                // Checks that the first fieldbus device is the root that was just
                                // claimed.
                                Trace.Assert(model.OPCConfiguration.FiledbusConfiguration.PDIXML.CommunicationDevices[0].SystemTag == _rootSystemTag);
                            }

                            try
                            {
                                sdn.NetDeviceAddIn.SetViewStatus(_rootSystemTag, AXADDINLib.eOdmPage.eOUPG_COMMUNICATION, AXADDINLib.eViewStatus.eVIEW_BROWSEALLOWED);
                                sdn.NetDeviceAddIn.SetViewStatus(_rootSystemTag, AXADDINLib.eOdmPage.eOUPG_PARAMETER, AXADDINLib.eViewStatus.eVIEW_BROWSEALLOWED);
                                sdn.NetDeviceAddIn.SetViewStatus(_rootSystemTag, AXADDINLib.eOdmPage.eOUPG_PROCESSDATA, AXADDINLib.eViewStatus.eVIEW_BROWSEALLOWED);
                                sdn.NetDeviceAddIn.SetViewStatus(_rootSystemTag, AXADDINLib.eOdmPage.eOUPG_PARAM_GD, AXADDINLib.eViewStatus.eVIEW_BROWSEALLOWED);
                            }
                            catch (Exception) { }

                            string filter;
                            filter = sdn.NetDeviceAddIn.GetBrowseProperty(_rootSystemTag);
                            model.OPCConfiguration.CommunicationSetting.BrowseInfoFilter = filter;
                            model.OPCConfiguration.CommunicationSetting.CurrentBrowseInfoFilter = filter;
                            string driver = sdn.NetDeviceAddIn.GetDriver(_rootSystemTag);
                            model.OPCConfiguration.CommunicationSetting.BrowseDriverFilter = driver;
                        }

                        // Runs for every action that reaches this branch, including action 0 after
                        // the block above. An outer exception is swallowed.
                        try
                        {
                            string procDataInfo2 = "";
                            sdn.NetDeviceAddIn.GetProcessDataInfoBySystemTag(_rootSystemTag, out procDataInfo2);

                            if (procDataInfo2.Length > 0)
                                model.OPCConfiguration.FiledbusConfiguration.PDIXML.Update(Zaldato.XML.ProssesData.ProcessData.CreateProcessData(procDataInfo2));

                            // Outside RCS the compound download is rebuilt from the exported
                            // bytes. An exception here is written to the log as an action error
                            // instead of showing a message box.
                            if (!model.OPCConfiguration.CommunicationSetting.IsRCS)
                            {
                                try
                                {
                                    byte[] ConfigurationData = null;
                                    sdn.NetDeviceAddIn.ExportConfigurationDataBySystemTag2(_rootSystemTag, "COMP_DOWN_XML", out ConfigurationData);
                                    model.OPCConfiguration.FiledbusConfiguration.CompoundDownload = CompoundDownload.CreateCompoundDownload(new MemoryStream(ConfigurationData));
                                }
                                catch (Exception)
                                {
                                    sdn_OnWriteOutputView("Due to errors in the configuration the Database can not be created! Please check the configuration!", OutputWindowMessageType.OWMT_ERROR_ACTION);
                                }
                            }
                        }
                        catch (Exception)
                        { }
                    }
                }
                else
                    if (lDeviceKind == 1001)
                    {
                        // Kind 1001 claims the root under the same rule but allows browsing on
                        // only three pages and refreshes the filters. It does not touch the
                        // process data, the compound download or the access-path handler.
                        if ((_rootSystemTag == null) || (_rootSystemTag == bstrSystemTag))
                        {
                            _rootSystemTag = bstrSystemTag;

                            try
                            {
                                sdn.NetDeviceAddIn.SetViewStatus(_rootSystemTag, AXADDINLib.eOdmPage.eOUPG_COMMUNICATION, AXADDINLib.eViewStatus.eVIEW_BROWSEALLOWED);
                                sdn.NetDeviceAddIn.SetViewStatus(_rootSystemTag, AXADDINLib.eOdmPage.eOUPG_PARAMETER, AXADDINLib.eViewStatus.eVIEW_BROWSEALLOWED);
                                sdn.NetDeviceAddIn.SetViewStatus(_rootSystemTag, AXADDINLib.eOdmPage.eOUPG_PROCESSDATA, AXADDINLib.eViewStatus.eVIEW_BROWSEALLOWED);
                            }
                            catch (Exception) { }

                            string filter;
                            filter = sdn.NetDeviceAddIn.GetBrowseProperty(_rootSystemTag);
                            model.OPCConfiguration.CommunicationSetting.BrowseInfoFilter = filter;
                            model.OPCConfiguration.CommunicationSetting.CurrentBrowseInfoFilter = filter;
                            string driver = sdn.NetDeviceAddIn.GetDriver(_rootSystemTag);
                            model.OPCConfiguration.CommunicationSetting.BrowseDriverFilter = driver;
                        }
                    }
            }

            // Whichever branch ran, every notification that has a model ends by marking the model
            // dirty when the control is dirty and then raising OnConfigChanged.
            if (sdn.IsDirty())
                model.SetDirty();

            if (OnConfigChangedEvent != null)
                OnConfigChangedEvent(this, new EventArgs());
        }

        #region Form Event Handling
        /// <summary>
        /// Convert SYCONnet error message category to LogMessageType.
        /// </summary>
        /// <param name="outputWindowMessageType">SYCONnet error message category</param>
        /// <returns>An instance of LogMessageType struct</returns>
        static private LogMessageType ErrorConverter(OutputWindowMessageType outputWindowMessageType)
        {
            // Starts from Debug with priority None, which any message type not listed in the
            // switch keeps. Example: OWMT_WARNING_DEVICE becomes Warn/High, and OWMT_ERROR_CHANNEL
            // becomes Info/High.
            LogMessageType logMessage = new LogMessageType();
            switch (outputWindowMessageType)
            {
                case OutputWindowMessageType.OWMT_COMPLETE:
                    logMessage.Category = Category.Debug;
                    logMessage.Priority = Priority.None;
                    break;
                case OutputWindowMessageType.OWMT_ERROR_CHANNEL:
                    logMessage.Category = Category.Info;
                    logMessage.Priority = Priority.High;
                    break;
                case OutputWindowMessageType.OWMT_ERROR_DEVICE:
                    logMessage.Category = Category.Info;
                    logMessage.Priority = Priority.Medium;
                    break;
                case OutputWindowMessageType.OWMT_ERROR_ACTION:
                case OutputWindowMessageType.OWMT_ERROR_SYSTEM:
                    logMessage.Category = Category.Debug;
                    logMessage.Priority = Priority.High;
                    break;
                case OutputWindowMessageType.OWMT_INFORMATION:
                    logMessage.Category = Category.Warn;
                    logMessage.Priority = Priority.Medium;
                    break;
                case OutputWindowMessageType.OWMT_WARNING_DEVICE:
                    logMessage.Category = Category.Warn;
                    logMessage.Priority = Priority.High;
                    break;
                case OutputWindowMessageType.OWMT_HEADLINE:
                case OutputWindowMessageType.OWMT_CLEAR:
                case OutputWindowMessageType.OWMT_UNKNOWN:
                    logMessage.Category = Category.Exception;
                    logMessage.Priority = Priority.High;
                    break;
            }
            return logMessage;
        }


        /// <summary>
        /// Event handler for writing output into logging.
        /// </summary>
        /// <param name="Message">Message text</param>
        /// <param name="MessageType">Message category/type</param>
        private void sdn_OnWriteOutputView(string Message, OutputWindowMessageType MessageType)
        {
            // Messages are dropped while no model is set. The cast below requires the model to
            // also implement INetDevicePresentationModel.
            if (Model != null)
            {
                LogMessageType type = ErrorConverter(MessageType);
                ((INetDevicePresentationModel)Model).LoggerFacade.Log(Message, type.Category, type.Priority);
            }
        }

        private void WindowsFormsHost_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            // Save returns at once unless the save flag is set or the control is dirty, so
            // frequent focus changes cost little.
            Save();
        }

        private void OPCConfigurationRequestSaveStream(object parameter)
        {
            // The parameter is ignored; the request only triggers Save.
            Save();
        }
       
        /// <summary>
        /// Writes the control's project into the model's stream and replaces its previous content.
        /// Nothing happens unless forceToSave is set or the control is dirty, and the flag is
        /// cleared before writing.
        /// </summary>
        public void Save()
        {
            if (forceToSave || sdn.IsDirty())
            {
                forceToSave = false;
                // A wait cursor is shown while the write runs and is cleared afterwards.
                Mouse.OverrideCursor = Cursors.Wait;

                NetDevicePresentationModel model = this.DataContext as NetDevicePresentationModel;
                // Without a NetDevicePresentationModel the flag is still cleared, but nothing is
                // written.
                if (model != null)
                {
                    Stream stream = model.Stream;
                    // Truncating to length 0 drops the old project bytes, so a shorter save leaves
                    // no trailing bytes from the previous one.
                    stream.SetLength(0);
                    sdn.Save(stream);
                    stream.Flush();
                }

                Mouse.OverrideCursor = null;
            }
        }

        #region Mouse Events
        /// <summary>
        /// Event handler for mouse event - Activated.
        /// Receive notification from SYCONnet if mouse fall in the range of device tree window.
        /// </summary>
        /// <param name="sender">The object who raise this event</param>
        /// <param name="e">The argument of this event</param>
        private void sdn_MouseActivated(object sender, EventArgs e)
        {
            // The command runs 100 ms later on the dispatcher thread rather than inside the
            // control's event (the Tick handler is added once, in the constructor).
            mouseActivatedTimer.Interval = new TimeSpan(0, 0, 0, 0, 100);
            mouseActivatedTimer.Start();
        }

        /// <summary>
        /// Event handler for the timer started on mouse activation.
        /// </summary>
        /// <param name="sender">The object who raise this event</param>
        /// <param name="e">The argument of this event</param>
        private void MouseActivatedTimer_Tick(object sender, EventArgs e)
        {
            // Stopping before executing turns the repeating DispatcherTimer into a single delayed
            // call.
            mouseActivatedTimer.Stop();
            ClickedCommandExecute();
        }

        /// <summary>
        /// Method handles what happens after active tab is changed.
        /// </summary>
        /// <param name="type"></param>
        private void ViewActivated(Type type)
        {
            // The aggregator broadcasts the activated view's type. Every NetDeviceView instance
            // that receives it reacts, because the check compares types, not instances.
            if (type == this.GetType())
                ClickedCommandExecute();
        }

        /// <summary>
        /// Executes the clicked command with the information whether a device is selected.
        /// Allow automatic update of command state without typing and avoid sending 
        /// of all events on a key press.
        /// </summary>
        private void ClickedCommandExecute()
        {
            // Passes true when the control reports a non-empty selected device and false
            // otherwise.
            netDeviceCommands.ClickedCommand.Execute(!string.IsNullOrEmpty(GetSelectedDevice()));
        }
        #endregion

        #endregion

        /// <summary>
        /// Handle event from AddIn.
        /// </summary>
        /// <param name="strSystemTag"></param>
        private void NetDeviceAddIn_AfterDTMConnected(string strSystemTag)
        {
            // Connecting a DTM raises OnConfigChanged and sets the solution online. The system tag
            // is not used.
            if (OnConfigChangedEvent != null)
                OnConfigChangedEvent(this, new EventArgs());

            ISolutionService solutionService = container.Resolve<ISolutionService>();
            if (solutionService != null)
                solutionService.SetOnlineState(true);
        }
        /// <summary>
        /// Handle event from AddIn.
        /// </summary>
        /// <param name="strSystemTag"></param>
        private void NetDeviceAddIn_AfterDTMDisconnected(string strSystemTag)
        {
            // Counterpart of the connect handler: it raises OnConfigChanged and sets the
            // solution's online state to false.
            if (OnConfigChangedEvent != null)
                OnConfigChangedEvent(this, new EventArgs());

            ISolutionService solutionService = container.Resolve<ISolutionService>();
            if (solutionService != null)
                solutionService.SetOnlineState(false);
        }

        /// <summary>
        /// Event handler for OnConfigurationChanged.
        /// </summary>
        public event EventHandler OnConfigChanged
        {
            // The custom accessors keep subscribers in OnConfigChangedEvent, so this view's own
            // methods can raise the event through that field.
            add { OnConfigChangedEvent += value; }
            remove { OnConfigChangedEvent -= value; }
        }

        /// <summary>
        /// Pair of log priority and category produced by ErrorConverter; the defaults are priority
        /// None and category Debug.
        /// </summary>
        private class LogMessageType
        {
            public Priority Priority;
            public Category Category;

            public LogMessageType()
            {
                Priority = Priority.None;
                Category = Category.Debug;
            }
        }
        /// <summary>
        /// The copy, cut and paste routed-command handlers forward to the control. Each CanExecute
        /// asks the control, and each Executed marks the event handled so it stops routing.
        /// </summary>
        private void CopyCmdCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = sdn.CanCopy();
        }

        private void CopyCmdExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            sdn.Copy();
            e.Handled = true;
        }

        private void CutCmdCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = sdn.CanCut();
        }

        private void CutCmdExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            sdn.Cut();
            e.Handled = true;
        }

        private void PasteCmdCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = sdn.CanPaste();
        }

        private void PasteCmdExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            sdn.Paste();
            e.Handled = true;
        }
    }
}
