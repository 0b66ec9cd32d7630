/*
 * Tests OpcServer, which holds OPC item server configurations keyed by device systemTag and writes
 * them to a fixed folder. The tests also cover how the OPC configuration module joins a solution
 * and enables the ribbon commands, and how module versions are listed from a module catalog. xunit
 * builds a new test class instance per test. OpcServerFolder therefore snapshots the server config
 * file in its constructor and restores it in Dispose around every test. Its tests share one
 * collection so they never touch the folder at the same time.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Logging;
using Microsoft.Practices.Composite.Modularity;
using Unity;
using Xunit;
using Zaldato.CAL.Commands;
using Zaldato.CAL.Infrastructure;
using Zaldato.CAL.Infrastructure.Interface;
using Zaldato.CAL.ModuleVersions.DataAccess;
using Zaldato.Interfaces;
using Zaldato.Model.OPCConfig;
using Zaldato.Model.OPCConfiguration;
using Zaldato.Model.Solution;
using Zaldato.Model.SolutionService;

namespace Zaldato.Tests.OPC
{
    using ProcessData = Zaldato.XML.ProssesData.ProcessData;

    /// <summary>
    /// The OPC server's folder is a fixed machine-wide one (loading the module creates it): the
    /// tests that touch it run one after another and put back what was there.
    /// </summary>
    [Collection("OPC server folder")]
    public abstract class OpcServerFolder : IDisposable
    {
        /// <summary>
        /// The tag is unique per test instance. It names the device file tag.xml, which Dispose
        /// deletes.
        /// </summary>
        protected readonly string tag = "T" + Guid.NewGuid().ToString("N");
        readonly string configFile = Path.Combine(OpcServer.InternalDir, "hopcxsrv.config");
        /// <summary>
        /// This is captured when the instance is built, before the test can create the folder.
        /// Dispose uses it to decide how much to remove.
        /// </summary>
        readonly bool dirExisted = Directory.Exists(OpcServer.InternalDir);
        readonly byte[] oldConfig;

        protected OpcServerFolder()
        {
            if (File.Exists(configFile))
                oldConfig = File.ReadAllBytes(configFile);
        }

        /// <summary>
        /// The restore steps are: remove this test's device file, then write back the old config if
        /// there was one. Otherwise, if the folder existed, the config file the test created is
        /// deleted. Otherwise the whole folder the test created is deleted.
        /// </summary>
        public virtual void Dispose()
        {
            File.Delete(Path.Combine(OpcServer.InternalDir, tag + ".xml"));
            if (oldConfig != null)
                File.WriteAllBytes(configFile, oldConfig);
            else if (dirExisted)
                File.Delete(configFile);
            else if (Directory.Exists(OpcServer.InternalDir))
            {
                Directory.Delete(OpcServer.InternalDir, true);
                string parent = Path.GetDirectoryName(OpcServer.InternalDir);
                // The parent folder is removed only when nothing else is left in it.
                if (!Directory.EnumerateFileSystemEntries(parent).Any())
                    Directory.Delete(parent);
            }
        }
    }

    public class OpcServerFilesTests : OpcServerFolder
    {
        /// <summary>
        /// Wraps one device element in a ProcessData root in the schema namespace.
        /// </summary>
        static ProcessData Pdi(string device)
        {
            return ProcessData.CreateProcessData("<ProcessData xmlns=\"x-schema:ProcessDataSchema.xml\">" + device + "</ProcessData>");
        }

        [Fact]
        public void ServerConfigurationAndDeviceFileAreWrittenAndReadBack()
        {
            var pd = Pdi("<Controller systemTag=\"" + tag + "\" displayName=\"Master 1\" byteOrder=\"little\" deviceAccessPath=\"cifX0_Ch2\" configMD5=\"0a1b\" />");
            // As OPCConfiguration's OPC download step does it.
            var server = OpcServer.CreateOpcServer();
            // An unknown tag gives null rather than throwing.
            Assert.Null(server[tag]);
            var config = new Configuration();
            config.ItemServer.SlotNumber = "1";
            config.ItemServer.IOConfiguration = pd;
            server.Add(config);
            // diagTagPrefix is taken from the first communication device's SymbolicName after Add.
            // It reads back as Master for the display name Master 1.
            config.ItemServer.diagTagPrefix = pd.CommunicationDevices[0].SymbolicName;
            server.Download();
            config.ItemServer.Download();

            // A new OpcServer from CreateOpcServer reads what the downloads wrote, so the
            // assertions below check the written files.
            var back = OpcServer.CreateOpcServer()[tag].ItemServer;

            // The device path and the slot number are combined into one access string in the form
            // shown.
            Assert.Equal("PATH=\\cifX0_Ch2,SLOTNUMBER=1", back.deviceAccessPath);
            Assert.Equal("0a1b", back.confignxdMD5);
            Assert.Equal("Master", back.diagTagPrefix);
            Assert.Equal(Path.Combine(OpcServer.InternalDir, tag + ".xml"), back.configfile);
            Assert.Equal(tag, back.IOConfiguration.Controller[0].systemTag);

            // A configuration that is gone from the server loses its device file.
            var again = OpcServer.CreateOpcServer();
            // Removing the configuration and downloading again deletes its device file.
            again.Remove(again[tag]);
            again.Download();
            Assert.False(File.Exists(back.configfile));
        }

        [Fact]
        public void AdapterConfigurationIsFoundBySystemTag()
        {
            // A plain OpcServer, not read from disk, is used here to check that an Adapter's
            // systemTag is a lookup key just as a Controller's is.
            var server = new OpcServer();
            var config = new Configuration();
            config.ItemServer.IOConfiguration = Pdi("<Adapter systemTag=\"" + tag + "\" displayName=\"Slave\" byteOrder=\"little\" deviceAccessPath=\"cifX0_Ch2\" />");
            server.Add(config);

            Assert.Same(config, server[tag]);
            Assert.Null(server["other"]);
        }
    }

    public class OpcModuleTests : OpcServerFolder
    {
        /// <summary>
        /// The solution is built in its own temp folder, which Dispose deletes before the base
        /// class restores the server folder.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "zaldato-opc-" + Guid.NewGuid().ToString("N"));

        public override void Dispose()
        {
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
            base.Dispose();
        }

        [Fact]
        public void NewProjectJoinsTheSolutionAndTheRibbonCommands()
        {
            var container = new UnityContainer();
            container.RegisterInstance<ILoggerFacade>(new TraceLogger());
            // The monitor type is loaded by its assembly-qualified name. Passing true makes a
            // missing type throw at once.
            container.RegisterType(typeof(INullProgressMonitor), Type.GetType("Zaldato.CAL.ProgressMonitor.Monitors.ProgressBarMonitor.NullProgressMonitor, Zaldato.CAL.ProgressMonitor.Monitor", true));
            container.RegisterType<ICommunicationSetting, Setting>();
            container.RegisterType<IDownloadProgressMonitor, NoDownloadMonitor>();
            // The solution and solution service modules are initialized before the OPC
            // configuration module.
            new SolutionModule(container).Initialize();
            new SolutionServiceModule(container).Initialize();
            new OPCConfigurationModule(container, new EventAggregator()).Initialize();
            var monitor = container.Resolve<INullProgressMonitor>();
            var storage = container.Resolve<ISolutionStorage>();
            // The storage is created and opened before the solution service creates the solution
            // on it.
            storage.Create(monitor, new Uri(Path.Combine(dir, "Demo.psftsln")));
            storage.Open(monitor);
            var solution = container.Resolve<ISolutionService>();
            solution.Create(monitor, storage);
            // With no project in the solution, OPC Download cannot run.
            Assert.False(CommandsOPCConfiguration.OPCDownloadCommand.CanExecute(null));

            // As the new project dialog does it.
            var project = (OPCConfiguration)container.Resolve<IProjectTemplateCollection>().Items.Single().Template.CreateProjectEx("P1", ProjectDataFMT.ID_SYSTEM_RCS);
            solution.AddProject(project);

            Assert.Equal("P1", project.Name);
            // Adding the project to the solution writes both its item server file and its fieldbus
            // file to storage.
            Assert.True(storage.GetProject("P1").GetFile(typeof(ItemServerConfiguration).ToString()).IsExists);
            Assert.True(storage.GetProject("P1").GetFile("Zaldato.Model.OPCConfiguration.FiledbusConfiguration").IsExists);
            Assert.Equal(ProjectDataFMT.ID_SYSTEM_RCS, project.CommunicationSetting.DataFMT);
            Assert.True(CommandsOPCConfiguration.OPCConfigurationCommand.CanExecute(null));
            // OPC Download waits for a device assignment.
            Assert.False(CommandsOPCConfiguration.OPCDownloadCommand.CanExecute(null));
            project.CommunicationSetting.Assignment = "cifX0_Ch2";
            Assert.True(CommandsOPCConfiguration.OPCDownloadCommand.CanExecute(null));
        }

        /// <summary>
        /// Catalog fills the base ModuleCatalog's Items directly with the given modules.
        /// </summary>
        class Catalog : ModuleCatalog
        {
            public Catalog(params ModuleInfo[] modules) { foreach (var m in modules) Items.Add(m); }
        }

        [Fact]
        public void ModuleVersionsListTheCatalogsModules()
        {
            var container = new UnityContainer();
            container.RegisterInstance<IModuleCatalog>(new Catalog(
                new ModuleInfo { ModuleName = "A", ModuleType = "A.Module, A, Version=1.2.3.4, Culture=neutral, PublicKeyToken=null", State = ModuleState.Initialized },
                new ModuleInfo { ModuleName = "B", ModuleType = "B.Module, B" }));

            var versions = new ModuleVersionsRepository(container).GetModuleVersions();

            // For A, the version is taken from the Version part of the assembly-qualified type. B
            // has no version, so its whole ModuleType string is shown, and its unset State reads
            // as NotStarted.
            Assert.Equal(new[] { "A 1.2.3.4 Initialized", "B B.Module, B NotStarted" }, versions.Select(v => v.ModuleName + " " + v.ModuleType + " " + v.ModState));
        }
    }
}
