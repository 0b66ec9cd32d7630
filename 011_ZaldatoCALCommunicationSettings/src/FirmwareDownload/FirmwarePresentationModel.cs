using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Commands;
using Unity;
using Microsoft.Win32;
using Zaldato.CAL.Infrastructure;
using Zaldato.CAL.Infrastructure.Interface;
using Zaldato.Model.OPCConfiguration;
using Zaldato.TypeDefinitions;

namespace Zaldato.CAL.CommunicationSettings.FirmwareDownload
{
    /// <summary>
    /// Represents the PresentationModel of the control that is used to download the firmware to device via OPC server.
    /// </summary>
    internal class FirmwarePresentationModel : IFirmwareDownloadPresentationModel
    {
        /// <summary>
        /// The command that is bound to the event of pressing the "Browse Firmware" button
        /// </summary>
        private readonly DelegateCommand<object> browseFirmwareCommand;
        
        /// <summary>
        /// The command that is bound to the event of pressing the "Download" button
        /// </summary>
        private readonly DelegateCommand<object> downloadFirmwareCommand;

        /// <summary>
        /// The path of the firmware file
        /// </summary>
        private string firmwareName = "-";

        /// <summary>
        /// The version of the firmware
        /// </summary>
        private string firmwareVersion = "-";

        /// <summary>
        /// The instance of the project management
        /// </summary>
        private IProjectService projectService = null;

        /// <summary>
        /// The instance of the solution management
        /// </summary>
        private ISolutionService solutionService = null;

        /// <summary>
        /// Flag indicating that a firmware file has been selected
        /// </summary>
        private bool isFirmwareSelect = false;

        /// <summary>
        /// Communication Settings of the device
        /// </summary>
        private ICommunicationSetting communicationSetting = null;

        /// <summary>
        /// OPCConfiguration instance
        /// </summary>
        private Zaldato.Model.OPCConfiguration.OPCConfiguration opcConfig = null;

        /// <summary>
        /// Array containing hardware options
        /// </summary>
        private Array hwOptionsArray = null;

        /// <summary>
        /// Flag indicating that Hw options have been read from device
        /// </summary>
        private volatile bool bIsHwOptionsRead = false;

        /// <summary>
        /// Hw Manufacturer
        /// </summary>
        private ushort usActHwManufacturer = 0x0000;

        /// <summary>
        /// Initializes a new instance of the <see cref="FirmwarePresentationModel"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="view">The view.</param>
        /// <param name="eventAgg">The event agg.</param>
        /// <param name="projectService">The project service.</param>
        public FirmwarePresentationModel(IUnityContainer container, IFirmwareDownloadView view, 
            IEventAggregator eventAgg, IProjectService projectService)
        {
            Container = container;
            View = view;
            // The view receives this model before the commands exist, so bindings must tolerate
            // them being null at first.
            View.Model = this;
            EventAgg = eventAgg;

            // Creates the header info as fast as possible
            HeaderInfo = "Firmware download";

            // Create the commands that react on pressing the Browse and the Download button
            browseFirmwareCommand = new DelegateCommand<object>(BrowseFirmware);
            // Only the Download command has a CanExecute rule; it must be re-queried whenever
            // isFirmwareSelect changes.
            downloadFirmwareCommand = new DelegateCommand<object>(DownloadFirmware, CanDownloadFirmware);

            // Hardware access works only when the project service is an OPCConfiguration.
            // Otherwise opcConfig stays null, and both Browse and Download stop with the
            // not-assigned warning. The ProjectService property is not set from this parameter.
            opcConfig = projectService as Zaldato.Model.OPCConfiguration.OPCConfiguration;
            if (opcConfig != null)
            {
                communicationSetting = opcConfig.CommunicationSetting;
                opcConfig.RcvHwOptions += new Zaldato.Model.OPCConfiguration.OPCConfiguration.RcvHwOptions_EventHanler(opcConfig_RcvHwOptions);
            }

            solutionService = Container.Resolve<ISolutionService>();

            // The initial state is set here; later changes come through OnlineStateChanged.
            IsOffline = !solutionService.IsOnline;
            OnPropertyChanged("IsOffline");

            solutionService.OnlineStateChanged += (s, e) =>
            {
                IsOffline = !solutionService.IsOnline;
                OnPropertyChanged("IsOffline");
                // IsDownloadAllowed is derived from IsOffline, so bound views must be told about
                // both.
                OnPropertyChanged("IsDownloadAllowed");
            };

            // A new assignment invalidates the checked file, so a cancelled dialog afterwards
            // leaves the download disabled.
            communicationSetting.AssignmentChanged += (s, e) =>
            {
                // If the assignment was changed, reset already selected firmware and disable the download
                FirmwareName = "-";
                isFirmwareSelect = false;
                downloadFirmwareCommand.RaiseCanExecuteChanged();
            };

            var userRights = Container.Resolve<IUserRights>();
            // Users below Operator level are restricted. The value is read once, so a change of
            // user rights needs a new instance.
            IsRestricted = (userRights.CurUserLevel < UserLevel.@operator);
        }

        /// <summary>
        /// Callback to receive Hw options
        /// </summary>
        /// <param name="aHwOptions">Array containing hardware options</param>
        void opcConfig_RcvHwOptions(Array aHwOptions, ushort usManufacturer)
        {
            hwOptionsArray = aHwOptions;
            // The array is stored before the volatile flag is raised, so a reader that sees the
            // flag as true also sees this array.
            bIsHwOptionsRead = true;
            usActHwManufacturer = usManufacturer;
        }

        #region IFirmwareDownloadPresnetationModel Members

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the icon, which is shown in the header.
        /// </summary>
        /// <value>The header icon.</value>
        public ImageSource HeaderIcon { get; set; }

        /// <summary>
        /// Gets or sets the header information, which is shown in the header.
        /// </summary>
        /// <value>The header info.</value>
        public string HeaderInfo { get; set; }

        /// <summary>
        /// Gets or sets the View
        /// </summary>
        /// <value>The view.</value>
        public IView View { get; set; }

        /// <summary>
        /// Gets or sets the container.
        /// </summary>
        /// <value>The container.</value>
        private IUnityContainer Container { get; set; }

        /// <summary>
        /// Gets or sets the event agg.
        /// </summary>
        /// <value>The event agg.</value>
        private IEventAggregator EventAgg { get; set; }

        /// <summary>
        /// Gets or sets the project service.
        /// </summary>
        /// <value>The project service.</value>
        public IProjectService ProjectService
        {
            get { return projectService; }
            set { projectService = value; }
        }

        /// <summary>
        /// Gets the command that is bound to the event of pressing the "Browse Firmware" button
        /// </summary>
        /// <value>The browse firmware command.</value>
        public ICommand BrowseFirmwareCommand
        {
            get { return browseFirmwareCommand; }
        }

        /// <summary>
        /// Gets the command that is bound to the event of pressing the "Download Firmware" button
        /// </summary>
        /// <value>The download firmware command.</value>
        public ICommand DownloadFirmwareCommand
        { 
            get { return downloadFirmwareCommand; }
        }

        /// <summary>
        /// Gets or sets the name of the firmware.
        /// </summary>
        /// <value>The name of the firmware.</value>
        public string FirmwareName
        {
            get { return firmwareName; }
            set
            {
                firmwareName = value;
                OnPropertyChanged("FirmwareName");
            }
        }

        /// <summary>
        /// Gets or sets the firmware version.
        /// </summary>
        /// <value>The firmware version.</value>
        public string FirmwareVersion
        {
            get { return firmwareVersion; }
            set 
            { 
                firmwareVersion = value;
                OnPropertyChanged("FirmwareVersion");
            }
        }

        /// <summary>
        /// Gets or sets the flag indicating if the project is online or offline
        /// </summary>
        /// <value>The IsOffline flag .</value>
        public bool IsOffline
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the restricted flag for the control.
        /// </summary>
        /// <value>The restricted flag.</value>        
        public bool IsRestricted
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the isDownloadAllowed flag indicating if the Download Command is executable
        /// </summary>
        /// <value>The IsDownloadAllowed flag .</value>
        public bool IsDownloadAllowed
        {
            get
            {
                // CanDownloadFirmware checks only the file selection. The rule about online state
                // and user rights is carried by this flag for binding.
                return IsOffline && !IsRestricted;
            }
        }

        #endregion

        #region« Methods and Callbacks »
        /// <summary>
        /// Method is executed when the command "browseFirmwareCommand" is executed.
        /// </summary>
        /// <param name="param">The param.</param>
        private void BrowseFirmware(object param)
        {
            if (communicationSetting == null || string.IsNullOrEmpty(communicationSetting.Assignment) || opcConfig == null)
            {
                MessageBox.Show("The device is not assigned to the hardware!", "Warning", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            // RCS projects read the allowed file extension from the device. All other projects
            // request the hardware options and accept netX files.
            if (solutionService.GetMetadata(KindOfMetadata.DataFMT) == ProjectDataFMT.ID_SYSTEM_RCS)
            {
                var rcsFwExtention = string.Empty;
                var cursor = Mouse.OverrideCursor;
                Mouse.OverrideCursor = Cursors.Wait;
                if (opcConfig.ReadRCSFirmwareExtention(out rcsFwExtention))
                {
                    // The cursor is restored on both branches before the modal dialog opens, so
                    // the wait cursor does not stay over the dialog.
                    Mouse.OverrideCursor = cursor;
                    SelectFirmwareFile(rcsFwExtention);
                }
                else
                {
                    Mouse.OverrideCursor = cursor;
                }
            }
            else
            {
                var cursor = Mouse.OverrideCursor;
                Mouse.OverrideCursor = Cursors.Wait;

                // request the hw options from the device
                bIsHwOptionsRead = false;
                usActHwManufacturer = 0x0000;
                // A false return skips the dialog. The reply itself arrives later through
                // RcvHwOptions.
                if (opcConfig.ReadHWOptions())
                {
                    Mouse.OverrideCursor = cursor;
                    SelectFirmwareFile("*.nxm;*.nxf");
                }
                else
                {
                    Mouse.OverrideCursor = cursor;
                }
            }
        }

        /// <summary>
        /// Display dialog and select file
        /// </summary>
        private void SelectFirmwareFile(string extention)
        {
            var browseFirmwareDlg = new OpenFileDialog();
            browseFirmwareDlg.FileOk += browseFirmwareDlg_FileOk;
            browseFirmwareDlg.DefaultExt = extention;
            // The pattern serves as both label and filter. For example, "*.nxm;*.nxf" gives
            // "Firmware Files(*.nxm;*.nxf)|*.nxm;*.nxf". For this reason the RCS extension read
            // from the device must be a file pattern.
            browseFirmwareDlg.Filter = string.Format("Firmware Files({0})|{0}", extention);
            browseFirmwareDlg.ShowDialog(Application.Current.MainWindow);
            // FirmwareName starts as "-", which has length 1, so a longer name means a file was
            // accepted. A name kept from an earlier selection (for the same assignment) also counts
            // when the dialog is cancelled.
            isFirmwareSelect = FirmwareName.Length > 1;
            downloadFirmwareCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Called in the file dialog to check the path
        /// </summary>
        private void browseFirmwareDlg_FileOk(object sender, CancelEventArgs e)
        {
            // The project format decides which check applies to the chosen file, so it must match
            // the branch taken in BrowseFirmware.
            if (solutionService.GetMetadata(KindOfMetadata.DataFMT) == ProjectDataFMT.ID_SYSTEM_RCS)
            {
                AssumeRcsFwFile(sender, e);
            }
            else
            {
                AssumeRcxFwFile(sender, e);
            }
        }

        /// <summary>
        /// Validate the selected firmware file path
        /// </summary>
        private void AssumeRcxFwFile(object sender, CancelEventArgs e)
        {
            const int WAIT = 100;
            const int RETRY_COUNT = 100;

            //wait for just read Hw options
            int i;
            var cursor = Mouse.OverrideCursor;
            // Polls the flag raised by opcConfig_RcvHwOptions, up to 100 tries of 100 ms each,
            // about 10 seconds in all. The thread sleeps between tries, so the flag can only
            // change here when the callback runs on another thread.
            for (i = 0; i < RETRY_COUNT; ++i)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                if (bIsHwOptionsRead)
                    break;

                System.Threading.Thread.Sleep(WAIT);
            }

            Mouse.OverrideCursor = cursor;

            var browseFirmwareDlgRcx = sender as OpenFileDialog;

            if (browseFirmwareDlgRcx == null)
                return;

            // The loop ran out without a reply. The file is still taken as selected, with no check
            // against the hardware and with FirmwareVersion left unchanged.
            if (i == RETRY_COUNT)
            {
                MessageBox.Show("Failed to read hardware options.", "Error", MessageBoxButton.OK);
                FirmwareName = browseFirmwareDlgRcx.FileName;
                isFirmwareSelect = true;
                return;
            }

            try
            {
                RCX_HW_IDENTIFY_CNF_DATA rcxHwIdentifyCNF;

                // Without hardware options no check is possible. The dialog closes and the name
                // and version stay as they were.
                if (!TransformArrayToHwIdentify(out rcxHwIdentifyCNF))
                    return;

                string altDownloadMessage;

                string hwOptionString, fileInfoString, fwVersion, invalidFoundMessage;

                if (!FwCheck.InterpretNetXFirmware(browseFirmwareDlgRcx.FileName, rcxHwIdentifyCNF,
                    usActHwManufacturer, out hwOptionString,
                    out fileInfoString, out fwVersion, out invalidFoundMessage))
                {
                    altDownloadMessage = "Invalid firmware for assigned device \n\n";
                    altDownloadMessage += invalidFoundMessage;
                    altDownloadMessage += "\nShall firmware file nevertheless be applied\nfor the download?";
                    // The default answer is No, so pressing Enter rejects an invalid file.
                    if (MessageBoxResult.Yes != MessageBox.Show(altDownloadMessage, "Select Firmware File", MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.No))
                    {
                        // Cancelling FileOk keeps the dialog open, so the user can pick another
                        // file instead.
                        e.Cancel = true;
                        return;
                    }
                }

                FirmwareName = browseFirmwareDlgRcx.FileName;
                FirmwareVersion = fwVersion;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "Error");
            }

            // This is also reached after an exception has been caught above, so a file that failed
            // to parse still counts as selected.
            isFirmwareSelect = true;
        }

        /// <summary>
        /// Validate the selected firmware file path
        /// </summary>
        private void AssumeRcsFwFile(object sender, CancelEventArgs e)
        {
            var browseFirmwareDlgRcs = sender as OpenFileDialog;

            if (browseFirmwareDlgRcs == null)
                return;

            try
            {
                string firmwareType, firmwareExtention, fwVersion, invalidFoundMessage;
                if (!FwCheck.InterpretRcsFirmware(browseFirmwareDlgRcs.FileName, out firmwareType,
                    out firmwareExtention, out fwVersion, out invalidFoundMessage))
                {
                    string altDownloadMessage = "Invalid firmware for assigned device \n\n";
                    altDownloadMessage += "\nShall firmware file nevertheless be applied\nfor the download?";
                    if (MessageBoxResult.Yes != MessageBox.Show(altDownloadMessage, "Select Firmware File", MessageBoxButton.YesNo))
                    {
                        e.Cancel = true;
                        return;
                    }

                    // An invalid RCS file that the user accepts updates only the name.
                    // FirmwareVersion keeps its previous value.
                    FirmwareName = browseFirmwareDlgRcs.FileName;
                }
                else
                {
                    var fwInfo = string.Format("{0} for {1}", firmwareType, firmwareExtention);
                    FirmwareName = browseFirmwareDlgRcs.FileName;
                    // Produces "version / message (type for extension)". On success, the message
                    // returned by the check becomes the middle part.
                    FirmwareVersion = string.Format("{0} / {1} ({2})", fwVersion, invalidFoundMessage, fwInfo);
                }

            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "Error");
            }

            isFirmwareSelect = true;
        }

        /// <summary>
        /// Transforms bytearray received from Hw to structure
        /// </summary>
        /// <param name="rcxHwIdentifyCNF"></param>
        /// <returns></returns>
        private bool TransformArrayToHwIdentify(out RCX_HW_IDENTIFY_CNF_DATA rcxHwIdentifyCNF)
        {
            // The out value is null on every early failure, so callers must check the return value
            // first.
            rcxHwIdentifyCNF = null;

            if (hwOptionsArray == null)
                return false;


            rcxHwIdentifyCNF = new RCX_HW_IDENTIFY_CNF_DATA();

            try
            {
                // The copy gives a byte array that can be pinned. An empty array makes index 0
                // throw below; that exception is caught, reported, and the method returns false.
                byte[] hwOptByteArray = new byte[hwOptionsArray.Length];
                Array.Copy(hwOptionsArray, hwOptByteArray, hwOptionsArray.Length);

                unsafe
                {
                    fixed (byte* pRcxHwIdentifyCNF = &hwOptByteArray[0])
                    {
                        IntPtr structPointer = new IntPtr(pRcxHwIdentifyCNF);
                        // This overload fills the existing instance, so the target type has to be
                        // a class with a sequential or explicit layout.
                        Marshal.PtrToStructure(structPointer, rcxHwIdentifyCNF);
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Executed when the method "downloadFirmwareCommand" is performed.
        /// </summary>
        /// <param name="param"></param>
        private void DownloadFirmware(object param)
        {
            // shall continue?
            if (MessageBoxResult.Yes != MessageBox.Show("Do you really want to download the new firmware?", "Firmware Download",
        MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No))
                return;

            // The assignment is checked again after confirmation, because it may have changed
            // since the file was chosen.
            if (communicationSetting == null || communicationSetting.Assignment == "" || opcConfig == null)
            {
                MessageBox.Show("The device is not assigned to the hardware!", "Warning", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            // The current FirmwareName is passed, whether or not it passed the hardware check.
            opcConfig.DownloadFirmware(FirmwareName);
        }

        /// <summary>
        /// Allowance rule which determines if the "downloadFirmwareCommand" can be executed.
        /// </summary>
        /// <param name="param">The param.</param>
        /// <returns></returns>
        private bool CanDownloadFirmware(object param)
        {
            return isFirmwareSelect;
        }

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region« IDisposable Members »
        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
        }
        #endregion
    }
}
