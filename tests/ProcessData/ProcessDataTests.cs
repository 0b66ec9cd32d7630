/*
 * Tests the ProcessData model of the process data XML. The tests cover reading it, merging a newer
 * document with Update and the events that merge raises, and writing it back with XML(). They also
 * cover the typed Value of Property and how Property.Update copies values. Pdi builds a document
 * with one adapter holding one module. Its options set the module attributes and append more
 * adapters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Zaldato.XML.ProssesData;

namespace Zaldato.Tests.Base.ProcessData
{
    public class ProcessDataTests
    {
        const string Head = "<ProcessData xmlns=\"x-schema:ProcessDataSchema.xml\"><Version major=\"1\" minor=\"0\" />";

        /// <summary>
        /// With the default moduleAttrs the module has statusType 3, and passing "" leaves the
        /// attribute out. extraAdapter is placed after the first adapter.
        /// </summary>
        static string Pdi(string adapterBody, string moduleAttrs = " statusType=\"3\"", string extraAdapter = "")
        {
            return Head + "<Adapter systemTag=\"A1\" displayName=\"Bus\" byteOrder=\"little\" deviceAccessPath=\"p\">"
                + "<Module systemTag=\"M1\" displayName=\"Mod\" moduleType=\"t\" moduleAddress=\"0\"" + moduleAttrs + ">" + adapterBody + "</Module>"
                + "</Adapter>" + extraAdapter + "</ProcessData>";
        }

        static Zaldato.XML.ProssesData.ProcessData Read(string xml) { return Zaldato.XML.ProssesData.ProcessData.CreateProcessData(xml); }

        [Fact]
        public void MergeNewerPdiRaisesEventsAndWritesBack()
        {
            // An old file: an empty arrayElements is patched away on reading.
            var pd = Read(Pdi("<Signal systemTag=\"S1\" displayName=\"In\" signalType=\"input\" signalAccessPath=\"r1\" dataType=\"word\" arrayElements=\"\" />"
                              + "<Signal systemTag=\"S9\" displayName=\"Gone\" signalType=\"input\" signalAccessPath=\"r9\" dataType=\"word\" />"));
            // Compared with pd, the newer document changes S1, drops S9, adds S3 and adds the
            // adapter A2.
            var newer = Read(Pdi("<Signal systemTag=\"S1\" displayName=\"In2\" signalType=\"output\" signalAccessPath=\"r1\" dataType=\"dword\" />"
                                 + "<Signal systemTag=\"S3\" displayName=\"New\" signalType=\"input\" signalAccessPath=\"r3\" dataType=\"byte\" />",
                                 extraAdapter: "<Adapter systemTag=\"A2\" displayName=\"Second\" byteOrder=\"big\" />"));
            var seen = new List<string>();
            var module = pd.Adapter[0].Module[0];
            // Each handler records its event with the tag it names. Single also requires each
            // event to carry exactly one item.
            module.SignalRemoved += (s, e) => seen.Add("removed " + e.Adapters.Single().systemTag);
            module.SignalAdded += (s, e) => seen.Add("added " + e.Adapters.Single().systemTag);
            pd.AdapterAdded += (s, e) => seen.Add("adapter " + e.Adapters.Single().systemTag);
            pd.PDIXMLChanged += (s, e) => seen.Add("changed");

            pd.Update(newer);

            // The expected order is removals in the module, then additions in the module, then the
            // new adapter, then one change notification at the end.
            Assert.Equal(new[] { "removed S9", "added S3", "adapter A2", "changed" }, seen);
            Assert.Equal(new[] { "Bus", "Second" }, pd.CommunicationDevices.Select(d => d.DisplayName));
            // Writing XML and reading it again checks that the merged data is written out, not
            // only held in memory.
            var back = Read(pd.XML());
            var signals = back.Adapter[0].Module[0].Signal;
            Assert.Equal(new[] { "S1", "S3" }, signals.Select(s => s.systemTag));
            Assert.Equal("In2", signals[0].displayName);
            Assert.Equal(SignalSignalType.output, signals[0].signalType);
            Assert.Equal(SignalDataType.dword, signals[0].dataType);
            Assert.Equal(2, back.Adapter.Length);
        }

        [Fact]
        public void PropertyValueRoundTripsEachType()
        {
            // There is one value of each CLR type. Assert.Equal on objects also compares types, so
            // each value must come back as the same type, for example short and not int.
            var values = new object[] { (short)-2, -70000, 1.5f, 2.25, "Tag", true, (byte)200, 'x', (ushort)65000, 4000000000u, -5L, 6UL };
            foreach (var v in values)
            {
                var p = new Property { id = 1 };
                p.Value = v;
                // Setting Value fills type and value, and both are written into the XML that is
                // read back.
                var back = Read(Pdi("<Property id=\"1\" type=\"" + p.type + "\" value=\"" + p.value + "\" />")).Adapter[0].Module[0].Property[0];
                Assert.Equal(v, back.Value);
            }
        }

        [Fact]
        public void Real32IsReadFromItsFourBytes()
        {
            // The value attribute is the Base64 of the float's four bytes.
            var value = Convert.ToBase64String(BitConverter.GetBytes(0.5f));
            var p = Read(Pdi("<Property id=\"308\" type=\"4\" value=\"" + value + "\" />")).Adapter[0].Module[0].Property[0];
            Assert.Equal(0.5f, p.Value);
        }

        [Fact]
        public void PropertyUpdateCopiesTypeAndRawValue()
        {
            var real64 = new Property { id = 309, type = 5, value = Convert.ToBase64String(BitConverter.GetBytes(2.0)) };
            // type 0x40 has no conversion checked here, so the test only looks at the raw value
            // string.
            var unknown = new Property { id = 7, type = 0x40, value = "AQID" };
            var p = new Property { id = 309, type = 5, value = Convert.ToBase64String(BitConverter.GetBytes(1.0)) };

            p.Update(real64);
            Assert.Equal(2.0, p.Value);
            // Update copies the type number and the raw string unchanged, even for an unknown
            // type.
            p.Update(unknown);
            Assert.Equal(new ushort[] { 0x40 }, new[] { p.type });
            Assert.Equal("AQID", p.value);
        }

        [Fact]
        public void MergeKeepsAttributesThatFirstAppearInTheNewerPdi()
        {
            var pd = Read(Pdi("<Signal systemTag=\"S1\" displayName=\"In\" signalType=\"input\" signalAccessPath=\"r1\" dataType=\"word\" />"
                              + "<SignalAcyclic systemTag=\"S2\" displayName=\"Acy\" signalTypeAcyclic=\"read_write\" signalAccessPath=\"r2\" signalAccessPathWrite=\"w1\" dataType=\"word\" />"));
            var newer = Read(Pdi("<Signal systemTag=\"S1\" displayName=\"In\" signalType=\"input\" signalAccessPath=\"r1\" dataType=\"word\" nodeReference=\"n1\" arrayElements=\"4\" displayMode=\"hex\" blockNumber=\"2\" />"
                                 + "<SignalAcyclic systemTag=\"S2\" displayName=\"Acy\" signalTypeAcyclic=\"read_write\" signalAccessPath=\"r2\" signalAccessPathWrite=\"w2\" dataType=\"word\" nodeReference=\"n2\" arrayElements=\"3\" displayMode=\"bin\" />",
                                 moduleAttrs: ""));

            // The newer module has no statusType. After the merge that attribute is gone, while
            // the attributes that only the newer signals carry are kept.
            pd.Update(newer);

            var m = Read(pd.XML()).Adapter[0].Module[0];
            Assert.False(m.statusTypeSpecified);
            var s = m.Signal[0];
            // displayMode is compared only when it is marked as specified. Otherwise null is
            // compared, which fails the assertion.
            Assert.Equal(new object[] { "n1", 4u, SignalDisplayMode.hex, 2u }, new object[] { s.nodeReference, s.arrayElements, s.displayModeSpecified ? (object)s.displayMode : null, s.blockNumber });
            var a = m.SignalAcyclic[0];
            Assert.Equal(new object[] { "n2", 3u, SignalDisplayMode.bin, "w2" }, new object[] { a.nodeReference, a.arrayElements, a.displayModeSpecified ? (object)a.displayMode : null, a.signalAccessPathWrite });
        }
    }
}
