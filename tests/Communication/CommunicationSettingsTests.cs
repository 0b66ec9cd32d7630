using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml.Linq;
using Xunit;
using Zaldato.CAL.CommunicationSettings;
using Zaldato.CAL.CommunicationSettings.FirmwareDownload;
using Zaldato.TypeDefinitions;

namespace Zaldato.Tests.Communication
{
    /// <summary>
    /// Each check gives the assignment string its expected parts. The setting's events and flags
    /// are asserted together, so a change to parsing that skips the event or the dirty flag fails
    /// here too.
    /// </summary>
    public class CommunicationSettingTests
    {
        // The device assignment control hands the setting "PATH=<path>,SLOTNUMBER=<n>".
        [Fact]
        public void ControlAssignmentIsStoredWithoutPathPrefixAndSlot()
        {
            var setting = new CommunicationSettingEx();
            int changed = 0;
            setting.AssignmentChanged += (s, e) => changed++;
            // The PATH= prefix and the SLOTNUMBER part are split off. AssignmentChanged is
            // expected to fire once per call.
            setting.SetAssignment("PATH=\\cifX0_Ch0,SLOTNUMBER=3");
            string assignment;
            setting.GetAssignment(out assignment);
            Assert.Equal("\\cifX0_Ch0", assignment);
            Assert.Equal("3", setting.SlotNumber);
            Assert.Equal(1, changed);
            Assert.True(setting.IsDirty);

            // The setter parses the same way as SetAssignment, without the PATH= prefix. A slot
            // that is not a number is expected to come back as "0".
            setting.Assignment = "cifX1_Ch0,SLOTNUMBER=n/a";
            Assert.Equal("cifX1_Ch0", setting.Assignment);
            Assert.Equal("0", setting.SlotNumber);
        }

        [Fact]
        public void SaveAndLoadKeepEverySetting()
        {
            var saved = new CommunicationSetting
            {
                Assignment = "cifX0_Ch0,SLOTNUMBER=2", BrowseDriverFilter = "{D1}", BrowseInfoFilter = "info",
                CurrentBrowseInfoFilter = "current", DataFMT = "{795869C2-9A4D-4F25-85FD-9E6E0A9946B3}", FdtProtocol = "PROFIBUS"
            };
            // Save is expected to clear IsDirty, so a saved setting counts as unchanged.
            var stream = new MemoryStream();
            saved.Save(stream);
            Assert.False(saved.IsDirty);

            // The stream is rewound before each read, because Save leaves it at the end.
            stream.Position = 0;
            var xml = XElement.Load(stream);
            Assert.Equal("CommunicationSetting", xml.Name.LocalName);
            // The saved Assignment carries no slot. SlotNumber "2" is its own element, taken from
            // the SLOTNUMBER part set above.
            Assert.Equal(new[] { "cifX0_Ch0", "{D1}", "info", "2", "current", "{795869C2-9A4D-4F25-85FD-9E6E0A9946B3}", "PROFIBUS" },
                new[] { "Assignment", "BrowseDriverFilter", "BrowseInfoFilter", "SlotNumber", "CurrentBrowseInfoFilter", "DataFMT", "FdtProtocol" }
                    .Select(name => (string)xml.Element(name)));

            stream.Position = 0;
            var loaded = new CommunicationSetting();
            // Load is expected to leave the setting clean, as a freshly saved one is.
            loaded.Load(stream);
            Assert.Equal(new[] { "cifX0_Ch0", "2", "{D1}", "info", "current", "PROFIBUS" },
                new[] { loaded.Assignment, loaded.SlotNumber, loaded.BrowseDriverFilter, loaded.BrowseInfoFilter, loaded.CurrentBrowseInfoFilter, loaded.FdtProtocol });
            Assert.False(loaded.IsRCS);
            Assert.False(loaded.IsDirty);
        }
    }

    public class SelectionControlTests
    {
        // The driver screen builds this control; its designer resources hold no saved ActiveX state.
        [Fact]
        public void DriverSelectionControlIsBuiltWithItsActiveXHost()
        {
            // Exactly one child control is expected, the ActiveX host.
            using (var control = new Zaldato.SYCONnet.netOPCDriverSelectionControl())
            {
                Assert.IsType<AxnetOPCDriverSelectionControlLib.AxnetOPCDriverSelectionControl>(Assert.Single(control.Controls.Cast<object>()));
            }
        }
    }

    public class ConfirmationDataTests
    {
        /// <summary>
        /// The array is pinned so the garbage collector cannot move it while PtrToStructure copies
        /// from its address. This overload fills an existing object, so T must be a class with
        /// sequential or explicit layout; a value type throws. The data must be at least as long as
        /// the structure.
        /// </summary>
        static T Read<T>(byte[] data) where T : new()
        {
            var target = new T();
            var handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try { Marshal.PtrToStructure(handle.AddrOfPinnedObject(), target); }
            finally { handle.Free(); }
            return target;
        }

        // The presentation models fill these from the confirmations 0x1EB9 and 0x1E35.
        [Fact]
        public void ConfirmationsAreReadByteForByte()
        {
            // Bytes are laid out as 0 device number, 4 serial number, 8..15 four hardware options,
            // 16 device class, 18 hardware revision, 19 compatibility and 32 ROM code revision.
            // Bytes 20..31 stay zero. BitConverter writes in host order, so this assumes a
            // little-endian machine.
            var hw = new byte[36];
            BitConverter.GetBytes(0x11223344u).CopyTo(hw, 0);
            BitConverter.GetBytes(0x55667788u).CopyTo(hw, 4);
            for (int i = 0; i < 4; i++) BitConverter.GetBytes((ushort)(0x10 * (i + 1))).CopyTo(hw, 8 + 2 * i);
            BitConverter.GetBytes((ushort)0x0C).CopyTo(hw, 16);
            hw[18] = 4; hw[19] = 2;
            BitConverter.GetBytes(0xAABBCCDDu).CopyTo(hw, 32);
            var ident = Read<RCX_HW_IDENTIFY_CNF_DATA>(hw);
            Assert.Equal(new object[] { 0x11223344u, 0x55667788u, (ushort)0x0C, (byte)4, (byte)2, 0xAABBCCDDu },
                new object[] { ident.ulDeviceNumber, ident.ulSerialNumber, ident.usDeviceClass, ident.bHwRevision, ident.bHwCompatibility, ident.ulRomcodeRevision });
            Assert.Equal(new ushort[] { 0x10, 0x20, 0x30, 0x40 }, ident.ausHwOptions);

            // Byte 0 is the channel type, 8 the communication class and 10 the protocol class.
            var block = new byte[16];
            block[0] = 5;
            BitConverter.GetBytes((ushort)4).CopyTo(block, 8);
            BitConverter.GetBytes((ushort)0x0A).CopyTo(block, 10);
            // tSystem and tCom are both read from these same 16 bytes, so they overlay each other.
            var info = Read<RCX_READ_CHNL_INFO_BLOCK_CNF_DATA>(block).tChannelInfo;
            Assert.Equal(5, info.tSystem.bChannelType);
            Assert.Equal(4, info.tCom.usCommunicationClass);
            Assert.Equal(0x0A, info.tCom.usProtocolClass);
        }
    }

    // The string table comes from the build output: Resource/ZaldatoDeviceParameter.xml beside the
    // folder of the part's assembly, as 011 ships it; without it every check below throws.
    public class FirmwareFileTests : IDisposable
    {
        /// <summary>
        /// GetTempFileName creates the empty file, and Dispose removes it after each test.
        /// </summary>
        readonly string file = Path.GetTempFileName();

        public void Dispose() { File.Delete(file); }

        // A V3 .nxf header: boot header (64), common header V3 (64), device info (64), 6 module infos (32 each).
        static byte[] NxfHeader(ushort manufacturer, ushort deviceClass, byte compatibility, ushort[] hwOptions)
        {
            // The header takes 384 bytes, and 16 more follow. The common header starts at 64, the
            // device info at 128 and module info 0 at 192.
            var h = new byte[384 + 16];
            BitConverter.GetBytes(0x00030000u).CopyTo(h, 64);       // uiHeaderVersion
            h[80] = 1;                                                // bNumModuleInfos
            BitConverter.GetBytes(manufacturer).CopyTo(h, 132);
            BitConverter.GetBytes(deviceClass).CopyTo(h, 134);
            h[136] = compatibility;
            for (int i = 0; i < 4; i++) BitConverter.GetBytes(hwOptions[i]).CopyTo(h, 140 + 2 * i);
            ushort[] version = { 2, 3, 4, 5 };
            for (int i = 0; i < 4; i++) BitConverter.GetBytes(version[i]).CopyTo(h, 160 + 2 * i);
            BitConverter.GetBytes((ushort)2).CopyTo(h, 192 + 4);       // module 0: communication class
            BitConverter.GetBytes((ushort)0x13).CopyTo(h, 192 + 6);    // module 0: protocol class
            return h;
        }

        static RCX_HW_IDENTIFY_CNF_DATA Device(ushort deviceClass, byte compatibility, params ushort[] hwOptions)
        {
            return new RCX_HW_IDENTIFY_CNF_DATA { usDeviceClass = deviceClass, bHwCompatibility = compatibility, ausHwOptions = hwOptions };
        }

        [Fact]
        public void NxfHeaderThatFitsTheDeviceIsAccepted()
        {
            // File option 1 is 0 while the device has 0x30, and the file is still accepted. Both 0
            // and 0xFFFE print as "-".
            File.WriteAllBytes(file, NxfHeader(1, 0x11, 2, new ushort[] { 0x10, 0, 0xFFFE, 0x80 }));
            string hwOptions, fileInfo, fwVersion, invalid;
            Assert.True(FwCheck.InterpretNetXFirmware(file, Device(0x11, 2, 0x10, 0x30, 0xFFFE, 0x80), 1, out hwOptions, out fileInfo, out fwVersion, out invalid));
            Assert.Equal("2.3.4.5", fwVersion);
            Assert.Equal("Serial RS232/RS422/RS485/-/-/Ethernet", hwOptions);
            Assert.EndsWith(", PROFIBUS DP MASTER", fileInfo);
            Assert.Equal("", invalid);
        }

        // Without the HWIdentification folder the names answer "UNDEFINED (0x...)".
        [Fact]
        public void EachMismatchIsNamed()
        {
            File.WriteAllBytes(file, NxfHeader(1, 0x11, 2, new ushort[] { 0x10, 0, 0, 0 }));
            string hwOptions, fileInfo, fwVersion, invalid;
            // Every field differs here, and manufacturer 7 is passed against the file's 1. Each
            // mismatch gets its own line ending in "\n".
            Assert.False(FwCheck.InterpretNetXFirmware(file, Device(0x12, 3, 0x80, 0, 0, 0), 7, out hwOptions, out fileInfo, out fwVersion, out invalid));
            Assert.Equal("Manufacturer: UNDEFINED (0x0001) (file), UNDEFINED (0x0007) (device)\n" +
                         "Device class: UNDEFINED (0x0011) (file), UNDEFINED (0x0012) (device)\n" +
                         "Hardware compatibility: 2 (file), 3 (device)\n" +
                         "Hardware options: Serial RS232/RS422/RS485/-/-/- (file), Ethernet/-/-/- (device)\n", invalid);
        }

        [Fact]
        public void OlderFirmwareHeaderIsReadFromItsOwnLayout()
        {
            // The version 1 layout is packed: device class at 128, compatibility at 130, options
            // from the unaligned 131, and three 32-bit revisions from 151 that give "1.2.3".
            var h = new byte[247];
            BitConverter.GetBytes(0x00010000u).CopyTo(h, 64);          // common header version 1
            BitConverter.GetBytes((ushort)0x11).CopyTo(h, 128);        // usDeviceClass
            h[130] = 2;                                                 // bHwCompatibility
            BitConverter.GetBytes((ushort)0x80).CopyTo(h, 131);        // ausHwOptions[0]
            for (int i = 0; i < 3; i++) BitConverter.GetBytes((uint)(i + 1)).CopyTo(h, 151 + 4 * i);   // auiSwRevision
            File.WriteAllBytes(file, h);
            string hwOptions, fileInfo, fwVersion, invalid;
            Assert.True(FwCheck.InterpretNetXFirmware(file, Device(0x11, 2, 0x80, 0, 0, 0), 1, out hwOptions, out fileInfo, out fwVersion, out invalid));
            Assert.Equal("1.2.3", fwVersion);
            Assert.Equal("Ethernet/-/-/-", hwOptions);

            // A file too short for any header is expected to give false rather than throw.
            File.WriteAllBytes(file, new byte[100]);
            Assert.False(FwCheck.InterpretNetXFirmware(file, Device(0x11, 2, 0x80, 0, 0, 0), 1, out hwOptions, out fileInfo, out fwVersion, out invalid));
        }
    }
}
