/*
 * Builds an OPC configuration on a Unity container with a stub communication setting and a
 * progress monitor that does nothing, then feeds it process data XML through the fieldbus
 * configuration's PDI object. Each test checks what the item server configuration makes of that
 * XML: which signals it lists, the byte access paths and path texts it computes on save, the
 * status node it adds, how it validates user values, and how values survive a save and reload.
 * Save rewinds its stream, Read parses the saved bytes as UTF-8 XML, and Reload loads them into a
 * fresh ItemServerConfiguration. xUnit runs the constructor again for every test, so each test
 * starts from an empty configuration.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Logging;
using Unity;
using Xunit;
using Zaldato.CAL.Infrastructure;
using Zaldato.CAL.Infrastructure.Interface;
using Zaldato.Interfaces;
using Zaldato.Model.OPCConfiguration;
using Zaldato.XML.ProssesData;
using SignalData = Zaldato.Model.OPCConfiguration.ItemServerConfiguration.SignalData;

namespace Zaldato.Tests.OPC
{
    using ProcessData = Zaldato.XML.ProssesData.ProcessData;
    using Signal = Zaldato.XML.ProssesData.Signal;

    /// <summary>The communication setting of a project, as 011 keeps it.</summary>
    public class Setting : ICommunicationSetting, IPersistStream
    {
        /// <summary>
        /// Only Assignment, CurrentBrowseInfoFilter, DataFMT and FdtProtocol keep a value; the
        /// filters drop what they are given, and the remaining members return fixed values.
        /// </summary>
        public string Assignment { get; set; }
        public string BrowseDriverFilter { set { } }
        public string BrowseInfoFilter { set { } }
        public string CurrentBrowseInfoFilter { get; set; }
        public string DataFMT { get; set; }
        public string FdtProtocol { get; set; }
        public string SlotNumber { get { return "0"; } }
        public bool IsRCS { get { return false; } }
        /// <summary>
        /// Handlers are neither stored nor raised, so anything listening for assignment changes
        /// never hears from this setting.
        /// </summary>
        public event EventHandler AssignmentChanged { add { } remove { } }
        public bool IsDirty { get { return false; } }
        public void Save(Stream stream) { }
        public void Load(Stream stream) { }
    }

    public class NoDownloadMonitor : IDownloadProgressMonitor
    {
        /// <summary>
        /// Reports success at once, so download paths that wait on this monitor run straight
        /// through.
        /// </summary>
        public bool StartProgressMonitor(string title, ILoggerFacade logger = null) { return true; }
        public bool EndProgressMonitor() { return true; }
        public void ProgressChanged(object sender, DownloadEventArgs e) { }
        public void Dispose() { }
    }

    public class OpcModelTests
    {
        const string Head = "<ProcessData xmlns=\"x-schema:ProcessDataSchema.xml\"><Version major=\"1\" minor=\"0\" />";

        // Two bits, a word, an array of three dwords, a signal not for OPC, and a module with two
        // submodules holding one acyclic byte each.
        const string ControllerPdi = Head
            + "<Controller systemTag=\"C1\" displayName=\"Master\" byteOrder=\"little\" deviceAccessPath=\"cifX0_Ch2\"><Channel systemTag=\"CH1\" displayName=\"Ch\">"
            + "<Device systemTag=\"D1\" displayName=\"Slave\"><Module systemTag=\"M1\" displayName=\"In\" moduleType=\"t\" moduleAddress=\"1\">"
            + "<Signal systemTag=\"S1\" displayName=\"b0\" signalType=\"input\" signalAccessPath=\"x\" dataType=\"bit\" opc=\"true\" />"
            + "<Signal systemTag=\"S2\" displayName=\"b1\" signalType=\"input\" signalAccessPath=\"x\" dataType=\"bit\" opc=\"true\" />"
            + "<Signal systemTag=\"S3\" displayName=\"w\" signalType=\"input\" signalAccessPath=\"x\" dataType=\"unsigned16\" opc=\"true\" />"
            + "<Signal systemTag=\"S4\" displayName=\"arr\" signalType=\"output\" signalAccessPath=\"x\" dataType=\"signed32\" arrayElements=\"3\" opc=\"true\" />"
            + "<Signal systemTag=\"S5\" displayName=\"off\" signalType=\"input\" signalAccessPath=\"x\" dataType=\"byte\" />"
            + "</Module><Module systemTag=\"M2\" displayName=\"Acyc\" moduleType=\"t\" moduleAddress=\"2\">"
            + "<Module systemTag=\"X1\" displayName=\"Sub1\" moduleType=\"t\" moduleAddress=\"0\"><SignalAcyclic systemTag=\"A1\" displayName=\"r1\" signalTypeAcyclic=\"read_only\" signalAccessPath=\"x\" dataType=\"unsigned8\" opc=\"true\" /></Module>"
            + "<Module systemTag=\"X2\" displayName=\"Sub2\" moduleType=\"t\" moduleAddress=\"1\"><SignalAcyclic systemTag=\"A2\" displayName=\"w2\" signalTypeAcyclic=\"write\" signalAccessPath=\"x\" dataType=\"unsigned8\" opc=\"true\" /></Module>"
            + "</Module></Device></Channel></Controller></ProcessData>";

        // An adapter whose module has two submodules and no status signal of its own.
        const string AdapterPdi = Head
            + "<Adapter systemTag=\"AD1\" displayName=\"Slave\" byteOrder=\"little\" deviceAccessPath=\"cifX0_Ch2\"><Module systemTag=\"M1\" displayName=\"Mod\" moduleType=\"t\" moduleAddress=\"0\">"
            + "<Module systemTag=\"X1\" displayName=\"Sub1\" moduleType=\"t\" moduleAddress=\"0\"><Signal systemTag=\"S1\" displayName=\"a\" signalType=\"input\" signalAccessPath=\"x\" dataType=\"unsigned16\" opc=\"true\" /></Module>"
            + "<Module systemTag=\"X2\" displayName=\"Sub2\" moduleType=\"t\" moduleAddress=\"1\"><Signal systemTag=\"S2\" displayName=\"b\" signalType=\"output\" signalAccessPath=\"x\" dataType=\"unsigned8\" opc=\"true\" /></Module>"
            + "</Module></Adapter></ProcessData>";

        /// <summary>
        /// A separate container per test instance, so registrations cannot leak from one test into
        /// another.
        /// </summary>
        readonly IUnityContainer container = new UnityContainer();
        readonly OPCConfiguration opc;

        public OpcModelTests()
        {
            container.RegisterInstance<ILoggerFacade>(new TraceLogger());
            container.RegisterType<ICommunicationSetting, Setting>();
            container.RegisterType<IDownloadProgressMonitor, NoDownloadMonitor>();
            // The types must be registered first, because the configuration is built from this
            // container.
            opc = new OPCConfiguration(container, null);
        }

        /// <summary>
        /// Casts to the concrete class, because the tests use members such as DeviceDataCollection,
        /// HasError and GetProcessData.
        /// </summary>
        ItemServerConfiguration Isc { get { return (ItemServerConfiguration)opc.ItemServerConfiguration; } }

        // As the network view hands a new PDI from SYCONnet to the project.
        void LoadPdi(string xml) { opc.FiledbusConfiguration.PDIXML.Update(ProcessData.CreateProcessData(xml)); }

        /// <summary>
        /// Single throws if the tag is missing or appears twice, so a test also fails when a signal
        /// is dropped or duplicated.
        /// </summary>
        static SignalData Signal(ItemServerConfiguration isc, string tag) { return isc.DeviceDataCollection.Cast<SignalData>().Single(s => s.systemTag == tag); }

        /// <summary>
        /// The stream is rewound after writing so the caller can read it from the start.
        /// </summary>
        static MemoryStream Save(ItemServerConfiguration isc) { var ms = new MemoryStream(); isc.Save(ms); ms.Position = 0; return ms; }

        static ProcessData Read(MemoryStream ms) { return ProcessData.CreateProcessData(Encoding.UTF8.GetString(ms.ToArray())); }

        /// <summary>
        /// The property value is Base64 of UTF-16 text. Single requires exactly one property with
        /// the given id.
        /// </summary>
        static string Text(Signal signal, uint id) { return Encoding.Unicode.GetString(Convert.FromBase64String(signal.Property.Single(p => p.id == id).value)); }

        static ItemServerConfiguration Reload(MemoryStream ms) { var isc = new ItemServerConfiguration(); isc.Load(ms); return isc; }

        [Fact]
        public void SignalListGetsAccessPathsAndStatusNode()
        {
            LoadPdi(ControllerPdi);
            // S5 has no opc attribute, so only S1 to S4 come first.
            Assert.Equal(new[] { "S1", "S2", "S3", "S4" }, Isc.DeviceDataCollection.Cast<SignalData>().Select(s => s.systemTag).Take(4));

            var saved = Read(Save(Isc)).Controller[0];

            // The expected lists hold exactly four entries, so the non-OPC byte S5 has no place in
            // the saved module and no bytes.
            var module = saved.Channel[0].Device[0].Module;
            // Bits pack into byte 0, the word starts on the next byte, the array takes 3 x 4 bytes.
            Assert.Equal(new[] { "0.0", "0.1", "1", "3" }, module[0].Signal.Select(s => s.signalAccessPath));
            // The array ends at byte 3 + 12 = 15, so the two acyclic bytes take 15 and 16.
            Assert.Equal(new[] { "15", "16" }, module[1].SubModule.Select(m => m.SignalAcyclic.Single().signalAccessPath));
            // The status node follows with four real32 signals on the cifX common status block.
            Assert.Equal(new[] { "17", "21", "25", "29" }, saved.Status.Signal.Select(s => s.signalAccessPath));
            // The status node continues after byte 16, at 17, then +4 for each real32: 21, 25, 29.
            Assert.Equal(new[] { "C0#CS#A0#L32", "C0#CS#A4#L32", "C0#CS#A8#L32", "C0#CS#A24#L32" }, saved.Status.Signal.Select(s => Text(s, 6004)));
            // Each status signal is 4 bytes wide, which is why its address steps by 4.
            Assert.All(saved.Status.Signal, s => Assert.Equal(SignalDataType.real32, s.dataType));
            // Its tags stay the same across saves and come back on load.
            Assert.Equal(saved.Status.systemTag, Read(Save(Reload(Save(Isc)))).Controller[0].Status.systemTag);
        }

        [Fact]
        public void FirstSaveWritesTheComputedSignalPath()
        {
            LoadPdi(ControllerPdi);

            // Reads the file after its first save, so the path texts must be computed on save
            // rather than loaded from existing content.
            var signals = Read(Save(Isc)).Controller[0].Channel[0].Device[0].Module[0].Signal;

            // The number after L is the width in bits: 1 for a bit, 16 for unsigned16, and 3 x 32
            // = 96 for the signed32 array. The A part matches the byte access path.
            Assert.Equal("C0#I0#A0.1#L1", Text(signals[1], 6004));
            Assert.Equal("C0#I0#A1#L16", Text(signals[2], 6004));
            Assert.Equal("C0#O0#A3#L96", Text(signals[3], 6004));
        }

        [Fact]
        public void UserValuesAreValidatedSavedAndLoadedBack()
        {
            LoadPdi(ControllerPdi);
            var word = Signal(Isc, "S3");
            word.LogicalName = "Speed";
            word.LowLimit = "-1";
            word.HighLimit = "100.5";
            word.NormalizationMulti = "2";
            word.NormalizationAdd = "0.5";
            word.EndiannessRepres = "1.0";
            var bit = Signal(Isc, "S1");

            // S3 already uses "Speed", so a second signal with that name is rejected and the
            // configuration reports an error.
            Assert.Throws<ApplicationException>(() => bit.LogicalName = "Speed");
            Assert.True(Isc.HasError);
            bit.LogicalName = "Start";
            // -5 would lie below the low limit of -1, and "abc" is not a number. Each failed set
            // leaves HasError true until a valid value replaces it.
            Assert.Throws<ApplicationException>(() => word.HighLimit = "-5");
            Assert.Throws<ApplicationException>(() => word.NormalizationAdd = "abc");
            Assert.True(Isc.HasError);
            word.HighLimit = "100.5";
            word.NormalizationAdd = "0.5";
            // The error flag clears only once all three bad entries have been replaced with valid
            // values.
            Assert.False(Isc.HasError);
            Assert.True(Isc.IsDirty);

            var back = Signal(Reload(Save(Isc)), "S3");

            // Every value comes back as the exact text that was entered, such as "1.0" and not
            // "1", which shows the strings are stored unchanged.
            Assert.Equal(new[] { "Speed", "-1", "100.5", "2", "0.5", "1.0" },
                new[] { back.LogicalName, back.LowLimit, back.HighLimit, back.NormalizationMulti, back.NormalizationAdd, back.EndiannessRepres });
            Assert.Equal("Start", Signal(Reload(Save(Isc)), "S1").LogicalName);
        }

        [Fact]
        public void LoweringBothLimitsOfALoadedSignalIsKept()
        {
            LoadPdi(ControllerPdi);
            Signal(Isc, "S3").LowLimit = "-1";
            Signal(Isc, "S3").HighLimit = "100.5";
            var isc = Reload(Save(Isc));
            var word = Signal(isc, "S3");
            // The low limit is lowered first. Had -3 been set first, it would lie below the old
            // low limit of -1.
            word.LowLimit = "-10";
            word.HighLimit = "-3";

            // Fetches the signal again from the collection, so the assertions read the stored
            // values and not just the local object.
            word = Signal(isc, "S3");

            Assert.Equal("-10", word.LowLimit);
            Assert.Equal("-3", word.HighLimit);
        }

        [Fact]
        public void AdapterPdiWithoutStateSignalGetsItsStatusNode()
        {
            LoadPdi(AdapterPdi);

            var adapter = Isc.GetProcessData().Adapter[0];

            // S1 is unsigned16 at bytes 0 and 1, so S2 starts at byte 2 and the module data ends
            // at byte 2.
            Assert.Equal(new[] { "0", "2" }, adapter.Module[0].SubModule.Select(m => m.Signal.Single().signalAccessPath));
            // The status signals follow at byte 3 and step by 4 bytes each: 7, 11, 15.
            Assert.Equal(new[] { "3", "7", "11", "15" }, adapter.Status.Signal.Select(s => s.signalAccessPath));
        }

        [Fact]
        public void SignalsOfEverySubmoduleAreListed()
        {
            LoadPdi(ControllerPdi);
            // Skip(4) passes over S1 to S4, so the acyclic signals of both submodules come next,
            // in document order.
            Assert.Equal(new[] { "A1", "A2" }, Isc.DeviceDataCollection.Cast<SignalData>().Select(s => s.systemTag).Skip(4));

            LoadPdi(AdapterPdi);
            // Loading a second PDI replaces the list instead of appending to it.
            Assert.Equal(new[] { "S1", "S2" }, Isc.DeviceDataCollection.Cast<SignalData>().Select(s => s.systemTag));

            // A PDI instance put in place of the first one hands on its changes too.
            opc.FiledbusConfiguration.GetType().GetProperty("PDIXML").SetValue(opc.FiledbusConfiguration, new ProcessData());
            // The list is expected to be rebuilt from the replaced instance, so the configuration
            // must follow the new PDI object and not only the first one.
            LoadPdi(ControllerPdi);
            Assert.Equal(new[] { "S1", "S2", "S3", "S4" }, Isc.DeviceDataCollection.Cast<SignalData>().Select(s => s.systemTag).Take(4));
        }

        [Fact]
        public void FieldbusBytesRoundTripOverLongerOldContent()
        {
            var fieldbus = opc.FiledbusConfiguration;
            var sycon = Encoding.ASCII.GetBytes("abcdef");
            fieldbus.Stream.Write(sycon, 0, sycon.Length);
            // The old file content is 10 bytes, longer than the 6 bytes saved over it.
            var file = new MemoryStream(Encoding.ASCII.GetBytes("0123456789"));
            file.Position = 0;

            // Saving writes from position 0. Afterwards the file holds only "abcdef", so the 4
            // leftover bytes must be cut off.
            fieldbus.Save(file);
            var other = new OPCConfiguration(container, null).FiledbusConfiguration;
            file.Position = 0;
            other.Load(file);
            file.Position = 0;
            // Loading twice, after rewinding each time, must leave six bytes in the stream, not
            // twelve, so Load replaces the content instead of appending to it.
            other.Load(file);

            Assert.Equal("abcdef", Encoding.ASCII.GetString(file.ToArray()));
            Assert.Equal("abcdef", Encoding.ASCII.GetString(((MemoryStream)other.Stream).ToArray()));
        }
    }
}
