using System;
using System.Collections.Generic;
using Zaldato.Net.ENDevCfgCtrl.Models;
using Zaldato.Net.ENDevCfgCtrl.Services;
using System.ComponentModel;
using System.Windows;
using AxEthernetDeviceConfigLib;
using System.Runtime.InteropServices;
using Zaldato.Net.NetX;
using Zaldato.CAL.Infrastructure;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Practices.Prism.Commands;
using DelegateCommand = Microsoft.Practices.Prism.Commands.DelegateCommand;
using System.Threading;
using System.Windows.Threading;
using Zaldato.Net.ENDevCfgCtrl.Interfaces;
using System.Linq;

namespace Zaldato.Net.ENDevCfgCtrl.ViewModels
{
    /// <summary>
    /// This view model is responsible to provide all structure to interact
    /// with the ENDevCfgCtrl-OCX. All device discovery settings could be done here.
    /// </summary>
    public class EnDeviceConfigWizardViewModel : NotificationObject
    {
        /// <summary>
        /// Channel number, and the channel and driver path pieces that wrap the device IP to form
        /// the connection address in DownloadNXD.
        /// </summary>
        private readonly uint chanel = 1;
        private readonly string chanelPath = ":50111\\cifX0_Ch1";
        private readonly string driverPath = "{B54C8CC7-F333-4135-8405-6E12FC88EE62}\\";
        private readonly string errorODM = "Could not connect to the device";
        private readonly string errorSetIP = "Could not set the IP address";
        /// <summary>
        /// Mode values substituted for __FLAG1__ in the configuration template.
        /// </summary>
        private readonly string modeBootP = "8";
        private readonly string modeDHCP = "16";
        private readonly string modeStaticIP = "3";
        /// <summary>
        /// Set by ReceivePackage, which the native toolkit calls during DownloadFile; DownloadNXD
        /// throws it once the download has returned, so no exception crosses the native frames.
        /// </summary>
        private Exception receiveError;

        private AxEthernetDeviceConfig axEthernetDeviceConfig;

        private bool busy;
        private string busyContent = "Downloading...";

        private DelegateCommand<Window> changeIP;

        private ENDevCtrlViewModel enDevCtrlViewModel;
        private string errorText = string.Empty;
        private DelegateCommand help;
        private IPSettingViewModel ipSettingViewModel;
        private NetWorkDevice netWorkDevice;
        private byte[] nxd;

        private DelegateCommand previous;

        private int progressPartSetIP;

        private int progressRange;
        private int progressValue;
        private bool showError;

        /// <summary>
        /// Devices whose name contains one of these skip the NXD download and finish right after
        /// the IP is set.
        /// </summary>
        private List<string> invalidDevicesForNXD = new List<string>(new string[]{"ILX69-PBS", "ILX56-PBS"});

        private int progressPartCount = 4;
        private int progressPartDownloadNXD = 3;
        private int progressPartTimer = 1;
        private int progressPartTimerWorstCase = 2;
        /// <summary>
        /// Counts of 100 ms sleeps: 60 is about 6 s, 190 is about 19 s before the retry.
        /// </summary>
        private int waitAfterNetIdent = 60;
        private int waitWorstCase = 190;
        
        /// <summary>
        /// Initialize all classes to handle the ENDevice-OCX.
        /// </summary>
        public EnDeviceConfigWizardViewModel()
        {
            // With 4 parts each part covers 25%; ProgressBar adds 25 per part index.
            progressRange = 100 / progressPartCount;

            //create own ocx
            axEthernetDeviceConfig = new AxEthernetDeviceConfig();

            //create a netwowkdevice
            NetWorkDevice = new NetWorkDevice();

            //initialize mand establish a listener
            enDevCtrlViewModel = new ENDevCtrlViewModel(NetWorkDevice, axEthernetDeviceConfig);

            //has to be initialized at the start
            ipSettingViewModel = new IPSettingViewModel(NetWorkDevice);

            // Progress from the control is mapped to part 0 of the bar, the first quarter.
            this.axEthernetDeviceConfig.ConfigProgress += AxEthernetDeviceConfig_ConfigProgress;

            Busy = false;
        }

        /// <summary>
        /// Set a busy if service is running.
        /// </summary>
        public bool Busy
        {
            get { return busy; }
            set
            {
                if (busy != value)
                {
                    busy = value;
                    RaisePropertyChanged(() => Busy);
                }
            }
        }

        /// <summary>
        /// describe the service which is offline
        /// </summary>
        public string BusyContent
        {
            get { return busyContent; }
            set
            {                
                if (busyContent != value)
                {
                    busyContent = value;
                    RaisePropertyChanged(() => BusyContent);
                }
            }
        }

        /// <summary>
        /// Viewmodel for the OCX
        /// </summary>
        public ENDevCtrlViewModel EnDevCtrlViewModel
        {
            get { return enDevCtrlViewModel; }
            set { enDevCtrlViewModel = value; }
        }

        /// <summary>
        /// Spacifies the current error or no error
        /// </summary>
        public string ErrorText
        {
            get { return errorText; }
            set
            {
                if (errorText != value)
                {
                    errorText = value;
                    RaisePropertyChanged(() => ErrorText);
                }
            }
        }

        /// <summary>
        /// ViewModel for the IP Settingview
        /// </summary>
        public IPSettingViewModel IPSettingViewModel
        {
            get { return ipSettingViewModel; }
            set { ipSettingViewModel = value; }
        }

        /// <summary>
        /// Help button is visible
        /// </summary>
        public bool IsHelpAvailable
        {
            //CAL help
            get { return true; }
        }

        /// <summary>
        /// Generated NetWorkDevice
        /// </summary>
        public NetWorkDevice NetWorkDevice
        {
            get { return netWorkDevice; }
            private set { netWorkDevice = value; }
        }

        /// <summary>
        /// The generated Byte Array
        /// </summary>
        public byte[] Nxd
        {
            get { return nxd; }
            set { nxd = value; }
        }

        public int ProgressValue
        {
            get { return progressValue; }
            set
            {
                if (progressValue != value)
                {
                    progressValue = value;
                    RaisePropertyChanged(() => ProgressValue);
                }
            }
        }

        public bool ShowError
        {
            get { return showError; }
            set
            {
                if (showError != value)
                {
                    showError = value;
                    RaisePropertyChanged(() => ShowError);
                }
            }
        }

        /// <summary>
        /// Changes the IP Address of a Device with a NSAT device.
        /// </summary>
        public DelegateCommand<Window> ChangeIP
        {
            get
            {
                // The window is passed so the wizard can close it with DialogResult true on
                // success.
                return changeIP ?? (changeIP = new DelegateCommand<Window>(delegate(Window p)
                                                                               {
                                                                                   // need to call here
                                                                                   ConfigureDevice(p);
                                                                               }));
            }
        }

        /// <summary>
        /// Starts the help file for the Wizard.
        /// </summary>
        public DelegateCommand ExecuteHelp
        {
            get
            {
                return help ?? (help = new DelegateCommand(() => HelpProvider.ShowHelp("1015")));
            }
        }


        /// <summary>
        /// Set configuration to init state, clear the error message.
        /// </summary>
        public DelegateCommand Previous
        {
            get
            {
                return previous ?? (previous = new DelegateCommand(
                                                                        () =>
                                                                            {
                                                                                ShowError = false;
                                                                                ErrorText = string.Empty;
                                                                            }));
            }
        }



        private void ConfigurationFinish(Window p)
        {
            BusyContent = "Finish";
            ProgressValue = 100;

            //no error at the end
            showError = false;

            // The one-second pause runs on the UI thread, so the window shows "Finish" and stays
            // unresponsive briefly before closing.
            Application.Current.Dispatcher.Invoke(
                                                      DispatcherPriority.ApplicationIdle,
                                                      new Action(() =>
                                                                     {
                                                                         Thread.Sleep(1000);
                                                                         Busy = false;
                                                                         if (p != null)
                                                                         {
                                                                             p.DialogResult = true;
                                                                         }
                                                                     }));
        }

        private void ConfigureDevice(Window p)
        {
            ShowError = false;
            ErrorText = string.Empty;
            Busy = true;

            // An empty dispatcher call at idle priority lets the UI render the busy state before
            // the blocking work below.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.ApplicationIdle, new Action(() => { }));

            //setIP and wait
            if (!SetIPAddressToDevice())
            {
                //there is a problem with this operation
                ShowError = true;
                ErrorText = errorSetIP;

                Busy = false;

                return;
            }

            //shortcut for finish
            if (invalidDevicesForNXD.Exists(s => NetWorkDevice.DeviceName.Contains(s)))
            {
                ConfigurationFinish(p);
                return;
            }
            
            // set progress bar to 30% set IP address
            SleepWithProgress(waitAfterNetIdent, progressPartTimer);

            //create binary array as nxd
            Nxd = CreateNXD();

            // Captured by the completion handler so the download is retried once, after a longer
            // wait.
            bool firstTry = true;

            var worker = new BackgroundWorker();
            worker.DoWork += DownloadNXD;
            worker.RunWorkerCompleted += (s, e) =>
                                             {
                                                 // Cancelled is used as the failure signal;
                                                 // DownloadNXD sets it when Nxd is null or the
                                                 // download returns false. An exception in it
                                                 // ends as Error.
                                                 if (!e.Cancelled && e.Error == null)
                                                 {
                                                     // download was successful
                                                     ConfigurationFinish(p);
                                                     return;
                                                 }
                                                 
                                                 if (firstTry)
                                                 {
                                                    firstTry = false;
                                                    // Runs on the UI thread within the completion
                                                    // handler before the second attempt starts.
                                                    SleepWithProgress(waitWorstCase, progressPartTimerWorstCase);
                                                    worker.RunWorkerAsync();
                                                    return;
                                                 }

                                                 // more than one time nothing available
                                                 Busy = false;
                                                 ShowError = true;
                                                 ErrorText = errorODM;
                                             };
            worker.RunWorkerAsync();            
        }
        
        /// <summary>
        /// Setting of progress, progress part indicates the
        /// task to done. Like 1 -> setIP, 2 -> wait, 3 -> NXD, 4 -> finish
        /// </summary>
        /// <param name="progressPart"></param>
        /// <param name="percentage"></param>
        private void ProgressBar(int progressPart, int percentage)
        {
            // Example: part 3 at 50% gives 25*3 + 50*25/100 = 87. Integer division truncates.
            ProgressValue = (progressRange * progressPart) + ((percentage * progressRange) / 100);
        }

        /// <summary>
        /// Sets the new ip address to device
        /// </summary>
        private bool SetIPAddressToDevice()
        {
            BusyContent = "Setting IP address...";

            ICommand changeIPAddress = new IPAddressSettings(NetWorkDevice, axEthernetDeviceConfig);

            return changeIPAddress.Execute();
        }

        /// <summary>
        /// Sleep with progressbar
        /// </summary>
        /// <param name="cycleTime">frequency of progress</param>
        /// <param name="progressPart">Progress percent</param>
        private void SleepWithProgress(int cycleTime, int progressPart){
            for (var i = 0; i < cycleTime; i++)
            {
                Thread.Sleep(100);
                // Reaches at most (cycleTime-1)*100/cycleTime, so the part never shows exactly
                // 100%.
                var result = i * 100 / cycleTime;
                ProgressBar(progressPart, result);
                // Lets queued UI work run between sleeps, since this loop blocks the UI thread.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.ApplicationIdle, new Action(() => { }));
            }
        }

        private void AxEthernetDeviceConfig_ConfigProgress(object sender, _IEthDevConfEvents_ConfigProgressEvent e)
        {
            Application.Current.Dispatcher.Invoke(DispatcherPriority.ApplicationIdle, new Action(() =>
            {
                ProgressBar(progressPartSetIP, (int)e.ulPercent);
            }));
        }

        #region Services

        /// <summary>
        /// Creates a NXD file from the NetWorkDevice ViewModel with the help
        /// of a XML-File. 
        /// </summary>
        /// <returns>NXD as byte array</returns>
        private byte[] CreateNXD()
        {
            BusyContent = "Creating NXD...";

            // get filestream from ressources
            var fileInfo =
                Application.GetResourceStream(
                    new Uri("Zaldato.Net.ENDevCfgCtrl;Component/Resources/TCP_IP_Configuration.xml", UriKind.Relative));

            //read stream
            var reader = new System.IO.StreamReader(fileInfo.Stream);
            var xml = reader.ReadToEnd();

            // create new xml file as RADif binary file
            xml = xml.Replace("__IPADDRESS__", NetWorkDevice.IpAddress);
            xml = xml.Replace("__NETMASK__", NetWorkDevice.SubNetMask);
            xml = xml.Replace("__GATEWAY__", NetWorkDevice.Gateway);

            // Static IP takes precedence when several modes are set; none set throws.
            if (IPSettingViewModel.IsStaticIP)
            {
                xml = xml.Replace("__FLAG1__", modeStaticIP);
            }
            else if (IPSettingViewModel.IsBootP)
            {
                xml = xml.Replace("__FLAG1__", modeBootP);
            }
            else if (IPSettingViewModel.IsDHCP)
            {
                xml = xml.Replace("__FLAG1__", modeDHCP);
            }
            else
            {
                throw new Exception("Internal: No protocol selected like DHCP or static IP");
            }

            return Xml2nxd.XML2NXDBateArray(xml);
        }

        /// <summary>
        /// Download the nxd to the device
        /// </summary>
        private void DownloadNXD(object sender, DoWorkEventArgs ev)
        {
            var res = false;

            // Nothing to download: flagged as failed.
            if (Nxd == null)
            {
                ev.Cancel = true;
                return;
            }

            BusyContent = "Sending NXD...";
            receiveError = null;

            // A new GUID names each connection so the retry does not reuse the first one.
            var odm = new ODMMailboxSocket(Guid.NewGuid().ToString(), driverPath + NetWorkDevice.IpAddress + chanelPath, 0);
            using (var rcx = new RCX(odm, IntPtr.Zero, chanel, 1596))
            {
                rcx.ProgressEvent += ProgressChanged;
                rcx.ReceivePackageEvent += ReceivePackage;
                res = rcx.DownloadFile("NWID.NXD", Nxd);
            }

            // if download failed
            if (!res)
            {
                ev.Cancel = true;
            }
            // Disposed after the RCX has been disposed, so the socket outlives its user.
            odm.Dispose();
            if (receiveError != null)
            {
                throw receiveError;
            }
        }


        #endregion


        #region Events

        /// <summary>
        /// Event occured when the download progress is changed.
        /// </summary>
        private void ProgressChanged(object s, ProgressEventArgs e)
        {
            //call gui thread
            Application.Current.Dispatcher.Invoke(
                                        DispatcherPriority.ApplicationIdle,
                                        new Action(() =>
                                                       {
                                                           //set progress per package download
                                                           var progress = (int)((e.Step * 100) / e.MaxStep);
                                                           ProgressBar(progressPartDownloadNXD, progress);
                                                       }));
        }

        /// <summary>
        /// Event occurs if there is an error.
        /// </summary>
        private void ReceivePackage(object s, ReceivePackageEventArgs e)
        {
            // Any received package is treated as a download error.
            receiveError = new Exception(String.Format("Internal: Error during download! user: {0} package: {1}", e.PvUser, e.ReceivePackage));
        }

        #endregion
    }
}
