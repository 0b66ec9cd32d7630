/*
 * Exercises the ODM wrapper layer at three points. It parses comma-separated KEY=value strings
 * into driver and information objects, and turns callback calls into .NET events with their
 * arguments. It also calls RCX's private packet-transfer function through a fake mailbox socket
 * and an unmanaged buffer, so both the sent packet and the bytes written back can be checked.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using Xunit;
using Zaldato.Net.NetX;
using Zaldato.Net.ODMV3;

namespace Zaldato.Tests.Communication
{
    public class OdmStringTests
    {
        [Fact]
        public void DriverStringGivesEachField()
        {
            // Each comma-separated KEY=value pair fills the property of the same name, and braces
            // inside values are kept as they are, as the expected array shows.
            var d = new ODMDriverInfo("CLSID={5D71AE76-D534-4cdc-9DD8-607B28E3ED89},NAME=netX Driver,VENDOR=V,VERSION=1.2.3,DATAFMT={795869C2-9A4D-4F25-85FD-9E6E0A9946B3},CONFIGCTRL={4EC308E1}");
            Assert.Equal(new[] { "{5D71AE76-D534-4cdc-9DD8-607B28E3ED89}", "netX Driver", "V", "1.2.3", "{795869C2-9A4D-4F25-85FD-9E6E0A9946B3}", "{4EC308E1}" },
                         new[] { d.CLSID, d.NAME, d.VENDOR, d.VERSION, d.DATAFMT, d.CONFIGCTRL });
        }

        [Fact]
        public void InformationStringKeysAreCaseSensitiveAndAbsentOnesNull()
        {
            // Lower-case "vendor" does not fill Vendor, so keys are matched exactly and a property
            // whose key never matches stays null.
            var i = new ODMInformation("NAME=ODM,VERSION=3.1,vendor=x");
            Assert.Equal("ODM", i.Name);
            Assert.Equal("3.1", i.Version);
            Assert.Null(i.Vendor);
        }

        [Fact]
        public void EntryWithoutValueIsRejected()
        {
            // An entry with no '=' is expected to throw IndexOutOfRangeException rather than be
            // skipped or read as an empty value.
            Assert.Throws<IndexOutOfRangeException>(() => new ODMInformation("NAME=ODM,VERSION"));
        }
    }

    public class OdmCallbackTests
    {
        [Fact]
        public void DeviceStateChangeCarriesNewStateAndExtendedInfo()
        {
            // The delegate given here runs each action it receives at once. The later tests pass
            // null and still expect their events, so raw packets and progress do not depend on it.
            var cb = new ODMCallback(a => a());
            DeviceStateChangEventArgs got = null;
            cb.DeviceStateChanged += (s, e) => got = e;
            cb.OnDeviceStateChange(3, 0x55);
            Assert.Equal(3u, got.newState);
            Assert.Equal(0x55u, got.extendedInfo);
        }

        [Fact]
        public void RawPacketIsRaisedWithACopyOfItsData()
        {
            var cb = new ODMCallback(null);
            RawEventArgs got = null;
            cb.PacketReceived += (s, e) => got = e;
            Array data = new byte[] { 1, 2, 3 };
            cb.OnReceiveRawPacket(Guid.Empty, ref data, 7, 8, 9);
            Assert.NotNull(got);
            Assert.Equal(new byte[] { 1, 2, 3 }, (byte[])got.Data);
            // got.Data must be a different array from the one passed by ref, so the handler holds
            // a copy rather than the caller's own buffer.
            Assert.NotSame(data, got.Data);
            // The three trailing arguments map in order to UserHandle, PacketState and
            // PacketHandle.
            Assert.Equal(new[] { 7u, 8u, 9u }, new[] { got.UserHandle, got.PacketState, got.PacketHandle });
        }

        [Fact]
        public void ProgressCarriesStepTextErrorAndDone()
        {
            var cb = new ODMCallback(null);
            ProgressEventArgs got = null;
            cb.ProgressChanged += (s, e) => got = e;
            cb.OnProgress(2, 5, "Download", -1, 1);
            // The values are compared as boxed objects, so their types count too. Step and MaxStep
            // are uint, Error is int (here -1) and Finished is sbyte.
            Assert.Equal(new object[] { 2u, 5u, "Download", -1, (sbyte)1 }, new object[] { got.Step, got.MaxStep, got.StepDescription, got.Error, got.Finished });
        }
    }

    public class RcxPacketPipeTests
    {
        /// <summary>
        /// Records the array handed to TransferPacket and answers with a preset reply, so the test
        /// sees both directions of one exchange.
        /// </summary>
        class FakeSocket : IDeviceMailboxSocket
        {
            public byte[] Sent; public byte[] Reply;
            public bool Open() { return true; }
            public void Close() { }
            public void TransferPacket(ref Array sendData, out Array recData, uint timeout)
            {
                Sent = (byte[])sendData; recData = Reply;
            }
        }

        // The toolkit calls RCX's transfer function for each packet: the packet goes to the socket
        // and the reply lands in the toolkit's receive buffer, cut at the buffer's size.
        [Fact]
        public void ToolkitPacketGoesThroughSocketAndReplyIsCutToBuffer()
        {
            var socket = new FakeSocket { Reply = new byte[] { 10, 11, 12, 13, 14, 15 } };
            var rcx = new RCX(socket, IntPtr.Zero);
            // TransferPacket is non-public, so it is looked up and invoked through reflection.
            var transfer = typeof(RCX).GetMethod("TransferPacket", BindingFlags.Instance | BindingFlags.NonPublic);
            IntPtr buffer = Marshal.AllocHGlobal(8);
            try
            {
                // AllocHGlobal leaves memory uninitialised, so the buffer is zeroed first to make
                // untouched bytes predictable.
                Marshal.Copy(new byte[8], 0, buffer, 8);
                var send = new byte[] { 1, 2, 3 };
                // The 4u bounds what is written back. The six-byte reply 10..15 lands as 10, 11,
                // 12, 13 and bytes 4 to 7 stay zero, showing nothing is written past that size.
                var rc = transfer.Invoke(rcx, new object[] { IntPtr.Zero, send, buffer, 4u, 100u, IntPtr.Zero, IntPtr.Zero });
                var back = new byte[8];
                Marshal.Copy(buffer, back, 0, 8);
                Assert.Equal((int)ZaldatoResult.ODM_EOK, (int)rc);
                // Assert.Same shows the managed send array reaches the socket itself, not a copy
                // of it.
                Assert.Same(send, socket.Sent);
                Assert.Equal(new byte[] { 10, 11, 12, 13, 0, 0, 0, 0 }, back);
            }
            finally { Marshal.FreeHGlobal(buffer); }
        }
    }
}
