using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml.Serialization;
using Zaldato.CAL.Infrastructure;
using Zaldato.CAL.Infrastructure.Interface;
using Zaldato.Interfaces;
using Zaldato.Model.ODM;
using Zaldato.Model.OPCConfig;
using Zaldato.XML.ProssesData;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Logging;

using Unity;
using PDI2NXDLib;

namespace Zaldato.Model.OPCConfiguration
{
    public class OPCConfiguration : IProjectService, IInfo
    {
        /**
         * @brief   Constructor
         *          Create a new Fieldbus configuration
         * 
         * @param   container   IUnityContainer
         * @param   solution    ISolutionStorage
         * */
        public OPCConfiguration(IUnityContainer container, ISolutionStorage solution)
        {
            Container = container;
            Solution = solution;
            Trace = Container.Resolve<ILoggerFacade>();
            CommunicationSetting = Container.Resolve<ICommunicationSetting>();
            // AssignmentChanged only reads firmware properties while CurrentBrowseInfoFilter is
            // empty, so both filters start empty.
            CommunicationSetting.BrowseInfoFilter = string.Empty;      // Don't filter anything
            CommunicationSetting.CurrentBrowseInfoFilter = string.Empty; // Don't filter anything
            // The field initializer has already created itemServerConfiguration before this body
            // runs, so it can be linked back here.
            itemServerConfiguration.SetProjectService(this);

            // The dispatcher of the constructing thread is captured so that worker threads can
            // reset the cursor through it. This constructor must therefore run on the UI thread.
            dispatcher = Dispatcher.CurrentDispatcher;
            downloadProgrMonitor = Container.Resolve<IDownloadProgressMonitor>();
        }

        /**
         * @brief   The assignment channel has been changed
         * */
        void communicationSetting_AssignmentChanged(object sender, EventArgs e)
        {
            // Update ProcessData of ItemServerConfiguration!

            ItemServerConfiguration.DeviceAccessPath = communicationSetting.Assignment;


            // The item server path above is always updated. The following steps depend on the
            // process data.
            ProcessData pd = itemServerConfiguration.GetProcessData();

            if (pd != null && pd.CommunicationDevices.Length > 0)
            {
                // Update DeviceAccessPath in FiledbusConfiguration
                string strNewAssignment = communicationSetting.Assignment;

                // The fieldbus device path is only updated when both the process data and the
                // fieldbus PDI hold at least one communication device. Only the first device is
                // changed.
                if (filedbusConfiguration.PDIXML.CommunicationDevices.Length > 0)
                {
                    filedbusConfiguration.PDIXML.CommunicationDevices[0].DeviceAccessPath = strNewAssignment;
                }
            }

            // Firmware properties are read only for a non-empty, non-RCS assignment with no browse
            // filter. StartReadFwProperties is raised before the read begins.
            if (communicationSetting.Assignment.Length > 0 && communicationSetting.IsRCS == false && communicationSetting.CurrentBrowseInfoFilter.Length == 0)
            {
                if (StartReadFwProperties != null)
                    StartReadFwProperties();

                ReadFirmwareProperties();
            }

        }

        #region EventHanlders for registration
        /// <summary>
        /// Implement the <see cref="IPersist.NameChanged"/> event.
        /// </summary>
        public event EventHandler NameChanged;

        /// <summary>
        /// Implement the the <see cref="IProjectService.ProjectClosed"/> event.
        /// </summary>
        public event EventHandler ProjectClosed;

        /// <summary>
        /// Implement the <see cref="IPersist.ProjectSaved"/> event.
        /// </summary>
        public event EventHandler ProjectSaved;

        /// <summary>
        /// Implement the <see cref="IProjectService.ProjectOpened"/> event.
        /// </summary>
        public event EventHandler ProjectOpened;

        public delegate void RcvHwOptions_EventHanler(Array aHwOptions, UInt16 usManufacturer);
        public event RcvHwOptions_EventHanler RcvHwOptions;

        public delegate void StartReadFwProperties_EventHandler();
        public event StartReadFwProperties_EventHandler StartReadFwProperties;

        public delegate void RcvFwProperties_EventHandler(Array aFwProperties);
        public event RcvFwProperties_EventHandler RcvFwProperties;

        #endregion

        #region private member & properties
        /// <summary>
        /// Gets or sets IUnityContainer.
        /// </summary>
        IUnityContainer Container { get; set; }

        /// <summary>
        /// Gets or sets ISolutionStorage.
        /// </summary>
        ISolutionStorage Solution { get; set; }

        /// <summary>
        /// Gets or sets ILoggerFacade.
        /// </summary>
        ILoggerFacade Trace { get; set; }

        /// <summary>
        /// Get or sets ICommunicationSetting.
        /// </summary>
        public ICommunicationSetting CommunicationSetting
        {
            get { return communicationSetting; }
            private set
            {
                // A null value is ignored and the previous setting stays in place. This covers
                // CreateObjectByType returning null when no file exists. Every non-null value gets
                // AssignmentChanged wired to this instance.
                if (value != null)
                {
                    communicationSetting = value;
                    communicationSetting.AssignmentChanged += new EventHandler(communicationSetting_AssignmentChanged);
                }
            }
        }

        private IItemServerConfiguration itemServerConfiguration = new ItemServerConfiguration();
        private ICommunicationSetting communicationSetting;
        private IDownloadProgressMonitor downloadProgrMonitor;

        //! private name of extended property
        private string projectName = "";

        //! A project represents a Fieldbus configuration in a Profichart solution. It contains information about the Fieldbus protocol.
        private IProjectStorage project;
        #endregion

        #region public properties

        /// <summary>
        /// Gets the IItemServerConfigurtion.
        /// </summary>
        public IItemServerConfiguration ItemServerConfiguration
        {
            get { return itemServerConfiguration; }
        }

        /// <summary>
        /// Gets IFiledbusConfiguration.
        /// </summary>
        public IFiledbusConfiguration FiledbusConfiguration
        {
            get { return filedbusConfiguration; }
        }

        FiledbusConfiguration filedbusConfiguration = new FiledbusConfiguration();

        public Dispatcher dispatcher;
        private DeviceConnection hwOptionsDevConn;
        private DeviceConnection fwPropertiesDevConn;
        private DeviceConnection fwRcsPropertiesDevConn;

        //
        // HW-Options
        //
        private System.Threading.Timer timerCheckHwOpionRcvFlag; //! Timer for checking whether the HW options have been received

        private volatile bool bHwOptionsRcvFlag; //! True if the HW options have been received
        private volatile Array hwOptionsArray;
        private UInt16 usActHwManufacturer;

        private System.Threading.Timer timerCheckFwPropertiesRcvFlag;
        private volatile bool bFwPropertiesRcvFlag; //! True if the firmware properties have been received
        private volatile Array fwPropertiesArray;


        /// <summary>
        /// Gets a value indicating whether this <see cref="OPCConfiguration"/> has been modified.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                // All three objects must implement IPersistStream, otherwise the "as" cast yields
                // null and this throws.
                return (FiledbusConfiguration as IPersistStream).IsDirty || (ItemServerConfiguration as IPersistStream).IsDirty || (CommunicationSetting as IPersistStream).IsDirty;
            }
        }

        /// <summary>
        /// Gets a value indicating whether is the Fieldbus configuration opened.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is open; otherwise, <c>false</c>.
        /// </value>
        public bool IsOpen
        {
            get
            {
                return this.project != null && this.project.IsOpen;
            }
        }

        /// <summary>
        /// Gets or sets the name of the protocol.
        /// In any case THIS name of the dataprovider is used Project Framework
        /// during saving or loading of a project.
        /// </summary>
        /// <value></value>
        public string Name
        {
            get
            {
                return this.projectName;
            }
            set
            {
                // NameChanged fires only when the value actually changes.
                if (value == this.projectName)
                {
                    return;
                }
                this.projectName = value;
                OnNameChanged();
            }
        }

        /// <summary>
        /// Gets or sets the file path of the Import project.
        /// </summary>
        /// <value></value>
        public string ImportedProjectFilePath { get; set; }
        #endregion

        #region private method
        IModel GetNetDevicePresentationModel()
        {
            IModel model = null;
            var mgr = Container.Resolve<Microsoft.Practices.Composite.Regions.IRegionManager>();

            // The view is matched by exact type through its assembly-qualified name. If
            // Type.GetType cannot resolve it, nothing matches.
            var views = mgr.Regions["MainRegion"].Views.Where(viewObject => viewObject.GetType() == Type.GetType("Zaldato.CAL.netDevice.Views.NetDeviceView, Zaldato.CAL.netDevice"));
            // Null is returned when there is no such view or more than one.
            if (views.Count() == 1)
            {
                var viewNetdevice = views.First() as IView;
                model = viewNetdevice.Model;
            }
            return model;
        }
        #endregion public method

        /// <summary>
        /// Set special property.
        /// Now the OPCConfiguration will be the only wrapper of the interfaces
        /// <see cref="IFiledbusConfiguration"/>,  <see cref="IItemServerConfiguration"/> and <see cref="ICommunicationSetting"/> 
        /// So if these interfaces want to change some properties,
        /// A method to do that would be defined here.
        /// </summary>
        /// <param name="propName">name of property, string type.</param>
        /// <param name="propValue">object type</param>
        /// <returns>bool</returns>
        public bool SetProperty(string propName, object propValue)
        {
            bool bRet = false;
            // "FdtProtocol" is the only property supported. Any other name returns false and
            // changes nothing.
            if (propName == "FdtProtocol" && CommunicationSetting != null)
            {
                CommunicationSetting.FdtProtocol = propValue as string;
                bRet = true;
            }
            return bRet;
        }

        /// <summary>
        /// Get special property.
        /// Now the OPCConfiguration will be the only wrapper of the interfaces
        /// <see cref="IFiledbusConfiguration"/>,  <see cref="IItemServerConfiguration"/> and <see cref="ICommunicationSetting"/> 
        /// So if these interfaces want to change some properties,
        /// And also want to observe these properties(Maybe for different UI look) 
        /// A method to observe the properties would be defined here.
        /// </summary>
        /// <param name="propName">name of property, string type</param>
        /// <returns></returns>
        public object GetProperty(string propName)
        {
            if (propName == "FdtProtocol" && CommunicationSetting != null)
            {
                return CommunicationSetting.FdtProtocol;
            }
            // Unknown names, or a missing setting, give an empty string rather than null.
            return string.Empty;
        }

        /// <summary>
        /// Closes the specified Fieldbus configuration.
        /// </summary>
        public void Close(IProgressMonitor monitor)
        {
            monitor.BeginTask("Close OPCConfiguration Project:" + this.Name, 1);
            this.project.Close(this.Container.Resolve<INullProgressMonitor>());
            monitor.Worked(1);
            monitor.Done();

            // ProjectClosed is raised after the storage is closed and before the resources are
            // released.
            if (ProjectClosed != null)
            {
                ProjectClosed(this, EventArgs.Empty);
            }
            this.Dispose();
        }

        /// <summary>
        /// Release all resource
        /// </summary>
        private void Dispose()
        {
            // A new delegate instance still removes the handler, because delegates compare equal
            // by target and method.
            communicationSetting.AssignmentChanged -= new EventHandler(communicationSetting_AssignmentChanged);
            (itemServerConfiguration as IDisposable).Dispose();
            // After this the object is no longer usable: ItemServerConfiguration returns null.
            itemServerConfiguration = null;
        }

        /// <summary>
        /// Serialize an object to a file.
        /// </summary>
        /// <param name="objectType">
        /// The object to serialize.
        /// </param>
        /// <param name="monitor">
        /// The progress monitor.
        /// </param>
        private void SaveObjectByType(object objectType, IProgressMonitor monitor)
        {
            // serialize the object and create it!
            IFileStorage file = this.project.GetFile(objectType.ToString());
            // The file name is the object's ToString(). CreateObjectByType looks files up by
            // type.ToString(), so a saved object is found again only while its ToString returns
            // its type name, which is the default.
            if (file.IsExists)
            {
                using (Stream stream = file.GetStream(FileMode.OpenOrCreate))
                {
                    IPersistStream persist = objectType as IPersistStream;
                    persist.Save(stream);
                    stream.Close();
                }
            }
            else
            {
                Stream ms = new MemoryStream();

                IPersistStream persistStream = objectType as IPersistStream;
                persistStream.Save(ms);
                file.Create(ms, Container.Resolve<INullProgressMonitor>());
                ms.Close();
            }
        }

        /// <summary>
        /// Create the object by the type.
        /// </summary>
        /// <param name="type">
        /// The object type.
        /// </param>
        /// <param name="monitor">
        /// The monitor object.
        /// </param>
        /// <returns>
        /// Null: if something was wrong, e.g the file doesn't exit.
        /// Object: the object was successfully created.
        /// </returns>
        private object CreateObjectByType(Type type, IProgressMonitor monitor)
        {
            object objOut = null;

            IFileStorage file = this.project.GetFile(type.ToString());
            // Null is returned when the file is missing or the resolved type is not
            // IPersistStream. Callers must cope with that.
            if (file.IsExists)
            {
                // deserialize the object
                object obj = Container.Resolve(type);

                IPersistStream persistStream = obj as IPersistStream;
                if (persistStream != null)
                {
                    using (Stream stream = file.GetStream(FileMode.Open))
                    {
                        persistStream.Load(stream);
                        objOut = obj;
                    }
                }
            }

            return objOut;
        }

        /// <summary>
        /// Callback-function to check if the assignment is available
        /// </summary>
        public bool CanDeviceAssignment
        {
            get
            {
                ProcessData pData = ItemServerConfiguration.GetProcessData();

                if (pData != null)
                {
                    // This is true only when the process data holds at least one communication
                    // device.
                    return pData.CommunicationDevices.Length > 0;
                }
                return false;
            }
        }
        /// <summary>
        /// Callback-function to check if the downloading is available.
        /// </summary>
        public bool CanDownload
        {
            get
            {
                // This stays false while a download is running, which keeps a second download from
                // starting on top of it.
                return ((this.CommunicationSetting.Assignment != null) &&
                        (this.CommunicationSetting.Assignment.Length != 0) &&
                        (this.downloadInProgress == false));
            }
        }

        /**
         * @brief   Check is there is any warnings from ItemServerConfiguration
         * */
        bool HasErrors
        {
            get
            {
                bool bRet = false;
                IWithError withError = ItemServerConfiguration as IWithError;
                // Each read of this property shows the warning box again, so read it once per
                // operation.
                if (withError != null && withError.HasError)
                {
                    MessageBox.Show(withError.Message, "Warning", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    bRet = true;
                }
                return bRet;
            }
        }

        /// <summary>
        /// Download the Fieldbus configuration.
        /// </summary>
        public void Download()
        {
            if (this.CanDownload == false)
            {
                throw new InvalidOperationException("No Assignment path!");
            }

            // The assignment must contain "Ch2" (case-sensitive substring). Both checks throw
            // before the cursor or busy state change.
            if (!communicationSetting.Assignment.Contains("Ch2"))
            {
                throw new InvalidOperationException("Selected channel is not ItemServer channel!Select right channel.");
            }

            // HasErrors has already shown the warning. The download is dropped silently, before
            // any state changes.
            if (HasErrors)
                return;

            Mouse.OverrideCursor = Cursors.Wait;
            Container.Resolve<Microsoft.Practices.Composite.Events.IEventAggregator>().GetEvent<TimeConsumingOperationBegin>().Publish(null);

            downloadInProgress = true;

            downloadQueue.Clear();

            // The three steps run one after another, never in parallel. Only the first thread is
            // started here. Each later one is started by ProcessDownloadQueue once the step before
            // it has finished: the fieldbus and item server steps finish when DownloadProgress
            // sees Done, and the OPC step calls ProcessDownloadQueue itself. Reordering these
            // lines changes the order in which the device receives the data.
            downloadQueue.Enqueue(new Thread(new ParameterizedThreadStart(DownloadFieldbusConfiguration)));
            downloadQueue.Enqueue(new Thread(new ParameterizedThreadStart(DownloadItemServerConfiguration)));
            downloadQueue.Enqueue(new Thread(new ParameterizedThreadStart(DownloadOPCConfiguration)));

            ProcessDownloadQueue();
        }

        Queue<Thread> downloadQueue = new Queue<Thread>();
        bool downloadInProgress;
        /**
         * @brief   Start the next thread from downloadQueue
         * */
        void ProcessDownloadQueue()
        {
            // With the queue empty this ends the whole sequence. The OPC step is enqueued last, so
            // its final ProcessDownloadQueue call lands here.
            if (downloadQueue.Count <= 0)   // all threads processed
            {
                DownloadComplete();
                return;
            }

            Thread t = downloadQueue.Dequeue();
            // The steps use COM objects and show message boxes, so each worker runs in a
            // single-threaded apartment. As a background thread it does not keep the process alive
            // on exit.
            t.SetApartmentState(ApartmentState.STA);
            t.IsBackground = true;
            t.Start();
        }


        /**
         * @brief   Complet the download of all Fieldbus configurations
         * */
        void DownloadComplete()
        {
            // Set the mouse pointer back to normal
            dispatcher.Invoke(new Action(() =>
            {
                Mouse.OverrideCursor = null;
            }));

            downloadInProgress = false;

            IDownloadProgressMonitor downloadProgressMonitor = Container.Resolve<IDownloadProgressMonitor>();
            if (downloadProgressMonitor != null)
            {
                downloadProgressMonitor.EndProgressMonitor();
            }

            Container.Resolve<IEventAggregator>().GetEvent<Zaldato.CAL.Infrastructure.TimeConsumingOperationFinished>().Publish(null);
        }

        /**
         * @brief   Process the DownloadFieldbusConfiuration
         * */
        void DownloadFieldbusConfiguration(object parameter)
        {
            IProgressBarMonitor monitor = Container.Resolve<IProgressBarMonitor>();
            
            try
            { 
                DownloadFieldbusConfig(monitor);
            }

            catch (Exception e)
            {
                Trace.Log(e.Message, Category.Exception, Priority.High);
                MessageBox.Show(e.Message);
                // A failed step calls DownloadComplete directly, so the steps still in the queue
                // are never started. They stay queued until the next Download clears them.
                DownloadComplete();
            }
        }

        /**
         * @brief   Process the DownloadOPCConfiuration
         * */
        void DownloadOPCConfiguration(object parameter)
        {
            IProgressBarMonitor monitor = Container.Resolve<IProgressBarMonitor>();
            try
            {
                DownloadOPCConfig(monitor);
            }

            catch (Exception e)
            {
                Trace.Log(e.Message, Category.Exception, Priority.High);
                MessageBox.Show(e.Message);
                DownloadComplete();
            }
        }

        /**
         * @brief   Process the DownloadItemServerConfiguration
         * */
        void DownloadItemServerConfiguration(object parameter)
        {
            IProgressBarMonitor monitor = Container.Resolve<IProgressBarMonitor>();
            try
            {
                DownloadItemServer(monitor);
            }
            catch (Exception e)
            {
                Trace.Log(e.Message, Category.Exception, Priority.High);
                MessageBox.Show(e.Message);
                DownloadComplete();
            }
        }

        /**
         * @brief   Callback method for downloading the field bus configuration 
         * */
        void DownloadFieldbusConfig(IProgressMonitor monitor)
        {
            monitor.BeginTask("Download Fieldbus Configuration", 2);
            DeviceConnection deviceConnection = new DeviceConnection(Name);
            try
            {
                {
                    string strAssingment = communicationSetting.Assignment;
                    string strPath = GetAssignmentFromPath(strAssingment);
                    deviceConnection.DownloadProgress += (sender, e) => DownloadProgress(monitor, "Fieldbus Configuration", sender, e);

                    int lDrvRet = 0;
                    if ((lDrvRet = deviceConnection.OpenConnection(strPath)) != 0)
                    {
                        string strErr = "Error while establishing connection!";
                        if (lDrvRet != -1)
                        {
                            // A return of -1 adds no code. Any other non-zero value is appended as
                            // 8 hex digits of its two's complement, e.g. 5 gives "0x00000005" and
                            // int.MinValue + 1 gives "0x80000001".
                            strErr += String.Format(System.Globalization.CultureInfo.InvariantCulture, "\nError = 0x{0:X8}", lDrvRet);
                        }
                        throw new Exception(strErr);
                    }

                    if ((lDrvRet = deviceConnection.ConfigDownload(filedbusConfiguration.CompoundDownload)) != 0)
                    {
                        string strErr = "Error while downloading configuration!";
                        if (lDrvRet != -1)
                        {
                            strErr += String.Format(System.Globalization.CultureInfo.InvariantCulture, "\nError = 0x{0:X8}", lDrvRet);
                        }
                        throw new Exception(strErr);
                    }

                    if (filedbusConfiguration.CompoundDownload.Item != null)
                    {
                        if (filedbusConfiguration.CompoundDownload.Item.Length > 0)
                        {
                            string strFileName = filedbusConfiguration.CompoundDownload.Item[0].FileName;
                            if (!string.IsNullOrEmpty(strFileName))
                            {
                                if (strFileName.ToLower() == "inibatch.nxd")
                                {
                                    // wait until the PROFIBUS stack stopped.
                                    fieldbusConfigResetEvent.Reset();
                                    fieldbusConfigResetEvent.WaitOne();
                                    System.Threading.Thread.Sleep(500);
                                    deviceConnection.ResetDevice();
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                if (deviceConnection != null)
                {
                    deviceConnection.Dispose();
                }
            }
        }

        /**
         * @brief   Callback method for downloading the OPC configuration 
         * */
        void DownloadOPCConfig(IProgressMonitor monitor)
        {
            monitor.BeginTask("Download OPC Configuration", 2);

            Zaldato.Model.OPCConfig.OpcServer opcServer = Zaldato.Model.OPCConfig.OpcServer.CreateOpcServer();
            ProcessData pd = ItemServerConfiguration.GetProcessData();

            // The process data must hold at least one communication device, otherwise indexing
            // throws and the wrapper ends the sequence. The OPC configuration is keyed by that
            // device's SystemTag and is created when none exists yet.
            Configuration config = opcServer[pd.CommunicationDevices[0].SystemTag];
            // Create a new OPC-Configuration if there isn't any with the found systemtag
            if (config == null)
            {
                config = new Zaldato.Model.OPCConfig.Configuration();
                config.ItemServer.SlotNumber = communicationSetting.SlotNumber;
                config.ItemServer.IOConfiguration = pd;

                // Add the new configuration to the OpcServer object
                opcServer.Add(config);
            }
            else
            {
                // Update the configuration and also the filed bus order information (pd)
                config.ItemServer.SlotNumber = communicationSetting.SlotNumber;
                config.ItemServer.IOConfiguration = pd;
                config.ItemServer.IOConfiguration.Update(pd);
            }

            // Update the diagtag-prefix of the OPCServer
            string strPrefix = pd.CommunicationDevices[0].SymbolicName;
            // The device's SymbolicName serves as both the diagnostic tag prefix and the trace
            // prefix.
            config.ItemServer.diagTagPrefix = strPrefix;
            config.ItemServer.traceprefix = strPrefix;
            config.slot = communicationSetting.SlotNumber;


            // Do the regular download of the OPC configuration
            opcServer.Download();
            monitor.Worked(1);

            // Do the download of the ItemServerConfiguration
            config.ItemServer.Download();
            monitor.Worked(1);

            monitor.Done();

            System.Diagnostics.Trace.Assert(config.ItemServer.confignxdMD5 != null && config.ItemServer.confignxdMD5.Length > 0, "The OPC Configuraion has no MD5 Numer (OPC will not run)!");
            // "PATH=\\" is 6 characters, so the access path needs at least 7. A bare prefix fails
            // the assertion.
            System.Diagnostics.Trace.Assert(config.ItemServer.deviceAccessPath != null && config.ItemServer.deviceAccessPath.Length > "PATH=\\".Length, "The OPC Configuraion has no deviceAccessPath (OPC will not run)!");
            // Set the result flag and start the next download!
            ProcessDownloadQueue();
        }

        string MD5hashToString(byte[] hash)
        {
            StringBuilder sb = new StringBuilder();
            if (hash.Length != 16)
            {
                throw new ApplicationException("MD5hashToString: Can not convert to string hash value which size is different than 16.");
            }
            for (int i = 0; i < hash.Length; i++)
            {
                // Each byte becomes two lowercase hex digits, e.g. 0x0A gives "0a". A 16-byte hash
                // therefore always yields a 32-character string.
                sb.Append(hash[i].ToString("x2"));
            }
            return sb.ToString();
        }

        /**
         * @brief   Callback method for downloading the item server configuration 
         * */
        void DownloadItemServer(IProgressMonitor monitor)
        {
            PDI2NXDLib.IStream pStream = null;
            PDI2NXDLib.PDI2NXDImplClass pd2nxd = new PDI2NXDLib.PDI2NXDImplClass();
            pd2nxd.ConvertFromBstr(this.ItemServerConfiguration.GetProcessData().XML(), 1031, ref pStream);
            CComStream stream = new CComStream((System.Runtime.InteropServices.ComTypes.IStream)(object)pStream);
            stream.Position = 0;
            byte[] data = new byte[stream.Length];
            stream.Read(data, 0, (int)stream.Length);

            // take the MD5 out of the converted configuration and store it
            byte[] md5 = new byte[16];
            // This copies 16 bytes starting at offset 84 of the converted configuration. The
            // converted data must therefore hold at least 100 bytes, or Array.Copy throws
            // ArgumentException.
            Array.Copy(data, 84, md5, 0, 16);
            string strMD5hash = MD5hashToString(md5);
            ItemServerConfiguration.ConfigMD5Hash = strMD5hash;

            // evaluate again in which tag is the corresponding MD5 contained
            ProcessData processData = ItemServerConfiguration.GetProcessData();

            string strTargetMD5 = processData.CommunicationDevices[0].ConfigMD5;

            DeviceConnection deviceConnection = new DeviceConnection(Name);
            try
            {

                deviceConnection.DownloadProgress += (sender, e) => DownloadProgress(monitor, "Item Server Configuration", sender, e);

                int lDrvRet = 0;
                if ((lDrvRet = deviceConnection.OpenConnection(communicationSetting.Assignment)) != 0)
                {
                    string strErr = "Error while establishing connection!";
                    if (lDrvRet != -1)
                    {
                        strErr += String.Format(System.Globalization.CultureInfo.InvariantCulture, "\nError = 0x{0:X8}", lDrvRet);
                    }
                    throw new Exception(strErr);
                }

                // download the OPC configuration (not as individual file, but rather as compoundfile IM
                // This operation will unzip the OPC configuration onto the target again and this time rdy to run
                if ((lDrvRet = deviceConnection.ConfigDownload(new CompoundDownload { Item = new[] { new CompoundItem { FileName = "CONFIG.nxd", Data = data, Mode = DeviceConnection.ODM_DEVICE_MODE_CONFIGURATION, } } })) != 0)
                {
                    string strErr = "Error while downloading configuration!";
                    if (lDrvRet != -1)
                    {
                        strErr += String.Format(System.Globalization.CultureInfo.InvariantCulture, "\nError = 0x{0:X8}", lDrvRet);
                    }
                    throw new Exception(strErr);
                }
            }
            finally
            {
                if (deviceConnection != null)
                {
                    deviceConnection.Dispose();
                }
            }
        }

        /**
         * @brief   Callback method for download progress
         * */
        void DownloadProgress(IProgressMonitor monitor, string taskName, object sender, DownloadEventArgs e)
        {
            if (e.Error == 0)
            {
                // A step 0 report that carries a step count starts the task. Reports with an error
                // show their description as a subtask instead. Done is checked whether or not an
                // error was reported.
                if (e.Step == 0 && e.NumberOfSteps != 0)
                {
                    monitor.BeginTask(string.Format("Download {0}", taskName), (int)e.NumberOfSteps);
                }
                else
                {
                    monitor.Worked((int)e.Step);
                }
            }
            else
            {
                monitor.SubTask(e.Description);
            }
            if (e.Done == 1)
            {
                monitor.Done();
                // This static event is set by every download that reports Done, including item
                // server and firmware downloads. The same notification also starts the next queued
                // thread through ProcessDownloadQueue.
                fieldbusConfigResetEvent.Set(); // fieldbus config stopped

                ProcessDownloadQueue();
            }
        }

        string MD5hash(byte[] data)
        {
            var md5 = new MD5CryptoServiceProvider();
            var val = md5.ComputeHash(data);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < 16; i++)
                sb.Append(val[i].ToString("x2"));
            return sb.ToString();

        }

        /// <summary>
        /// Creates and initializes an Fieldbus configuration.
        /// </summary>
        /// <param name="monitor">The monitor.</param>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public void Create(IProgressMonitor monitor, string name)
        {
            // Plain Create always uses the RCX data format.
            CreateEx(monitor, name, Zaldato.CAL.Infrastructure.ProjectDataFMT.ID_SYSTEM_RCX);
        }

        public void CreateEx(IProgressMonitor monitor, string name, string dataFMT)
        {
            monitor.BeginTask("Creating OPCConfiguration Project:" + name, 2);
            this.project = this.Solution.GetProject(name);
            // An existing project is left untouched and only logged. In that case the monitor is
            // never marked done.
            if (this.project.IsExists == false)
            {
                this.Name = name;
                this.project.Create(Container.Resolve<INullProgressMonitor>());

                SaveObjectByType(FiledbusConfiguration, Container.Resolve<INullProgressMonitor>());
                monitor.Worked(1);
                SaveObjectByType(ItemServerConfiguration, Container.Resolve<INullProgressMonitor>());
                monitor.Worked(1);

                // No communication setting file is written before this lookup. Unless the project
                // storage already holds one, this returns null, the setter ignores null, and the
                // current object is kept and receives the data format.
                CommunicationSetting = CreateObjectByType(CommunicationSetting.GetType(), Container.Resolve<INullProgressMonitor>()) as ICommunicationSetting;

                // Update the data fromat
                CommunicationSetting.DataFMT = dataFMT;

                monitor.Done();
            }
            else
            {
                Trace.Log(string.Format("The project {0} already exist!", name), Category.Debug, Priority.Low);
            }
        }

        /// <summary>
        /// Opens the specified Fieldbus configuration.
        /// </summary>
        public void Open(IProgressMonitor monitor)
        {
            if (this.IsOpen)
            {
                return;
            }

            // open the Fieldbus configuration
            this.project = this.Solution.GetProject(this.Name);
            this.project.Open(Container.Resolve<INullProgressMonitor>());

            // Create and setup the FiledbusConfiguration
            filedbusConfiguration = CreateObjectByType(FiledbusConfiguration.GetType(), Container.Resolve<INullProgressMonitor>()) as FiledbusConfiguration;

            // Create and setup the ItemServerConfiguration
            itemServerConfiguration = CreateObjectByType(ItemServerConfiguration.GetType(), Container.Resolve<INullProgressMonitor>()) as IItemServerConfiguration;
            itemServerConfiguration.SetProjectService(this);
            
            // Create and setup the CommunicationSetting
            CommunicationSetting = CreateObjectByType(CommunicationSetting.GetType(), Container.Resolve<INullProgressMonitor>()) as ICommunicationSetting;
            ProcessData pd = itemServerConfiguration.GetProcessData();

            // Set the found assignment path in the communication settings
            if (pd.CommunicationDevices.Length > 0)
            {
                CommunicationSetting.Assignment = pd.CommunicationDevices[0].DeviceAccessPath;
            }


            ISolutionService service = Container.Resolve<ISolutionService>();

            // Opend by restoring solution from device
            if (service != null)
            {
                // The prompt appears only when the solution was restored from a device and the
                // device path differs from the one loaded. Answering Yes replaces the assignment
                // with the device path.
                if(service.RestoredFromDevice != string.Empty)
                {
                    if(CommunicationSetting.Assignment != service.RestoredFromDevice)
                    {
                        MessageBoxResult result = MessageBox.Show("The device assignment path of the restored Solution is different to the current used!\nShould the current used device assignment path be set for the restored Solution?",
                            "Update Device Assignment", MessageBoxButton.YesNo, MessageBoxImage.Question);
                        if(result == MessageBoxResult.Yes)
                        {
                            CommunicationSetting.Assignment = service.RestoredFromDevice;
                        }
                    }
                }
            }

            if (ProjectOpened != null)
            {
                this.ProjectOpened(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Saves the specified Fieldbus configuration.
        /// </summary>
        public void Save(IProgressMonitor monitor)
        {
            // A warning aborts the whole save: nothing is written and ProjectSaved is not raised.
            if (HasErrors)
                return;

            monitor.BeginTask(String.Format("Save OPCConfiguration Project: {0}!", Name), 3);
            // This is published before anything is written. Handlers that update the objects on
            // the publisher thread are therefore included in this save.
            Container.Resolve<IEventAggregator>().GetEvent<OPCConfigurationRequestSaveStream>().Publish(null);
            SaveObjectByType(FiledbusConfiguration, Container.Resolve<INullProgressMonitor>());
            monitor.Worked(1);
            SaveObjectByType(ItemServerConfiguration, Container.Resolve<INullProgressMonitor>());
            monitor.Worked(1);
            SaveObjectByType(CommunicationSetting, Container.Resolve<INullProgressMonitor>());
            monitor.Worked(1);
            monitor.Done();
            if (ProjectSaved != null)
            {
                ProjectSaved(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Imports the specified  arguments.
        /// </summary>
        /// <param name="args">The arguments.</param>
        /// <param name="monitor">The monitor.</param>
        public void Import(object[] args, IProgressMonitor monitor)
        {
            if (monitor == null)
            {
                throw new ArgumentNullException("IProgressMonitor is null!");
            }

            // This is ignored while a project is open or when no arguments are given. Only an
            // existing file path in the first argument is recorded.
            if (this.IsOpen || args == null || args.Count() == 0)
            {
                return;
            }

            // the first argument in the Fieldbus configuration data provider has to contain the archive file path!
            string importProjectFile = args[0] as string;
            if (importProjectFile != null && File.Exists(importProjectFile) == true)
            {
                this.ImportedProjectFilePath = importProjectFile;
            }
        }

        /// <summary>
        /// Raises the <see cref="E:NameChanged"/> event.
        /// </summary>
        private void OnNameChanged()
        {
            if (NameChanged != null)
            {
                NameChanged(this, EventArgs.Empty);
            }
        }

        #region Firmware Download
        /**
         * @brief   Download the selected firmware file to communication module
         * @param   firmwareName     [IN] name of firmware file (*.nxf) 
         * */
        public void DownloadFirmware(string firmwareName)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            Container.Resolve<IEventAggregator>().GetEvent<TimeConsumingOperationBegin>().Publish(null);

            downloadInProgress = true;

            // Clearing the queue makes the Done notification of the firmware download end the
            // sequence in ProcessDownloadQueue. Otherwise it could start a configuration step left
            // over from an earlier run.
            downloadQueue.Clear();
            Thread t = new Thread(new ParameterizedThreadStart(DownloadFirmware));
            t.SetApartmentState(ApartmentState.STA);
            t.IsBackground = true;
            t.Start(firmwareName);

            // Note: The FirmwareDownload is also processing downloading the firmware file.
            // So this part must be implemented here, because the FirmwareDowload command will not be called outside this method.
            IDownloadProgressMonitor downloadProgressMonitor = Container.Resolve<IDownloadProgressMonitor>();
            if (downloadProgressMonitor != null)
            {
                downloadProgressMonitor.StartProgressMonitor("Firmware Download", Trace);
            }
        }

        /**
         * @brief   Process the firmware downloadtot the module
         * @param   parameter       [IN] firmware name
         * */
        private void DownloadFirmware(object parameter)
        {
            Zaldato.Interfaces.IProgressBarMonitor monitor = Container.Resolve<IProgressBarMonitor>();
            string firmwareName = parameter as string;
            try
            {
                DownloadFirmware(monitor, firmwareName);
            }

            catch (Exception e)
            {
                Trace.Log(e.Message, Category.Exception, Priority.High);
                MessageBox.Show(e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

            // This is reached on success and on failure, so the cursor and the busy state are
            // always restored.
            DownloadComplete();
        }

        /**
         * @brief   WorkerFunction to download firmware 
         * @param   monitor     [IN] progress monitor
         * */
        private void DownloadFirmware(IProgressMonitor monitor, string strFirmwareName)
        {
            using (DeviceConnection deviceConnection = new DeviceConnection(Name))
            {
                deviceConnection.DownloadProgress += (sender, e) => DownloadProgress(monitor, "Firmware download", sender, e);

                // If downloadProgrMonitor is not null, display a ProgressWindow to call FirmwareDownload from ODM! -> progress must be displayed in MessageViewer
                IDownloadProgressMonitor downloadProgrMonitor = Container.Resolve<IDownloadProgressMonitor>();
                if (downloadProgrMonitor != null)
                {
                    deviceConnection.DownloadProgress += (sender, e) => downloadProgrMonitor.ProgressChanged(sender, e);
                }

                string strAssingment = communicationSetting.Assignment;
                string strPath = GetAssignmentFromPath(strAssingment);

                int lDrvRet = 0;
                if ((lDrvRet = deviceConnection.OpenConnection(strPath)) != 0)
                {

                    string strErr = "Error while establishing connection!";
                    if (lDrvRet != -1)
                    {
                        strErr += String.Format(System.Globalization.CultureInfo.InvariantCulture, "\nError = 0x{0:X8}", lDrvRet);
                    }
                    throw new Exception(strErr);
                }

                ISolutionService solutionMetadata = Container.Resolve<ISolutionService>();
                int lRetVal = -1;
                // Solutions with data format ID_SYSTEM_RCX take the RCX firmware path. Every other
                // format takes the RCS path.
                if (solutionMetadata.GetMetadata(KindOfMetadata.DataFMT) == Zaldato.CAL.Infrastructure.ProjectDataFMT.ID_SYSTEM_RCX)
                {
                    lRetVal = deviceConnection.FWDownloadRCX(out strAssingment, strFirmwareName);
                }
                else
                {
                    lRetVal = deviceConnection.FWDownloadRCS(out strAssingment, strFirmwareName);
                }

                // Only -1 counts as failure. The out string then carries the device's message and
                // replaces the assignment text in the exception.
                if (-1 == lRetVal)
                {
                    if (string.IsNullOrEmpty(strAssingment))
                    {
                        strAssingment = "Unknown error while processing firmware download!";
                    }
                    throw new Exception(strAssingment);
                }
            }
        }
        #endregion
        #region FirmwareProperties / HWOptions
        /**
         * @brief returns String representation of Assign-Path imputted as DevicePath from ODM-LIb
         * @param strPath   Assign-Path
         * @see GetAssignmentChannel
         * */
        private string GetAssignmentFromPath(string strPath)
        {

            if (strPath.Contains("SYS"))
            {
                return strPath;
            }
            else
            {
                return strPath;
            }

        }

        /**
         * @brief returns channel number of assignment path
         * @param strPath   path
         * @see GetAssignmentFromPath
         * */
        private int GetAssignmentChannel(string strPath)
        {
            int iChannel = -1;

            if (strPath.Contains("0_Ch"))
            {
                // Only the final character is parsed, so it must be a digit, otherwise
                // Convert.ToInt32 throws FormatException.
                iChannel = Convert.ToInt32(strPath.Substring(strPath.Length - 1));
            }

            return iChannel;
        }

        //! Event for waiting until the fieldbus configuration download has finished.
        private static ManualResetEvent fieldbusConfigResetEvent = new ManualResetEvent(false);

        /**
        * @brief read device HW-Options 
        * @return Rseults  true if successfull
        * */
        public bool ReadHWOptions()
        {
            usActHwManufacturer = 0;
            try
            {
                if (hwOptionsDevConn == null)
                {
                    hwOptionsDevConn = new DeviceConnection(Name);
                }

                string strAssingnment = communicationSetting.Assignment;
                string strPath = GetAssignmentFromPath(strAssingnment);

                hwOptionsDevConn.RcvHwOptions += OnRcvHwOptions;

                // The timer first fires after 100 ms and then every 100 ms. It keeps polling until
                // OnRcvHwOptions sets the flag, and then the callback tears down the connection.
                // Each call creates a new timer and adds the handler again.
                timerCheckHwOpionRcvFlag = new System.Threading.Timer(
                       new TimerCallback(ReleaseHwOptionsDevConnection));
                timerCheckHwOpionRcvFlag.Change(100, 100);

                if (-1 == hwOptionsDevConn.OpenConnection(strPath))
                {
                    throw new Exception("Unable to establish connection.");
                }
                string strData;

                if (-1 == hwOptionsDevConn.ReadHWOptions(out strData))
                {
                    strData = "An error occured while reading device info! Please check connection to the device.";
                    throw new Exception(strData);

                }
            }

            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                if (hwOptionsDevConn != null)
                {
                    hwOptionsDevConn.Dispose();
                    hwOptionsDevConn = null;
                }

                return false;
            }

            return true;
        }

        /**
       * @brief Event handler for received HW options
       */
        void OnRcvHwOptions(Array aHwOptions, UInt16 usManufacturer)
        {
            hwOptionsArray = aHwOptions;
            // The flag is volatile because the timer callback polls it from another thread.
            bHwOptionsRcvFlag = true;
            usActHwManufacturer = usManufacturer;
        }

        /**
         * Callback method for releasing connection on timer! if to connection has been taken over from the device
         */
        private void ReleaseHwOptionsDevConnection(object state)
        {
            try
            {
                if (bHwOptionsRcvFlag == true)
                {
                    // The flag is cleared first so that a tick already queued does not raise the
                    // event a second time.
                    bHwOptionsRcvFlag = false;

                    timerCheckHwOpionRcvFlag.Dispose();

                    if (hwOptionsDevConn != null)
                    {
                        hwOptionsDevConn.RcvHwOptions -= OnRcvHwOptions;

                        //dispose on interface object aent.
                        hwOptionsDevConn.ToggleAdvise();

                        hwOptionsDevConn.Dispose();
                        hwOptionsDevConn = null;
                    }

                    if (RcvHwOptions != null)
                    {
                        // System.Threading.Timer callbacks run on thread-pool threads. This event,
                        // and RcvFwProperties below, therefore reach subscribers off the UI
                        // thread.
                        this.RcvHwOptions(hwOptionsArray, usActHwManufacturer);
                    }
                }
            }

            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /**
         * @brief read the firmware properties from the device
         */
        private void ReadFirmwareProperties()
        {
            try
            {
                string strAssingnment = communicationSetting.Assignment;
                // With no assignment there is no device to ask, so the method returns without a
                // message.
                if (strAssingnment.Length == 0)
                {
                    return;
                }

                if (fwPropertiesDevConn == null)
                {
                    fwPropertiesDevConn = new DeviceConnection(Name);
                }
                string strPath = GetAssignmentFromPath(strAssingnment);

                fwPropertiesDevConn.RcvFwProperties += OnRcvFirmwareProperties;

                timerCheckFwPropertiesRcvFlag = new System.Threading.Timer(
                                     new TimerCallback(ReleaseFirmwarePropertiesDevConnection));
                timerCheckFwPropertiesRcvFlag.Change(100, 100);

                if (-1 == fwPropertiesDevConn.OpenConnection(strPath))
                {
                    throw new Exception("Unable to establish connection.");
                }

                // The slot comes from the last character of the path and is only found for paths
                // containing "0_Ch", e.g. "...0_Ch3" gives 3. Any path without it gives -1 and
                // ends in the mismatch error below.
                int slot = GetAssignmentChannel(strPath);
                // Channel has to match with setting for CHANNEL_COUNT: should be equal to slot for deviceNet
                // see DEVICE_NAME and CHANNEL_COUNT in config m_ini.nxd
                if (slot >= 0)
                {
                    string strData;
                    // On failure the device's message in strData becomes the error text.
                    if (-1 == fwPropertiesDevConn.ReadFWProperties((byte)slot, out strData))
                    {

                        throw new Exception(strData);

                    }
                }
                else
                {
                    throw new Exception("Hardware doesn't match to project device settings!");
                }
            }

            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                if (fwPropertiesDevConn != null)
                {
                    fwPropertiesDevConn.Dispose();
                    fwPropertiesDevConn = null;
                }
            }
        }

        /**
     * @brief Event handler for received firmware properties
     */
        void OnRcvFirmwareProperties(Array aHwOptions)
        {
            fwPropertiesArray = aHwOptions;
            bFwPropertiesRcvFlag = true;
        }

        /**
         * Callback method for releasing connection on timer! if to connection has been taken over from the device
         */
        private void ReleaseFirmwarePropertiesDevConnection(object state)
        {
            try
            {
                if (bFwPropertiesRcvFlag == true)
                {
                    bFwPropertiesRcvFlag = false;

                    timerCheckFwPropertiesRcvFlag.Dispose();

                    if (fwPropertiesDevConn != null)
                    {
                        fwPropertiesDevConn.RcvFwProperties -= OnRcvFirmwareProperties;

                        //dispose on interface object aent.
                        fwPropertiesDevConn.ToggleAdvise();

                        fwPropertiesDevConn.Dispose();
                        fwPropertiesDevConn = null;
                    }

                    if (RcvFwProperties != null)
                    {
                        this.RcvFwProperties(fwPropertiesArray);
                    }
                }
            }

            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// read currently selected RCS Firmware File-Extention
        /// </summary>
        /// <param name="extention">Extention,if operation succeeded</param>
        /// <returns>result  false indicates an assignment problem or an unsuccessful communication</returns>
        public bool ReadRCSFirmwareExtention(out string extention)
        {
            bool bResult = false;
            try
            {
                string strAssingnment = communicationSetting.Assignment;
                // An empty assignment returns false without showing a message.
                if (strAssingnment.Length == 0)
                {
                    extention = string.Empty;
                    return bResult;
                }

                if (fwRcsPropertiesDevConn == null)
                {
                    fwRcsPropertiesDevConn = new DeviceConnection(Name);
                }

                string strPath = GetAssignmentFromPath(strAssingnment);

                if (-1 == fwRcsPropertiesDevConn.OpenConnection(strPath))
                {
                    throw new Exception("Unable to establish connection.");
                }

                string rcsExtention;
                string strMsg;
                if (fwRcsPropertiesDevConn.ReadRcsFWExtention(out strMsg, out rcsExtention) != 0)
                {
                    throw new Exception(strMsg);
                }
                
                // The extension is wrapped as a file filter pattern, e.g. "nxf" becomes "*.nxf".
                // On any failure the out value is empty and the method returns false.
                extention = string.Format("*.{0}", rcsExtention);
                bResult = true;
            }

            catch (Exception e)
            {
                extention = string.Empty;
                MessageBox.Show(e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            finally
            {
                // Unlike the timer-based reads, this read is synchronous. The connection is always
                // released here, whether the read succeeded or failed.
                if (fwRcsPropertiesDevConn != null)
                {
                    fwRcsPropertiesDevConn.ToggleAdvise();
                    fwRcsPropertiesDevConn.Dispose();
                    fwRcsPropertiesDevConn = null;
                }
            }
            return bResult;
        }

        #endregion
    }
}
