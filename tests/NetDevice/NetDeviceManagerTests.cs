/*
 * Tests NetDeviceManager as the network catalog, property and topology service. The tests cover
 * its registration by the module, the catalog filter XML it passes to the add-in, and the generic
 * slave DTM entries in its properties XML. They also cover the results of RemoveRoot and Reload
 * when no COM server is there. The catalog filter parser is tested on its own. A second class
 * tests StreamToIStream, an internal type that exposes a .NET Stream through the COM IStream
 * interface. Several tests read or reset private fields by reflection, so they depend on the exact
 * field names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Microsoft.VisualStudio.OLE.Interop;
using Unity;
using Xunit;
using Zaldato.SYCONnet;
using Zaldato.SYCONnet.Interfaces;

namespace Zaldato.Tests.NetDevice
{
    [Collection("NetDevice")]
    public class NetDeviceManagerTests
    {
        /// <summary>
        /// Elements of the catalog filter XML are in this namespace, so each element lookup below
        /// must be qualified with it.
        /// </summary>
        private static readonly XNamespace Cf = "x-schema:CatalogFilterSchema.xml";

        // What the add-in server was last given, as the stand-in keeps it.
        private static string FilterGivenToAddIn()
        {
            // AddInfInClass is reached through the type name, so it is shared by every test in the
            // process. The field therefore holds the filter from the latest SetFilter call.
            return (string)typeof(AXADDINLib.CAddInfInClass).GetField("filter", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(NetDeviceManager.AddInfInClass);
        }

        [Fact]
        public void ModuleResolvesTheNetworkServicesToNetDeviceManager()
        {
            var container = new UnityContainer();
            // Initialize registers NetDeviceManager for all three interfaces. Each resolve is
            // checked only by type, not for being the same instance.
            new Zaldato.SYCONnet.Module(container).Initialize();
            Assert.IsType<NetDeviceManager>(container.Resolve<ICatalog>());
            Assert.IsType<NetDeviceManager>(container.Resolve<IProperty>());
            Assert.IsType<NetDeviceManager>(container.Resolve<ITopology>());
        }

        [Fact]
        public void CatalogFilterFromTheBaseResourceCarriesDeviceTypesAndBlackList()
        {
            var manager = new NetDeviceManager();
            // The arguments are the device types to list and the DTM prog ids to black-list. True
            // means the filter was built and handed to the add-in.
            Assert.True(manager.SetFilter(new List<CatalogDeviceType> { CatalogDeviceType.DEVICE, CatalogDeviceType.GATEWAY }, new List<string> { "Vendor.Dtm.1" }));

            XElement filter = XElement.Parse(FilterGivenToAddIn()).Element(Cf + "Filter");
            // The expected order is gateway, device, which is not the order of the list passed in.
            Assert.Equal(new[] { "gateway", "device" }, filter.Elements(Cf + "DeviceType").Select(e => (string)e.Attribute("deviceType")));
            Assert.Equal("Vendor.Dtm.1", (string)filter.Element(Cf + "BlackDtmProgIds").Element(Cf + "ProgId").Attribute("progId"));
        }

        [Fact]
        public void FilterParserAddsToEveryFilterAndReusesNestedBlackList()
        {
            var parser = new SYCONnetControlLib.Utils.CatalogFilterXmlParser();
            // Before a successful Parse there is no document to add to, so AddDeviceType fails.
            // Malformed XML also makes Parse return false.
            Assert.False(parser.AddDeviceType(new List<string> { "device" }));
            Assert.False(parser.Parse("<unclosed"));
            // The first Filter holds a BlackDtmProgIds nested inside x, and the second Filter has
            // none.
            Assert.True(parser.Parse("<r xmlns='x-schema:CatalogFilterSchema.xml'><Filter><x><BlackDtmProgIds/></x></Filter><Filter/></r>"));
            Assert.True(parser.AddBlackDtmProgIds(new List<string> { "A" }));

            XElement[] filters = XElement.Parse(parser.GetXml()).Elements(Cf + "Filter").ToArray();
            // The first filter still has exactly one BlackDtmProgIds: the nested element is reused
            // and filled, and no new one is added under Filter. The second filter gets one as a
            // direct child.
            Assert.Single(filters[0].Descendants(Cf + "BlackDtmProgIds"));
            Assert.Equal("A", (string)filters[0].Element(Cf + "x").Element(Cf + "BlackDtmProgIds").Element(Cf + "ProgId").Attribute("progId"));
            Assert.Equal("A", (string)filters[1].Element(Cf + "BlackDtmProgIds").Element(Cf + "ProgId").Attribute("progId"));
        }

        [Fact]
        public void GenericSlaveDtmTakesOverTheListedProtocols()
        {
            var manager = new NetDeviceManager();
            // given re-reads GetProperties after each call and maps each GenericDeviceDtm's
            // busCategory to its progId. ToDictionary throws on a repeated busCategory, so the
            // test also requires the categories to be unique.
            Func<Dictionary<string, string>> given = () => XElement.Parse(manager.GetProperties()).Descendants("GenericDeviceDtm")
                .ToDictionary(e => (string)e.Attribute("busCategory"), e => (string)e.Attribute("progId"));

            // Two ids, lowercase and separated by "; ", are passed with false. The keys asserted
            // next show that the ids are stored trimmed and in uppercase.
            Assert.True(manager.SetGenericSlaveDTM("036d1497-387b-11d4-86e1-00e0987270b9; 11111111-2222-3333-4444-555555555555", "My.SlaveDtm.1", false));
            Dictionary<string, string> dtms = given();
            Assert.Equal(10, dtms.Count);
            Assert.Equal("My.SlaveDtm.1", dtms["036D1497-387B-11D4-86E1-00E0987270B9"]);
            Assert.Equal("My.SlaveDtm.1", dtms["11111111-2222-3333-4444-555555555555"]);
            Assert.Equal("GSDDTM.DTMDev.1", dtms["036D1499-387B-11D4-86E1-00E0987270B9"]);

            // With true, every category not listed is dropped, leaving a single entry.
            Assert.True(manager.SetGenericSlaveDTM("036D1497-387B-11D4-86E1-00E0987270B9", "My.SlaveDtm.1", true));
            Assert.Equal(new[] { "036D1497-387B-11D4-86E1-00E0987270B9" }, given().Keys);

            // An empty category list is rejected.
            Assert.False(manager.SetGenericSlaveDTM("", "My.SlaveDtm.1", false));
        }

        [Fact]
        public void RemoveRootAsFirstCallReachesTheAddIn()
        {
            // Clearing the private static AddInf field makes RemoveRoot the first call on the
            // add-in. It must still reach the add-in and answer eDeviceNotFound for an unknown
            // tag.
            typeof(NetDeviceManager).GetField("AddInf", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Assert.Equal(enumRemoveResult.eDeviceNotFound, new NetDeviceManager().RemoveRoot("no such tag", true));
        }

        [Fact]
        public void ReloadWithoutTheCatalogServerAnswersFalse()
        {
            // The catalog reload server is a COM class: creating it fails here, as it does where
            // it is not registered.
            Assert.False(new NetDeviceManager().Reload(true));
        }
    }

    /// <summary>
    /// This class is outside the "NetDevice" collection, so it can run in parallel with those
    /// tests.
    /// </summary>
    public class StreamToIStreamTests
    {
        /// <summary>
        /// E_NOTIMPL is the standard COM HRESULT for an unimplemented method. It needs unchecked
        /// because the value is above int.MaxValue.
        /// </summary>
        private const int E_NOTIMPL = unchecked((int)0x80004001);

        private static IStream Wrap(Stream stream)
        {
            // The wrapper type is internal, so it is found by name in the manager's assembly and
            // built through its Stream constructor.
            Type type = typeof(NetDeviceManager).Assembly.GetType("Zaldato.SYCONnet.StreamToIStream");
            return (IStream)Activator.CreateInstance(type, stream);
        }

        [Fact]
        public void ComCallsReachTheWrappedStream()
        {
            var data = new MemoryStream();
            IStream stream = Wrap(data);
            uint count;
            stream.Write(new byte[] { 1, 2, 3, 4, 5, 6 }, 6, out count);
            Assert.Equal(6u, count);

            var position = new ULARGE_INTEGER[1];
            // Origin 2 is STREAM_SEEK_END, so -4 from the end of 6 bytes gives position 2, which
            // is reported in position[0].
            stream.Seek(new LARGE_INTEGER { QuadPart = -4 }, 2, position);
            Assert.Equal(2ul, position[0].QuadPart);
            var buffer = new byte[3];
            // Reading 3 bytes from position 2 returns the bytes 3, 4 and 5 and leaves the position
            // at 5.
            stream.Read(buffer, 3, out count);
            Assert.Equal(new byte[] { 3, 4, 5 }, buffer);
            // Origin 7 is none of the three STREAM_SEEK values, yet the result is 1 from a
            // position of 5. The seek is therefore taken from the start.
            stream.Seek(new LARGE_INTEGER { QuadPart = 1 }, 7, position);
            Assert.Equal(1ul, position[0].QuadPart);

            // SetSize cuts the six bytes down to 4. Stat then reports that size and type 2, which
            // is STGTY_STREAM.
            stream.SetSize(new ULARGE_INTEGER { QuadPart = 4 });
            var stat = new STATSTG[1];
            stream.Stat(stat, 0);
            Assert.Equal(4ul, stat[0].cbSize.QuadPart);
            Assert.Equal(2u, stat[0].type);
        }

        [Fact]
        public void UnsupportedCallsFailWithNotImplemented()
        {
            IStream stream = Wrap(new MemoryStream());
            IStream clone;
            // Each of these calls must throw an exception of any type whose HResult is E_NOTIMPL.
            var calls = new Action[]
            {
                () => stream.Clone(out clone),
                () => stream.Revert(),
                () => stream.LockRegion(new ULARGE_INTEGER(), new ULARGE_INTEGER(), 0),
                () => stream.CopyTo(stream, new ULARGE_INTEGER(), null, null),
            };
            foreach (Action call in calls)
            {
                Assert.Equal(E_NOTIMPL, Assert.ThrowsAny<Exception>(call).HResult);
            }
        }
    }
}
