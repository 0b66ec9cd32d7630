/*
 * Composite application module that wires three shared commands (store the open solution to a
 * device, restore a solution from a device, and set a device's IP parameters) to handlers here,
 * and keeps each command's enabled flag in step with the user level, solution events and online
 * state. Initialize resolves the services, hands every DLL beside the module to an
 * AssemblyResolver, creates the IP command and then calls InitStoreRestorePart, which creates the
 * other two commands and subscribes to the solution events that recompute the flags. Storing saves
 * a dirty solution, checks the device assignment and connection, packs the solution into an
 * in-memory zip and passes its bytes to the store dialog. Restoring runs a wizard and opens the
 * solution it returns. Flag changes in the solution event handlers and the command methods are
 * followed by RaiseCanExecuteChanged, so bound sources query the CanExecute methods again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Shell;

using Microsoft.Practices.Composite.Logging;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Composite.Presentation.Commands;
using Unity;

using Zaldato.CAL.Infrastructure;
using Zaldato.CAL.Infrastructure.Interface;
using Zaldato.CAL.StoreToDevice.Commands;
using Zaldato.CAL.TargetDevice.Utils;
using Zaldato.CAL.TargetDevice.ViewModels;
using Zaldato.CAL.TargetDevice.Views;
using Zaldato.CAL.ENDeviceConfig.Commands;
using Zaldato.Net.ENDevCfgCtrl.Services;

namespace Zaldato.CAL.TargetDevice
{
    [Module(ModuleName = "Zaldato.CAL.TargetDevice.TargetDeviceModule")]
    [ModuleDependency("Zaldato.Model.UserRights.UserRightsModule")]
    [ModuleDependency("Zaldato.Model.SolutionService.SolutionServiceModule")]
    [ModuleDependency("Zaldato.CAL.CommunicationSettings.CommunicationSettingsModule")]
    public class TargetDeviceModule : IModule
    {
        #region Data

        /// <summary>
        /// Carries an old and a new IP address as plain strings; the constructor sets both and they
        /// stay writable.
        /// </summary>
        public class IPSettingsChangeEventArg : EventArgs
        {
            public string OldIP { get; set; }
            public string NewIP { get; set; }
            public IPSettingsChangeEventArg(string oldIP, string newIP)
            {
                OldIP = oldIP;
                NewIP = newIP;
            }
        }

        /// <summary>
        /// Set once by the constructor and used to resolve the user rights, solution, logger and
        /// communication-setting services.
        /// </summary>
        private readonly IUnityContainer container;
        private AssemblyResolver assemblyResolver;
        private ISolutionService solutionService;
        private IUserRights userRights;
        private ICommunicationSetting commSettings;
        private StoreToDeviceCommandsProxy storeToDevProxy;
        private ENDeviceConfigCommandsProxy ipSettingProxy;
        /// <summary>
        /// Backing flags returned by the three CanExecute methods. Store starts false and is first
        /// enabled by ProjectAdded; restore and IP settings start true, but Initialize immediately
        /// replaces both with the user-rights check.
        /// </summary>
        private bool canExecuteStore;
        private bool canExecuteRestore = true;
        private bool canExecuteIPSettings = true;
        private ILoggerFacade logger;

        /// <summary>
        /// Gates adding the data description folder's files in CreateSolutionZipPackage; the folder
        /// name is passed to the zip helper either way.
        /// </summary>
        private bool packDDFiles = false;
        #endregion Data
        #region Interface

        public TargetDeviceModule(IUnityContainer container)
        {
            this.container = container;
        }

        /// <summary>
        /// Order matters: userRights must be resolved before CheckUserRights runs, solutionService
        /// before InitStoreRestorePart subscribes to its events, and ExecuteIPSettingsCommand must
        /// exist before any OnlineStateChanged event raises on it.
        /// </summary>
        public void Initialize()
        {
            // Add Assembly Resolver, which loads all Assemblies from this execution path
            this.assemblyResolver = new AssemblyResolver();
            string modulePath = Path.GetDirectoryName(this.GetType().Assembly.Location);

            // Each *.dll in the folder holding this module's assembly goes to the resolver;
            // subfolders are not searched.
            foreach (string asmFile in Directory.GetFiles(modulePath, "*.dll"))
            {
                this.assemblyResolver.LoadAssemblyFrom(asmFile);
            }
            userRights = container.Resolve<IUserRights>();
            userRights.UserLevelChanged += userRights_UserLevelChanged;

            solutionService = container.Resolve<ISolutionService>();
            logger = container.Resolve<ILoggerFacade>();
            ipSettingProxy = new ENDeviceConfigCommandsProxy();
            canExecuteRestore = this.CheckUserRights();
            canExecuteIPSettings = this.CheckUserRights();

            ExecuteIPSettingsCommand = new DelegateCommand<object>(ExecuteIPSettings, CanExecuteIPSettings);
            // The local DelegateCommand joins the proxy's shared IP-settings command, so invoking
            // that shared command reaches ExecuteIPSettings and its enablement takes
            // CanExecuteIPSettings into account.
            ipSettingProxy.IPSettingsCommand.RegisterCommand(ExecuteIPSettingsCommand);
            InitStoreRestorePart();
        }

        #region Store/Restore command

        /// <summary>
        /// Creates the store and restore commands, registers them with the shared store-to-device
        /// proxy, and hooks three solution events that recompute their flags.
        /// </summary>
        private void InitStoreRestorePart()
        {
            this.storeToDevProxy = new StoreToDeviceCommandsProxy();

            this.ExecuteStoreCommand = new DelegateCommand<object>(
                ExecuteStore,
                CanExecuteStore);

            this.ExecuteRestoreCommand = new DelegateCommand<object>(
                ExecuteRestore,
                CanExecuteRestore);

            this.storeToDevProxy.RestoreFromDeviceCommand.RegisterCommand(ExecuteRestoreCommand);
            this.storeToDevProxy.StoreToDeviceCommand.RegisterCommand(ExecuteStoreCommand);

            // A newly added project enables store only for the ID_SYSTEM_RCX data format with a
            // sufficient user level, and disables restore while the project is open.
            this.solutionService.ProjectAdded += (s, e) =>
            {
                canExecuteStore = (solutionService.GetMetadata(KindOfMetadata.DataFMT) == ProjectDataFMT.ID_SYSTEM_RCX) &&
                                   this.CheckUserRights();
                this.ExecuteStoreCommand.RaiseCanExecuteChanged();

                canExecuteRestore = false;
                this.ExecuteRestoreCommand.RaiseCanExecuteChanged();
            };
            // Closing the solution reverses ProjectAdded: restore follows the user-rights check
            // and store is switched off.
            this.solutionService.SolutionCloseded += (s, e) =>
            {
                canExecuteRestore = this.CheckUserRights();
                this.ExecuteRestoreCommand.RaiseCanExecuteChanged();

                canExecuteStore = false;
                this.ExecuteStoreCommand.RaiseCanExecuteChanged();
            };
            // While online, store and IP settings are disabled; going offline re-enables store
            // under the RCX-format and rights checks and IP settings under the rights check alone.
            // Restore is left unchanged.
            this.solutionService.OnlineStateChanged += (s, e) =>
            {
                canExecuteStore = ((this.CheckUserRights() && !solutionService.IsOnline) &&
                                    (solutionService.GetMetadata(KindOfMetadata.DataFMT) == ProjectDataFMT.ID_SYSTEM_RCX));
                this.ExecuteStoreCommand.RaiseCanExecuteChanged();

                canExecuteIPSettings = (!solutionService.IsOnline && this.CheckUserRights());
                this.ExecuteIPSettingsCommand.RaiseCanExecuteChanged();
            };
        }

        //--- sets/resets the IP parameters of the target device (command) --------
        public void ExecuteIPSettings(object obj)
        {
            EthernetDeviceConfigModule ipSettings = new EthernetDeviceConfigModule();
            // Only a true dialog result continues; false or null ends the method without a
            // message.
            if (ipSettings.OpenDialog() == true)
            {
                var nwDev = ipSettings.NetWorkDevice;
                string messageContent = "IP settings successfully set to the device.";
                var devAssignment = solutionService.GetMetadata(KindOfMetadata.DeviceAssignment);
                var isOpen = solutionService.IsOpen;
                if (nwDev.StaticIP)
                {
                    if (!nwDev.OldIPAddress.Equals(nwDev.IpAddress))
                    {
                        if (!devAssignment.Contains(nwDev.IpAddress) && isOpen)
                        {
                            string message = messageContent + "\n\n\n" +
                                String.Format("The IP address of the current device differs from the device assignment of the project.\n" +
                                              "Please rescan device assignment and select corresponding device.");
                            ShowMessage(message, "Warning");
                        }
                        else
                        {
                            ShowMessage(messageContent, "Information");
                        }
                    }
                    else
                    {
                        ShowMessage(messageContent, "Information");
                    }
                }
                else // DHCP/BOOTP
                {
                    // DHCP/BOOTP: with a solution open the warning is shown without comparing any
                    // address.
                    if (isOpen)
                    {
                        string message = messageContent + "\n\n\n" +
                            "The IP address of the current device differs from the device assignment of the project by DHCP/BOOTP.\n" +
                            "Please rescan device assignment and select corresponding device.";
                        ShowMessage(message, "Warning");
                    }
                    else
                        ShowMessage(messageContent, "Information");
                }
            }
        }
        /// <summary>
        /// Maps the type string to a message box icon under a fixed caption; any string other than
        /// Warning or Information shows nothing.
        /// </summary>
        private void ShowMessage(string message, string type)
        {
            string caption = "Set IP settings";

            switch (type)
            {
                case "Warning":
                    MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Warning);
                    break;

                case "Information":
                    MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Information);
                    break;

                default:
                    break;
            }
        }
        /// <summary>
        /// Rights are granted from the media-user level (maintenance) upward; the check compares
        /// the enum's integer values, so it relies on higher levels having larger numbers.
        /// </summary>
        bool CheckUserRights()
        {
            return (int)userRights.CurUserLevel >= (int)UserLevel.maintenance;
        }

        /// <summary>
        /// Fills the resolved communication settings with the current device assignment, the RCX
        /// data format, the netX driver and the Suitable browse filter, then builds the wizard's
        /// view model and parents the window to the main window. Must run before ShowDialog, as
        /// ExecuteRestore does.
        /// </summary>
        protected void InitTargetDeviceWizzard(TargetDevWizardWin window, KindOfAction eAction)
        {
            commSettings = container.Resolve<ICommunicationSetting>();
            // If the container yields null, nothing is set and null is handed to the view model.
            if (null != commSettings)
            {
                commSettings.Assignment = solutionService.GetMetadata(KindOfMetadata.DeviceAssignment);
                commSettings.DataFMT = ProjectDataFMT.ID_SYSTEM_RCX;
                commSettings.BrowseDriverFilter = RCXDrivers.DRV_NETX;
                commSettings.BrowseInfoFilter = BrowseInfoFilter.Suitable;
                commSettings.CurrentBrowseInfoFilter = BrowseInfoFilter.Suitable;
            }
            window.Model = new TargetDevWizardViewModel(commSettings, eAction, logger);
            window.Owner = Application.Current.MainWindow;
        }

        #region Store To Device

        /// <summary>
        /// Store flow: save a dirty solution or abort, require a non-empty device assignment, check
        /// the connection under a wait cursor, then show the store dialog modally with the zipped
        /// solution as a byte array. Store and IP settings are disabled while the dialog is open
        /// and recomputed at the end whether or not the connection succeeded; the early returns
        /// leave the flags untouched.
        /// </summary>
        public void ExecuteStore(object obj)
        {
            if (solutionService.IsDirty)
            {
                MessageBoxResult result = MessageBox.Show(
                   "The Solution has to be saved before storing to device.\nShould the Solution be saved?",
                    "Storing of the Solution", MessageBoxButton.YesNo, MessageBoxImage.Question);

                // Any answer other than Yes abandons the store before the assignment is even read.
                if (result != MessageBoxResult.Yes) return;

                 SolutionCommandProxy solutionCmdProxy = new SolutionCommandProxy();
                 solutionCmdProxy.SaveSolutionCommand.Execute(null);
            }

            string devAssignement = solutionService.GetMetadata(KindOfMetadata.DeviceAssignment);

            if (string.Empty == devAssignement)
            {
                MessageBox.Show(
                "No Device Assignment is made for the current Solution!\n" +
                "Please make a Device Assignment first.", "Storing of the Solution", MessageBoxButton.OK, MessageBoxImage.Warning);

                return;
            }

            // Set 'Wait' cursor
            Mouse.OverrideCursor = Cursors.Wait;

            // CheckConnection opens and closes a mailbox socket to the assigned device; false also
            // covers exceptions, which it logs.
            if (Processes.CheckConnection(devAssignement, logger))
            {
                // Forbid command useing
                canExecuteIPSettings = false;
                this.ExecuteIPSettingsCommand.RaiseCanExecuteChanged();
                canExecuteStore = false;
                this.ExecuteStoreCommand.RaiseCanExecuteChanged();

                StoreToDeviceView toDevView = new StoreToDeviceView();
                toDevView.Owner = Application.Current.MainWindow;
                toDevView.Model = new StoreToDeviceViewModel(
                    devAssignement,
                    CreateSolutionZipPackage().ToArray(),
                    logger);

                // Set default cursor
                Mouse.OverrideCursor = null;

                toDevView.ShowDialog();
            }
            else
            {
                // Set default cursor
                Mouse.OverrideCursor = null;

                MessageBox.Show(
                    "The connection to selected device can not be established!\n" +
                    " Please check the device assignment!", "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

            // Same recomputation as ProjectAdded; IP settings return to the plain rights check.
            canExecuteStore = (solutionService.GetMetadata(KindOfMetadata.DataFMT) == ProjectDataFMT.ID_SYSTEM_RCX) &&
                                   this.CheckUserRights();
            this.ExecuteStoreCommand.RaiseCanExecuteChanged();

            canExecuteIPSettings = this.CheckUserRights();
            this.ExecuteIPSettingsCommand.RaiseCanExecuteChanged();
        }

        #endregion Store To Device

        #region Restore From Device

        /// <summary>
        /// Restore flow: disables IP settings and restore, shows the restore wizard modally, and on
        /// a true result opens the solution at the wizard's SolutionFullPath with the wizard's
        /// device assignment as source. Restore stays disabled after a true result and is
        /// re-enabled only when the wizard ends otherwise; IP settings follow the rights check in
        /// both cases.
        /// </summary>
        public void ExecuteRestore(object obj)
        {
            // Forbid command useing
            canExecuteIPSettings = false;
            this.ExecuteIPSettingsCommand.RaiseCanExecuteChanged();
            canExecuteRestore = false;
            this.ExecuteRestoreCommand.RaiseCanExecuteChanged();

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            TargetDevWizardWin wizardWindow = new TargetDevWizardWin();
            InitTargetDeviceWizzard(wizardWindow, KindOfAction.enRestore);
            bool? ret = wizardWindow.ShowDialog();

            if (ret == true)
            {
                // An empty path skips opening a solution even though the wizard returned true.
                if (0 != wizardWindow.Model.SolutionFullPath.Length)
                {
                    SolutionCommandProxy solutionCmdProxy = new SolutionCommandProxy();

                    OpenSolutionArgs arg = new OpenSolutionArgs();
                    arg.SolutionPath = wizardWindow.Model.SolutionFullPath;
                    arg.SourceDeviceAssignment = wizardWindow.Model.DeviceAssignment;

                    solutionCmdProxy.OpenSolutionCommand.Execute(arg);
                }
            }
            else
            {
                canExecuteRestore = this.CheckUserRights();
                this.ExecuteRestoreCommand.RaiseCanExecuteChanged();
            }
            canExecuteIPSettings = this.CheckUserRights();
            this.ExecuteIPSettingsCommand.RaiseCanExecuteChanged();

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        #endregion Restore From Device

        #region Help methods

        /// <summary>
        /// Builds the store package: file paths from the solution topology, optionally the data
        /// description files, a temporary PDI.xml from the process data and a temporary Config.nxd
        /// export, all zipped into a MemoryStream under the project name.
        /// </summary>
        public MemoryStream CreateSolutionZipPackage()
        {
            // get "project name" and "file based packages" from solution topology
            string solutionTopology = solutionService.GetMetadata(KindOfMetadata.SolutionTopology);
            // The topology is a carriage-return separated list. Example: "Plant.psftsln\rA.cfg\r"
            // gives projectName "Plant.psftsln" and fileList ["A.cfg"]; the trailing empty piece
            // is dropped, and if several entries contain .psftsln the last one wins.
            string[] fileBasedStrings = solutionTopology.Split('\r');
            List<string> fileList = new List<string>();
            string projectName = string.Empty;
            foreach (string item in fileBasedStrings)
            {
                if (item.Contains(".psftsln"))
                {
                    projectName = item;
                }
                else if (item.Length > 0)
                {
                    fileList.Add(item);
                }
            }
            // get datapool
            DDFilesInfo di = new DDFilesInfo(solutionService.GetMetadata(KindOfMetadata.FdtProtocol), logger);

            if (packDDFiles)
            {
                // If "DataDescriptionFiles" directory exists, add all files in this directory to file list
                string folderPath = di.GetDDFolderPath();
                // Only the folder's top-level files are added; a missing folder adds nothing.
                if (Directory.Exists(folderPath))
                {
                    string[] pathArray = Directory.GetFiles(folderPath);
                    foreach (string path in pathArray)
                    {
                        fileList.Add(path);
                    }
                }
            }

            // get the path to the temp directory
            string tempPath = Path.GetTempPath();

            // Add ProcessData file to file list
            string xmlPath = Path.Combine(tempPath, "PDI.xml");
            string data = solutionService.GetMetadata(KindOfMetadata.ProcessData);
            // Empty process data produces no PDI.xml entry. The temp file names are fixed, so each
            // call overwrites the previous files.
            if (data.Length != 0)
            {
                // Encoding.Default writes the text in the platform's default encoding.
                File.WriteAllBytes(xmlPath, System.Text.Encoding.Default.GetBytes(data));
                if (File.Exists(xmlPath))
                {
                    fileList.Add(xmlPath);
                }
            }

            // Export configuration of hardware and software modules to .nxd file
            IConfigExport configExport = solutionService as IConfigExport;

            string nxdPath = Path.Combine(tempPath, "Config.nxd");
            // Precondition: solutionService must also implement IConfigExport; otherwise the
            // as-cast yields null and this call throws.
            bool bExport = configExport.ExportConfigurationData(ExportType.DBM, nxdPath);

            if (bExport && File.Exists(nxdPath))
            {
                // Add nxd file
                fileList.Add(nxdPath);
            }
            else
            {
                // A failed export only warns; the package is still built, just without Config.nxd.
                MessageBox.Show("Database file (Config.nxd) can not be created!", "Create Solution Package", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            // create memory stream
            MemoryStream memoryStream = ZipHelper.CreateZipStream(projectName, fileList.ToArray(), di.GetDDFolderName(), false);

            // delete PDI.xml and Config.nxd file
            if (File.Exists(xmlPath))
                File.Delete(xmlPath);
            // Config.nxd is deleted whenever it exists, including after a failed export that still
            // left a file.
            if (File.Exists(nxdPath))
                File.Delete(nxdPath);

            return memoryStream;
        }

        #endregion

        #endregion Store/Restore command

        #endregion Interface

        #region Command Defintions
        #region StoreToDeviceCommand

        /// <summary>
        /// Created in InitStoreRestorePart and registered with the proxy's store command; null
        /// until Initialize has run.
        /// </summary>
        public DelegateCommand<object> ExecuteStoreCommand
        {
            get;
            set;
        }

        #endregion StoreToDeviceCommand

        #region RestoreFromDeviceCommand

        public DelegateCommand<object> ExecuteRestoreCommand
        {
            get;
            set;
        }
        #endregion

        #region IPSettings Command

        /// <summary>
        /// Created in Initialize before InitStoreRestorePart; ExecuteStore, ExecuteRestore and the
        /// OnlineStateChanged handler raise its CanExecuteChanged.
        /// </summary>
        public DelegateCommand<object> ExecuteIPSettingsCommand
        {
            get;
            set;
        }

        #endregion IPSettings Command


        #region CanExecute

        /// <summary>
        /// The three CanExecute methods ignore their argument and return the matching flag, which
        /// bound sources read again after each RaiseCanExecuteChanged.
        /// </summary>
        public bool CanExecuteIPSettings(object obj)
        {
            return canExecuteIPSettings;
        }

        public bool CanExecuteRestore(object obj)
        {
            return canExecuteRestore;
        }

        public bool CanExecuteStore(object obj)
        {
            return canExecuteStore;
        }

        #endregion CanExecute

        /// <summary>
        /// A user-level change switches store off and sets restore and IP settings from the new
        /// level; store comes back only through ProjectAdded, OnlineStateChanged or the end of
        /// ExecuteStore.
        /// </summary>
        private void userRights_UserLevelChanged(object sender, EventArgs e)
        {
            canExecuteStore = false;
            canExecuteRestore = this.CheckUserRights();
            canExecuteIPSettings = this.CheckUserRights();
        }

        #endregion Command Defintions
    }
}
