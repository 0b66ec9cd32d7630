/*
 * Checks the path from a scanned Ethernet device to the address sent back to it. The scan view
 * model writes into a shared NetWorkDevice, IPAddressSettings reads that device and calls
 * SetDeviceAddress on the control held by an AxEthernetDeviceConfig, and IPSettingViewModel
 * mirrors the same device. The control is a fake placed into AxHost's private instance field, so
 * no ActiveX is created. A last test drives the COM event provider over a fake connection point to
 * check that handlers receive events and that disposing removes every advised sink.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices.ComTypes;
using AxEthernetDeviceConfigLib;
using EnDevCfgInterfaceLib;
using EthernetDeviceConfigLib;
using Xunit;
using Zaldato.Net.ENDevCfgCtrl.Models;
using Zaldato.Net.ENDevCfgCtrl.Services;
using Zaldato.Net.ENDevCfgCtrl.ViewModels;

namespace Zaldato.Tests.Ethernet
{
    public class EthernetDeviceSetupTests
    {
        /// <summary>The control's address interface: keeps what SetDeviceAddress is sent.</summary>
        private class Control : IEthDevConfControl2
        {
            /// <summary>
            /// Holds protocol, IP, mask and gateway in that order, which is the order the asserts
            /// compare.
            /// </summary>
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
            // Writing AxHost's private instance field makes the host's interface calls land on the
            // fake.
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
            // As the scan view hands on GetDevice's values, most significant byte first.
            scan.IpAddress = new byte[] { 192, 168, 0, 1 };
            scan.Gateway = new byte[] { 192, 168, 0, 254 };
            scan.MacAddress = "00-02-A2-00-00-01";
            scan.Protocol = 2;

            // The device keeps the address as a dotted string built from the four bytes in order.
            Assert.Equal("192.168.0.1", device.IpAddress);
            Assert.True(new IPAddressSettings(device, ax).Execute());
            Assert.Equal(new uint[] { 2, 0xC0A80001u, 0xFFFFFF00u, 0xC0A800FEu }, control.Sent);
            Assert.Equal("00-02-A2-00-00-01", control.Mac);
        }

        /// <summary>
        /// Reported values 1, 2 and 3 map to NetIdent, DCP and both. Value 4 maps to None, for
        /// which Execute is expected to throw.
        /// </summary>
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
                // Assert.Throws demands exactly System.Exception, not a subclass of it.
                Assert.Throws<Exception>(() => new IPAddressSettings(device, ax).Execute());
            }
            else
            {
                new IPAddressSettings(device, ax).Execute();
                // The number sent as protocol equals the one reported, so the enum round-trips to
                // the same uint.
                Assert.Equal(reported, control.Sent[0]);
            }
        }

        [Fact]
        public void DeviceChangesAreNamedAndMirroredOnTheIPPage()
        {
            var device = new NetWorkDevice();
            var page = new IPSettingViewModel(device);
            var changes = new List<string>();
            // e.Property.Property carries the name of what changed, so collecting these checks
            // both the names and their order.
            device.netWorkDeviceChanges += (s, e) => changes.Add(e.Property.Property);

            // This host has no control in it, which is enough because the test never calls
            // Execute.
            var scan = new ENDevCtrlViewModel(device, new AxEthernetDeviceConfig());
            scan.IpAddress = new byte[] { 192, 0, 2, 10 };
            scan.Gateway = new byte[] { 192, 0, 2, 1 };
            scan.MacAddress = "00-02-A2-00-00-01";
            scan.DeviceName = "device";
            scan.Protocol = 1;
            // Set directly on the device, with the address it already holds.
            device.IpAddress = "192.0.2.10";

            // Six names come from six assignments, with SubNetMask raised first although no mask
            // was ever assigned.
            Assert.Equal(new[] { "SubNetMask", "IP", "Gateway", "Mac", "DeviceName", "Protocol" }, changes);
            Assert.Equal(new byte[] { 192, 0, 2, 10 }, page.IpAddress);
            Assert.Equal(new byte[] { 255, 255, 255, 0 }, page.SubNetMask);
            Assert.Equal(new byte[] { 192, 0, 2, 1 }, page.Gateway);
            Assert.Equal("00-02-A2-00-00-01", page.MacID);
            Assert.Equal("device", page.DeviceName);
            // OldIPAddress reads the address that was in place both before and after the direct
            // assignment.
            Assert.Equal("192.0.2.10", device.OldIPAddress);
        }

        /// <summary>A connection point that keeps the sinks advised to it.</summary>
        private class ConnectionPoint : IConnectionPointContainer, IConnectionPoint
        {
            /// <summary>
            /// Advised sinks are keyed by cookie; cookies count up from 1, and Unadvise removes the
            /// entry.
            /// </summary>
            public readonly Dictionary<int, object> Sinks = new Dictionary<int, object>();
            private int next;
            /// <summary>
            /// Every interface ID resolves to this one point, so all of the provider's advises land
            /// in Sinks.
            /// </summary>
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
            // The event provider is created by its type name through reflection and given the fake
            // as its connection point container.
            var provider = (_IEthDevConfEvents_Event)Activator.CreateInstance(
                typeof(_IEthDevConfEvents_Event).Assembly.GetType("EthernetDeviceConfigLib._IEthDevConfEvents_EventProvider"), point);
            uint percent = 0;
            provider.ScanProgress += p => percent = p;
            provider.DeviceSelected += i => { };

            // Every advised sink is sent ScanProgress(50), and percent ends at 50 only if one of
            // them forwards it to the handler.
            foreach (_IEthDevConfEvents sink in point.Sinks.Values)
            {
                sink.ScanProgress(50);
            }
            ((IDisposable)provider).Dispose();

            Assert.Equal(50u, percent);
            // After Dispose no sink remains, so the sink behind each hooked event was unadvised.
            Assert.Empty(point.Sinks);
        }
    }
}
