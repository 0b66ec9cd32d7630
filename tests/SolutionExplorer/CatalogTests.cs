/*
 * Checks the root-DTM catalog and the services built on it. RootDtmCatagory.Parse reads protocols
 * with their root DTMs and linked DTMs, both from the catalog shipped as a resource and from small
 * hand-made XML that probes its rules. DtmSettings answers per program id from that catalog and
 * its own tables, and SolutionExplorerController picks the project data format from a
 * configuration's first root DTM. NetDeviceConfiguratorTests drive NetDeviceConfigurator against
 * FakeNetDevice, which serves the catalog, topology and property interfaces at once and records
 * every call in order, so one list shows the whole exchange.
 */
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using Unity;
using Xunit;
using Zaldato.CAL.Infrastructure;
using Zaldato.CAL.Infrastructure.Interface;
using Zaldato.CAL.SolutionExplorer;
using Zaldato.CAL.SolutionExplorer.DataModel;
using Zaldato.SYCONnet.Interfaces;

namespace Zaldato.Tests.SolutionExplorer
{
    public class CatalogTests
    {
        static string CatalogResource()
        {
            // The catalog XML comes from the string resource RootDtmCatagory in the assembly that
            // holds DtmSettings.
            return new ResourceManager("Zaldato.CAL.SolutionExplorer.Properties.Resources", typeof(DtmSettings).Assembly).GetString("RootDtmCatagory");
        }

        [Fact]
        public void ResourceCatalogParsesIntoNamedProtocolsWithDefaultAndLinkedDtms()
        {
            var catalog = new RootDtmCatagory();

            Assert.True(catalog.Parse(CatalogResource()));

            // Protocols keep document order and take their display names.
            Assert.Equal(new[] { "PROFIBUS", "CANopen", "DeviceNet" }, catalog.FdtProtocols.Select(p => p.DisplayName));
            var profibus = catalog.GetProtocol("PROFIBUS").RootDtmInfos;
            Assert.Equal(new[] { "Zaldato.PBMDtmNX.1" }, profibus.Where(d => d.IsDefault).Select(d => d.ProgramId));
            // Linked DTMs hang under the root DTM that names them.
            Assert.Equal(new[] { "GSDDTM.DTMDev.1" }, profibus.Single(d => d.ProgramId == "BelveVik.PBMstDtm.1").LinkedDtmInfos.Select(d => d.ProgramId));
        }

        [Fact]
        public void ParsingRules()
        {
            var catalog = new RootDtmCatagory();
            // CANopen holds one root DTM marked isDefault='true' with L1 nested twice, once
            // holding L2; the EtherCAT DTM has no deviceName; the empty DeviceNet protocol comes
            // after it.
            string xml = "<R><Protocol uuid='" + FdtUuids.CANopen + "'>"
                       + "<DTM displayName='a' progId='A' deviceName='d' isDefault='true'><DTM progId='L1'><DTM progId='L2'/></DTM><DTM progId='L1'/></DTM></Protocol>"
                       + "<Protocol uuid='" + FdtUuids.EtherCAT + "'><DTM displayName='b' progId='B'/></Protocol>"
                       + "<Protocol uuid='" + FdtUuids.DeviceNet + "'/></R>";

            // A DTM lacking deviceName fails its protocol and stops the parse; earlier protocols stay.
            Assert.False(catalog.Parse(xml));
            // Only CANopen survives; parsing stopped at EtherCAT before reaching DeviceNet.
            var a = catalog.FdtProtocols.Single().RootDtmInfos.Single();
            Assert.False(a.IsDefault);                                               // only "1" marks the default
            Assert.Equal(new[] { "L1", "L2" }, a.LinkedDtmInfos.Select(d => d.ProgramId)); // nested at any depth, once each
            // Unclosed XML is reported as false rather than thrown.
            Assert.False(new RootDtmCatagory().Parse("<R>"));
        }

        [Fact]
        public void DtmSettingsAnswerFromTheCatalogAndTheirTables()
        {
            IDtmSettings settings = new DtmSettings();

            // The black list comes from the catalog entry for this root DTM.
            Assert.Equal(new[] { "BelveVik.GSDDTM.1" }, settings.GetBlackDtmProgIDs("Zaldato.PBMDtmNX.1"));
            Assert.Empty(settings.GetBlackDtmProgIDs("zaldato.pbmdtmnx.1"));         // the catalog lookup is case-sensitive
            // IsEC1Dtm accepts this all-lowercase id, while GetBlackDtmProgIDs above needed the
            // exact case.
            Assert.True(settings.IsEC1Dtm("zaldato.dnmdtm.1"));
            Assert.False(settings.IsEC1Dtm("Zaldato.PBMDtmNX.1"));

            string slave, protocols;
            Assert.True(settings.GetGenericSlaveDtmInfo("Zaldato.PBMDtmNX.1", out slave, out protocols));
            Assert.Equal("GSDDTM.DTMDev.1", slave);
            // The protocol uuids come back joined by a comma, DPV0 first.
            Assert.Equal(FdtUuids.ProfibusDPV0 + "," + FdtUuids.ProfibusDPV1, protocols);
            Assert.False(settings.GetGenericSlaveDtmInfo("Zaldato.COMasterDTM.1", out slave, out protocols));
            // Without a generic slave the call returns false and neither out value carries text.
            Assert.Equal("", slave + protocols);
        }

        [Theory]
        [InlineData("<Configuration><DTM progId='Zaldato.COMasterDTM.1' deviceName='d' uuid='u'/></Configuration>", true)]
        [InlineData("<Configuration><DTM progId='Zaldato.PBMDtmNX.1' deviceName='d' uuid='u'/></Configuration>", false)]
        [InlineData("<Configuration><DTM progId='Zaldato.COMasterDTM.1' deviceName='d'/></Configuration>", false)]
        [InlineData("not xml", false)]
        public void DataFormatFollowsTheFirstRootDtm(string config, bool rcs)
        {
            // DataFMTFromConfig needs nothing from the second constructor argument here, so null
            // is passed.
            var controller = new SolutionExplorerController(new UnityContainer(), null);

            Assert.Equal(rcs ? ProjectDataFMT.ID_SYSTEM_RCS : ProjectDataFMT.ID_SYSTEM_RCX, controller.DataFMTFromConfig(config));
        }
    }

    /// <summary>
    /// The SYCONnet AddIn as NetDeviceConfigurator sees it: keeps what it is told.
    /// </summary>
    class FakeNetDevice : ICatalog, ITopology, IProperty
    {
        /// <summary>
        /// Set to false to make Reload fail and see the configurator stop.
        /// </summary>
        public bool ReloadResult = true;
        /// <summary>
        /// Each recorded call carries its arguments, so a test compares both order and values in
        /// one assertion.
        /// </summary>
        public List<string> Calls = new List<string>();

        public bool Reload(bool force) { Calls.Add("Reload"); return ReloadResult; }
        public bool SetFilter(List<CatalogDeviceType> white, List<string> black)
        {
            Calls.Add("SetFilter " + string.Join(",", white) + " | " + string.Join(",", black));
            return true;
        }
        public string AddRoot(string progId, string name, bool delProtected) { Calls.Add("AddRoot " + progId + " " + name + " " + delProtected); return "tag"; }
        public bool SetGenericSlaveDTM(string protocolUuids, string dtmProgID, bool exclude) { Calls.Add("SetGenericSlaveDTM " + protocolUuids + " " + dtmProgID + " " + exclude); return true; }

        /// <summary>
        /// The members from here on are not recorded; they return fixed empty or failure values.
        /// </summary>
        public bool GetCatalog(out string c) { c = null; return false; }
        public bool GetXmlSchemaPath(out string p) { p = null; return false; }
        public bool SetFilter(string xml) { return false; }
        public string AddChild(string progId, string name, string parent, string channel, bool delProtected) { return null; }
        public string GetChannels(string systemTag) { return null; }
        public enumRemoveResult RemoveRoot(string systemTag, bool removeSlaves) { return enumRemoveResult.eOk; }
        public enumRemoveResult RemoveChild(string systemTag, bool removeSlaves) { return enumRemoveResult.eOk; }
        public string GetProperties() { return null; }
        public void SetProperties(string xml) { }
    }

    public class NetDeviceConfiguratorTests
    {
        /// <summary>
        /// One PROFIBUS master root with a BlackDTMList of two program ids.
        /// </summary>
        const string Config = "<Configuration><DTM progId='Zaldato.PBMDtmNX.1' deviceName='Master' uuid='u1'><BlackDTMList><DTM progId='X.1'/><DTM progId='Y.1'/></BlackDTMList></DTM></Configuration>";

        /// <summary>
        /// The one fake is registered under all three interfaces so every call lands in the same
        /// Calls list; DtmSettings is the real class.
        /// </summary>
        static IUnityContainer Container(FakeNetDevice device)
        {
            var container = new UnityContainer();
            container.RegisterInstance<ICatalog>(device);
            container.RegisterInstance<ITopology>(device);
            container.RegisterInstance<IProperty>(device);
            container.RegisterType<IDtmSettings, DtmSettings>();
            return container;
        }

        [Fact]
        public void ConfigAddsTheRootFiltersTheCatalogAndSetsTheGenericSlave()
        {
            var device = new FakeNetDevice();

            // The root is added with its deviceName and delete protection on, the filter takes
            // DEVICE and GATEWAY as allowed types plus the configuration's own BlackDTMList, and
            // the generic slave comes from DtmSettings with exclude false.
            Assert.True(new NetDeviceConfigurator(Container(device)).Config(Config));

            Assert.Equal(new[] {
                "Reload",
                "AddRoot Zaldato.PBMDtmNX.1 Master True",
                "SetFilter DEVICE,GATEWAY | X.1,Y.1",
                "SetGenericSlaveDTM " + FdtUuids.ProfibusDPV0 + "," + FdtUuids.ProfibusDPV1 + " GSDDTM.DTMDev.1 False" }, device.Calls);
        }

        [Fact]
        public void NothingIsAddedWhenTheCatalogDoesNotReloadOrTheXmlHasNoRoot()
        {
            // A failed Reload stops Config before any root is added.
            var device = new FakeNetDevice { ReloadResult = false };
            Assert.False(new NetDeviceConfigurator(Container(device)).Config(Config));
            Assert.Equal(new[] { "Reload" }, device.Calls);

            device = new FakeNetDevice();
            Assert.False(new NetDeviceConfigurator(Container(device)).Config("<Configuration/>"));
            Assert.False(new NetDeviceConfigurator(Container(device)).Config(42));
            // The two calls together record a single Reload and nothing else, so neither a
            // configuration without a root DTM nor a non-string argument adds anything to the
            // device.
            Assert.Equal(new[] { "Reload" }, device.Calls);
        }
    }
}
