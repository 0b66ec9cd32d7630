using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;
using System.Xml.Linq;
using AxEthernetDeviceConfigLib;
using EnDevCfgInterfaceLib;
using EthernetDeviceConfigLib;
using Xunit;
using Zaldato.Net.ENDevCfgCtrl.Models;
using Zaldato.Net.ENDevCfgCtrl.Services;
using Zaldato.Net.ENDevCfgCtrl.ViewModels;
using Zaldato.Net.NetX;

namespace Zaldato.Tests.Ethernet
{
    public class EthernetDeviceSetupTests
    {
        /// <summary>The control's address interface: keeps what SetDeviceAddress is sent.</summary>
        private class Control : IEthDevConfControl2
        {
            public uint[] Sent;
            public string Mac;
            public void ShowControlElement(uint element, bool show) { }
            public void EnableBuiltInMenu(bool enable) { }
            public bool IsScanActive() { return false; }
            public void StartScan(uint timeout) { }
            public void StopScan() { }
            public uint SetDeviceAddress(uint protocol, string mac, bool permanent, uint ip, uint mask, uint gw, uint timeout)
            {
                Sent = new[] { protocol, ip, mask, gw };
                Mac = mac;
                return 0;
            }
        }

        /// <summary>An AxEthernetDeviceConfig holding the control, as AxHost holds the created ActiveX.</summary>
        private static AxEthernetDeviceConfig Host(Control control)
        {
            var ax = new AxEthernetDeviceConfig();
            typeof(System.Windows.Forms.AxHost).GetField("instance", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(ax, control);
            return ax;
        }

        [Fact]
        public void SelectedDeviceAddressGoesToTheControlFirstOctetHigh()
        {
            var device = new NetWorkDevice();
            var control = new Control();
            var ax = Host(control);
            var scan = new ENDevCtrlViewModel(device, ax);
            // As the scan view hands on GetDevice's values.
            scan.IpAddress = IPAddressSettings.SwichtAddressBytes(0xC0A80001u);
            scan.Gateway = IPAddressSettings.SwichtAddressBytes(0xC0A800FEu);
            scan.MacAddress = "00-02-A2-00-00-01";
            scan.Protocol = 2;

            Assert.Equal("192.168.0.1", device.IpAddress);
            Assert.True(new IPAddressSettings(device, ax).Execute());
            Assert.Equal(new uint[] { 2, 0xC0A80001u, 0xFFFFFF00u, 0xC0A800FEu }, control.Sent);
            Assert.Equal("00-02-A2-00-00-01", control.Mac);
        }

        [Theory]
        [InlineData(1u, ENetWorkProtocols.NetIdent)]
        [InlineData(2u, ENetWorkProtocols.DCP)]
        [InlineData(3u, ENetWorkProtocols.NetIdent_and_DCP)]
        [InlineData(4u, ENetWorkProtocols.None)]
        public void ReportedProtocolIsSentBackAsReported(uint reported, ENetWorkProtocols expected)
        {
            var device = new NetWorkDevice();
            var control = new Control();
            var ax = Host(control);
            new ENDevCtrlViewModel(device, ax).Protocol = reported;

            Assert.Equal(expected, device.Protocol);
            if (expected == ENetWorkProtocols.None)
            {
                Assert.Throws<Exception>(() => new IPAddressSettings(device, ax).Execute());
            }
            else
            {
                new IPAddressSettings(device, ax).Execute();
                Assert.Equal(reported, control.Sent[0]);
            }
        }

        [Fact]
        public void DeviceChangesAreNamedAndMirroredOnTheIPPage()
        {
            var device = new NetWorkDevice();
            var page = new IPSettingViewModel(device);
            var changes = new List<string>();
            device.netWorkDeviceChanges += (s, e) => changes.Add(e.Property.Property);

            var scan = new ENDevCtrlViewModel(device, new AxEthernetDeviceConfig());
            scan.IpAddress = new byte[] { 192, 0, 2, 10 };
            scan.Gateway = new byte[] { 192, 0, 2, 1 };
            scan.MacAddress = "00-02-A2-00-00-01";
            scan.DeviceName = "device";
            scan.Protocol = 1;
            device.IpAddress = "192.0.2.10";

            Assert.Equal(new[] { "SubNetMask", "IP", "Gateway", "Mac", "DeviceName", "Protocol" }, changes);
            Assert.Equal(new byte[] { 192, 0, 2, 10 }, page.IpAddress);
            Assert.Equal(new byte[] { 255, 255, 255, 0 }, page.SubNetMask);
            Assert.Equal(new byte[] { 192, 0, 2, 1 }, page.Gateway);
            Assert.Equal("00-02-A2-00-00-01", page.MacID);
            Assert.Equal("device", page.DeviceName);
            Assert.Equal("192.0.2.10", device.OldIPAddress);
        }

        [Theory]
        [InlineData(true, false, false, "3")]
        [InlineData(false, true, false, "16")]
        [InlineData(false, false, true, "8")]
        [InlineData(false, false, false, null)]
        public void TemplateIsFilledWithTheDeviceAndTheMode(bool isStaticIP, bool isDHCP, bool isBootP, string flag)
        {
            var device = new NetWorkDevice { IpAddress = "192.0.2.10", SubNetMask = "255.255.255.0", Gateway = "192.0.2.1" };
            var page = new IPSettingViewModel(device) { IsStaticIP = isStaticIP, IsDHCP = isDHCP, IsBootP = isBootP };
            // The template as the pack URI ...;Component/Resources/TCP_IP_Configuration.xml finds it.
            var template = new System.IO.StreamReader(new ResourceManager("Zaldato.Net.ENDevCfgCtrl.g", typeof(NXDService).Assembly)
                .GetStream("resources/tcp_ip_configuration.xml")).ReadToEnd();

            if (flag == null)
            {
                Assert.Throws<Exception>(() => NXDService.FillTemplate(template, device, page));
                return;
            }
            var xml = XDocument.Parse(NXDService.FillTemplate(template, device, page)).Root;
            Assert.Equal(new[] { "192.0.2.10", "255.255.255.0", "192.0.2.1", flag },
                new[] { "IPAddress", "NetMask", "Gateway", "Flags" }.Select(n => xml.Element(n).Value));
        }

        [Theory]
        [InlineData(null)]
        [InlineData(new byte[] { 1, 2, 3 })]
        public void FailedDownloadIsNotSuccess(byte[] nxd)
        {
            // Here the download fails: no NXD, or no device-management server (COM) to reach 127.0.0.1.
            RunWorkerCompletedEventArgs completed = null;
            var done = new ManualResetEvent(false);
            var context = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(null);
            try
            {
                var worker = new BackgroundWorker();
                worker.DoWork += (s, e) => new NXDService().DownloadNXD(nxd, "127.0.0.1", null, e);
                worker.RunWorkerCompleted += (s, e) => { completed = e; done.Set(); };
                worker.RunWorkerAsync();
                Assert.True(done.WaitOne(30000));
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(context);
            }
            Assert.False(NXDService.Succeeded(completed));
        }

        [Fact]
        public void NullNxdIsNotDownloaded()
        {
            var ev = new DoWorkEventArgs(null);
            new NXDService().DownloadNXD(null, "127.0.0.1", null, ev);
            Assert.True(ev.Cancel);
        }

        [Fact]
        public void ReceivedPackageThrowsNothingIntoTheNativeCallback()
        {
            Assert.Null(Record.Exception(() => new NXDService().ReceivePackage(null, new ReceivePackageEventArgs(new byte[] { 1 }, IntPtr.Zero))));
        }

        /// <summary>A connection point that keeps the sinks advised to it.</summary>
        private class ConnectionPoint : IConnectionPointContainer, IConnectionPoint
        {
            public readonly Dictionary<int, object> Sinks = new Dictionary<int, object>();
            private int next;
            public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP) { ppCP = this; }
            public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { throw new NotSupportedException(); }
            public void GetConnectionInterface(out Guid pIID) { throw new NotSupportedException(); }
            public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) { ppCPC = this; }
            public void Advise(object pUnkSink, out int pdwCookie) { pdwCookie = ++next; Sinks[pdwCookie] = pUnkSink; }
            public void Unadvise(int dwCookie) { Sinks.Remove(dwCookie); }
            public void EnumConnections(out IEnumConnections ppEnum) { throw new NotSupportedException(); }
        }

        [Fact]
        public void ControlEventsReachHandlersAndDisposeUnadvisesEverySink()
        {
            var point = new ConnectionPoint();
            var provider = (_IEthDevConfEvents_Event)Activator.CreateInstance(
                typeof(_IEthDevConfEvents_Event).Assembly.GetType("EthernetDeviceConfigLib._IEthDevConfEvents_EventProvider"), point);
            uint percent = 0;
            provider.ScanProgress += p => percent = p;
            provider.DeviceSelected += i => { };

            foreach (_IEthDevConfEvents sink in point.Sinks.Values)
            {
                sink.ScanProgress(50);
            }
            ((IDisposable)provider).Dispose();

            Assert.Equal(50u, percent);
            Assert.Empty(point.Sinks);
        }
    }
}
