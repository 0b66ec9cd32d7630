/*
 * Runs the solution jobs on a Unity container assembled like the shell's. The constructor
 * registers the bootstrapper's services, the WPF-free parts of the progress and communication
 * modules and DownloadDialogStandIn for IDownloadProgressMonitor. It then initializes the
 * UserRights, Solution, SolutionService and SolutionExplorer modules and resolves the controller,
 * the solution service and the null monitor. xUnit builds a new instance per test, so each test
 * starts from a fresh container and temp folder, and Dispose takes the controller's commands off
 * the static SolutionCommands hubs and deletes the folder. Tests create solutions through
 * ISolutionStorage and ISolutionService in the order the controller's handlers use, then check
 * files on disk, solution metadata and which hubs can execute.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Logging;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Composite.Presentation.Regions;
using Unity;
using Unity.Lifetime;
using Xunit;
using Zaldato.CAL.Infrastructure;
using Zaldato.CAL.Infrastructure.Interface;
using Zaldato.CAL.SolutionExplorer;
using Zaldato.CAL.SolutionExplorer.DataModel;
using Zaldato.Interfaces;
using Zaldato.Model.OPCConfiguration;
using Zaldato.Model.Solution;
using Zaldato.Model.SolutionService;
using Zaldato.Model.UserRights;

namespace Zaldato.Tests.SolutionExplorer
{
    /// <summary>
    /// The solution jobs on a container joined as the shell joins it. The controller's New, Open,
    /// Save and Import handlers name WPF types (dialogs, MessageBox, cursor), so they can't run
    /// under Mono: those tests make the handler's calls after its dialog. OPCConfiguration.Open
    /// and Save name MessageBox as well; where they'd run, a recording project stands in.
    /// </summary>
    public class SolutionJobTests : IDisposable
    {
        /// <summary>
        /// DataFMTFromConfig maps this CANopen master, which has both deviceName and uuid, to
        /// ID_SYSTEM_RCS.
        /// </summary>
        const string RcsConfiguration = "<Configuration><DTM progId='Zaldato.COMasterDTM.1' deviceName='CANopen Master' uuid='u1'/></Configuration>";

        /// <summary>
        /// A per-instance GUID folder keeps each test's solution files apart.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "zaldato-slnx-" + Guid.NewGuid().ToString("N"));
        readonly IUnityContainer container = new UnityContainer();
        readonly SolutionExplorerController controller;
        readonly ISolutionService service;
        readonly IProgressMonitor monitor;

        public SolutionJobTests()
        {
            // What the bootstrapper registers.
            container.RegisterInstance<ILoggerFacade>(new TraceLogger());
            // ContainerControlledLifetimeManager keeps one instance per container, so every module
            // resolves the same aggregator and region manager.
            container.RegisterType<IEventAggregator, EventAggregator>(new ContainerControlledLifetimeManager());
            container.RegisterType<IRegionManager, RegionManager>(new ContainerControlledLifetimeManager());
            // ProgressMonitorModule's null monitor and CommunicationSettingsModule's setting (both
            // modules also make WPF views), and a stand-in for 017's download dialog, which
            // OPCConfiguration takes.
            container.RegisterType(typeof(INullProgressMonitor), Type.GetType("Zaldato.CAL.ProgressMonitor.Monitors.ProgressBarMonitor.NullProgressMonitor, Zaldato.CAL.ProgressMonitor.Monitor", true));
            container.RegisterType<ICommunicationSetting, Zaldato.CAL.CommunicationSettings.CommunicationSettingEx>();
            container.RegisterType<IDownloadProgressMonitor, DownloadDialogStandIn>();
            // Modules are initialized with their dependencies first, in the order the bootstrapper
            // gives them: UserRights and Solution before SolutionService, and all three before
            // SolutionExplorer.
            new UserRightsModule(container).Initialize();
            new SolutionModule(container).Initialize();
            new SolutionServiceModule(container).Initialize();
            // The templates as OPCConfigurationModule registers them (its Initialize also puts the
            // OPC commands on their process-wide hubs).
            container.RegisterType<IProjectTemplateCollection, ProjectTemplateCollection>();
            container.RegisterType<IProjectTemplate, ProjectTemplate>();
            new SolutionExplorerModule(container).Initialize();

            // The concrete controller is needed for its command properties and DataFMTFromConfig.
            controller = (SolutionExplorerController)container.Resolve<ISolutionExplorerController>();
            service = container.Resolve<ISolutionService>();
            monitor = container.Resolve<INullProgressMonitor>();
        }

        public void Dispose()
        {
            // The hubs are process-wide: take this controller's commands off them.
            SolutionCommands.NewSolutionCommand.UnregisterCommand(controller.NewSolutionCommand);
            SolutionCommands.OpenSolutionCommand.UnregisterCommand(controller.OpenSolutionCommand);
            SolutionCommands.SaveSolutionCommand.UnregisterCommand(controller.SaveSolutionCommand);
            SolutionCommands.ImportProjectCommand.UnregisterCommand(controller.ImportProjectCommand);
            SolutionCommands.CloseSolutionCommand.UnregisterCommand(controller.CloseSolutionCommand);
            // Some tests never create the folder, hence the check.
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
        }

        /// <summary>
        /// A solution created as &lt;dir&gt;\Demo.psftsln lives in the folder &lt;dir&gt;\Demo, as
        /// NewCreatesTheSolutionAndItsProjectOnDisk shows.
        /// </summary>
        string SolutionDir { get { return Path.Combine(dir, "Demo"); } }

        /// <summary>
        /// One CanExecute result per hub, in the order New, Open, Save, Import, Close.
        /// </summary>
        bool[] Hubs()
        {
            return new[] { SolutionCommands.NewSolutionCommand, SolutionCommands.OpenSolutionCommand, SolutionCommands.SaveSolutionCommand,
                           SolutionCommands.ImportProjectCommand, SolutionCommands.CloseSolutionCommand }.Select(c => c.CanExecute(null)).ToArray();
        }

        /// <summary>NewSolution / ImportProject once the dialog gave <dir>\Demo.psftsln.</summary>
        void CreateSolutionIfClosed()
        {
            // Leaving an open solution alone lets a second New add its project to the same
            // solution.
            if (service.IsOpen) return;
            // The storage is created before the service adopts it, and it is opened before the
            // service opens.
            var ss = container.Resolve<ISolutionStorage>();
            ss.Create(monitor, new Uri(Path.Combine(dir, "Demo.psftsln")));
            service.Create(monitor, ss);
            ss.Open(monitor);
            service.Open(monitor);
        }

        IProjectService New(string name, string configuration)
        {
            CreateSolutionIfClosed();
            // The dialog's ProjectType: the first template of the collection.
            IProjectTemplate projectType = container.Resolve<IProjectTemplateCollection>().Items.First().Template;
            IProjectService project = projectType.CreateProjectEx(name, controller.DataFMTFromConfig(configuration));
            // This property is what GetMetadata(FdtProtocol) later reports.
            project.SetProperty(KindOfProperty.FdtProtocol, "CANopen");
            service.AddProject(project);
            return project;
        }

        [Fact]
        public void ModuleRegistersTheServicesAndTheHubsFollowSolutionAndUserLevel()
        {
            Assert.IsType<DtmSettings>(container.Resolve<IDtmSettings>());
            Assert.Equal("NewProjectWithRootDTMViewModel", container.Registrations.Single(r => r.RegisteredType == typeof(Zaldato.CAL.SolutionExplorer.Views.NewProject.INewProjectPresentationModel)).MappedToType.Name);
            //                    New   Open  Save   Import Close
            Assert.Equal(new[] { true, true, false, true, false }, Hubs());

            ((Zaldato.Model.UserRights.UserRights)container.Resolve<IUserRights>()).CurUserLevel = UserLevel.maintenance;
            // At maintenance level New and Import turn off while Open stays, so the hubs follow
            // the user level as well as the solution state.
            Assert.Equal(new[] { false, true, false, false, false }, Hubs());
            ((Zaldato.Model.UserRights.UserRights)container.Resolve<IUserRights>()).CurUserLevel = UserLevel.planningEngineer;
            // planningEngineer is enough to offer New again.
            Assert.True(SolutionCommands.NewSolutionCommand.CanExecute(null));
        }

        [Fact]
        public void NewCreatesTheSolutionAndItsProjectOnDisk()
        {
            New("P1", RcsConfiguration);

            // The solution file lists the project by name.
            Assert.Contains("<Project name=\"P1\" />", File.ReadAllText(Path.Combine(SolutionDir, "Demo.psftsln")));
            // The new-solution dialog takes the first name that Exists reports free.
            Assert.True(service.Exists(new Uri(Path.Combine(SolutionDir, "Demo.psftsln"))));
            Assert.False(service.Exists(new Uri(Path.Combine(SolutionDir, "Other.psftsln"))));
            // Each project folder holds a file named after the project and the two OPC
            // configuration files.
            Assert.True(File.Exists(Path.Combine(SolutionDir, "P1", "P1")));
            Assert.True(File.Exists(Path.Combine(SolutionDir, "P1", "Zaldato.Model.OPCConfiguration.FiledbusConfiguration")));
            Assert.True(File.Exists(Path.Combine(SolutionDir, "P1", "Zaldato.Model.OPCConfiguration.ItemServerConfiguration")));
            Assert.Equal(new[] { "P1" }, service.ProjectCollection.Select(p => p.Name));
            // P1's RCS format and its CANopen protocol show up as solution metadata.
            Assert.Equal(ProjectDataFMT.ID_SYSTEM_RCS, service.GetMetadata(KindOfMetadata.DataFMT));
            Assert.Equal("CANopen", service.GetMetadata(KindOfMetadata.FdtProtocol));
            // The communication setting is first written at Save, so the project is dirty; that is
            // why NewSolution saves next.
            Assert.Equal(new[] { false, false, true, false, true }, Hubs());
        }

        [Fact]
        public void CloseThroughTheHubClosesTheSolutionAndItsProjects()
        {
            New("P1", RcsConfiguration);

            // The hub runs the controller's close command because the module registered it there.
            SolutionCommands.CloseSolutionCommand.Execute(null);

            Assert.False(service.IsOpen);
            Assert.Empty(service.ProjectCollection);
            // With no solution open, the hubs are back to their starting state.
            Assert.Equal(new[] { true, true, false, true, false }, Hubs());
        }

        [Fact]
        public void OpenLoadsEveryListedProjectAsTheOpcConfigurationByItsName()
        {
            // A solution file listing P1 and P2 is written and closed first, so the open below
            // reads it from disk.
            var ss = container.Resolve<ISolutionStorage>();
            ss.Create(monitor, new Uri(Path.Combine(dir, "Demo.psftsln")));
            ss.Open(monitor);
            ss.GetProject("P1").Create(monitor);
            ss.GetProject("P2").Create(monitor);
            ss.Close(monitor);
            var opened = new List<Project>();
            // Every OPCConfiguration the service asks for now comes back as a recording Project,
            // so the test sees the calls without real project files.
            container.RegisterFactory(typeof(OPCConfiguration), c => { var p = new Project(); opened.Add(p); return p; });

            // OpenSolution with a path: adopt the file, then open.
            ss.Create(monitor, new Uri(Path.Combine(SolutionDir, "Demo.psftsln")));
            service.Create(monitor, ss);
            service.Open(monitor);

            // The service names each project after its entry and calls Open on it once.
            Assert.Equal(new[] { "P1:Open", "P2:Open" }, opened.Select(p => p.Name + ":" + string.Join(",", p.Calls)));
            Assert.Equal(opened, service.ProjectCollection);
            // Nothing is dirty after opening, so only Close is offered.
            Assert.Equal(new[] { false, false, false, false, true }, Hubs());
        }

        [Fact]
        public void SaveIsOfferedWhileAProjectIsDirtyAndSavesEveryProject()
        {
            CreateSolutionIfClosed();
            // IsDirty is all that decides whether Save is offered.
            Project clean = new Project(), dirty = new Project { IsDirty = true };
            service.AddProject(clean);
            Assert.False(SolutionCommands.SaveSolutionCommand.CanExecute(null));
            service.AddProject(dirty);
            Assert.True(SolutionCommands.SaveSolutionCommand.CanExecute(null));

            // Save asks every project, the clean one too, and Project.Save clears IsDirty, which
            // turns the hub off.
            service.Save(monitor);

            Assert.Equal(new[] { "Save" }, clean.Calls);
            Assert.Equal(new[] { "Save" }, dirty.Calls);
            Assert.False(SolutionCommands.SaveSolutionCommand.CanExecute(null));
        }

        [Fact]
        public void ImportCreatesAnRcsProjectThatCarriesTheSyconXml()
        {
            // The SYCON xml sits in a tmp folder beside the solution.
            string xml = Path.Combine(dir, "tmp", "SYCON_net.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(xml));
            File.WriteAllText(xml, "<x/>");
            CreateSolutionIfClosed();

            IProjectService project = container.Resolve<IProjectTemplateCollection>().Items.First().Template.CreateProjectEx("Imported", ProjectDataFMT.ID_SYSTEM_RCS);
            // The xml path is passed as the single import argument.
            project.Import(new object[] { xml }, monitor);
            service.AddProject(project);

            Assert.Equal(xml, ((OPCConfiguration)project).ImportedProjectFilePath);
            Assert.True(File.Exists(Path.Combine(SolutionDir, "Imported", "Imported")));
            Assert.Equal(ProjectDataFMT.ID_SYSTEM_RCS, service.GetMetadata(KindOfMetadata.DataFMT));
        }

        [Fact]
        public void TopologyListsEachProjectsFilesUnderItsOwnFolder()
        {
            New("P1", RcsConfiguration);
            New("P2", RcsConfiguration);

            Func<string, string[]> files = p => new[] { Path.Combine(SolutionDir, p, p),
                                                        Path.Combine(SolutionDir, p, "Zaldato.Model.OPCConfiguration.FiledbusConfiguration"),
                                                        Path.Combine(SolutionDir, p, "Zaldato.Model.OPCConfiguration.ItemServerConfiguration") };
            // The topology string lists the solution file, then each project's three files in the
            // order the projects were added, separated by '\r'; so P1's three files come before
            // P2's.
            Assert.Equal(new[] { Path.Combine(SolutionDir, "Demo.psftsln") }.Concat(files("P1")).Concat(files("P2")),
                         service.GetMetadata(KindOfMetadata.SolutionTopology).Split('\r'));
        }
    }

    /// <summary>A project that records what the solution asks of it.</summary>
    class Project : IProjectService, IInfo
    {
        /// <summary>
        /// The solution's requests in order, such as "Open" or "Save".
        /// </summary>
        public List<string> Calls = new List<string>();
        public bool IsDirty { get; set; }
        public string Name { get; set; }
        public void Open(IProgressMonitor monitor) { Calls.Add("Open"); }
        public void Close(IProgressMonitor monitor) { Calls.Add("Close"); }
        /// <summary>
        /// Clearing IsDirty is what lets Save's hub turn off again.
        /// </summary>
        public void Save(IProgressMonitor monitor) { Calls.Add("Save"); IsDirty = false; }
        public void Import(object[] args, IProgressMonitor monitor) { Calls.Add("Import"); }
        /// <summary>
        /// Properties are ignored: reads give null and writes report false.
        /// </summary>
        public object GetProperty(string propName) { return null; }
        public bool SetProperty(string propName, object propValue) { return false; }
    }

    /// <summary>Stands in for 017's download dialog, which OPCConfiguration takes but New doesn't use.</summary>
    class DownloadDialogStandIn : IDownloadProgressMonitor
    {
        /// <summary>
        /// Every member succeeds or does nothing.
        /// </summary>
        public bool StartProgressMonitor(string title, ILoggerFacade logger = null) { return true; }
        public bool EndProgressMonitor() { return true; }
        public void ProgressChanged(object sender, DownloadEventArgs e) { }
        public void Dispose() { }
    }
}
