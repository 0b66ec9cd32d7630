using System;
using System.ComponentModel;
using Zaldato.Net.ENDevCfgCtrl.Models;
using Zaldato.Net.ENDevCfgCtrl.ViewModels;
using Zaldato.Net.NetX;

namespace Zaldato.Net.ENDevCfgCtrl.Services
{
    /// <summary>
    /// The NXD steps of the IP-settings wizard, kept apart from the WPF view model: fills the TCP/IP
    /// template from the device and the IP page, and downloads the NXD to the device.
    /// </summary>
    public class NXDService
    {
        /// <summary>
        /// Channel number, and the channel and driver path pieces that wrap the device IP to form
        /// the connection address in DownloadNXD.
        /// </summary>
        private readonly uint chanel = 1;
        private readonly string chanelPath = ":50111\\cifX0_Ch1";
        private readonly string driverPath = "{B54C8CC7-F333-4135-8405-6E12FC88EE62}\\";
        /// <summary>
        /// Mode values substituted for __FLAG1__ in the configuration template.
        /// </summary>
        private const string modeBootP = "8";
        private const string modeDHCP = "16";
        private const string modeStaticIP = "3";

        /// <summary>
        /// Set by ReceivePackage, which the native toolkit calls during DownloadFile; DownloadNXD throws
        /// it once the download has returned, so no exception crosses the native frames.
        /// </summary>
        private Exception receiveError;

        /// <summary>
        /// Fills the placeholders of the TCP/IP configuration template.
        /// </summary>
        public static string FillTemplate(string nxd, NetWorkDevice netWorkDevice, IPSettingViewModel ipSettingViewModel)
        {
            // create new xml file as RADif binary file
            nxd = nxd.Replace("__IPADDRESS__", netWorkDevice.IpAddress);
            nxd = nxd.Replace("__NETMASK__", netWorkDevice.SubNetMask);
            nxd = nxd.Replace("__GATEWAY__", netWorkDevice.Gateway);

            // Static IP takes precedence when several modes are set; none set throws.
            if (ipSettingViewModel.IsStaticIP)
            {
                nxd = nxd.Replace("__FLAG1__", modeStaticIP);
            }
            else if (ipSettingViewModel.IsBootP)
            {
                nxd = nxd.Replace("__FLAG1__", modeBootP);
            }
            else if (ipSettingViewModel.IsDHCP)
            {
                nxd = nxd.Replace("__FLAG1__", modeDHCP);
            }
            else
            {
                throw new Exception("Internal: No protocol selected like DHCP or static IP");
            }
            return nxd;
        }

        /// <summary>
        /// Download the nxd to the device; run as a BackgroundWorker's DoWork. A failed download
        /// ends as Cancelled, an exception as Error.
        /// </summary>
        public void DownloadNXD(byte[] nxd, string ipAddress, EventHandler<ProgressEventArgs> progressChanged, DoWorkEventArgs ev)
        {
            var res = false;

            // Nothing to download: flagged as failed.
            if (nxd == null)
            {
                ev.Cancel = true;
                return;
            }

            receiveError = null;

            // A new GUID names each connection so the retry does not reuse the first one.
            var odm = new ODMMailboxSocket(Guid.NewGuid().ToString(), driverPath + ipAddress + chanelPath, 0);
            using (var rcx = new RCX(odm, IntPtr.Zero, chanel, 1596))
            {
                rcx.ProgressEvent += progressChanged;
                rcx.ReceivePackageEvent += ReceivePackage;
                res = rcx.DownloadFile("NWID.NXD", nxd);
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

        /// <summary>
        /// Whether the download worker finished without failure or error.
        /// </summary>
        public static bool Succeeded(RunWorkerCompletedEventArgs e)
        {
            return !e.Cancelled && e.Error == null;
        }

        /// <summary>
        /// Event occurs if there is an error.
        /// </summary>
        internal void ReceivePackage(object s, ReceivePackageEventArgs e)
        {
            // Any received package is treated as a download error.
            receiveError = new Exception(String.Format("Internal: Error during download! user: {0} package: {1}", e.PvUser, e.ReceivePackage));
        }
    }
}
