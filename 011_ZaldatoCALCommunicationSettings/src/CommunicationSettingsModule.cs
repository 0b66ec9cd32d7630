/*
 * Prism module that registers the device assignment, drivers and firmware download views and
 * presentation models, plus the ICommunicationSetting implementation, in the Unity container.
 * Initialize then subscribes to the solution service's ProjectAdded event. For each added project,
 * OpenViews builds one model of each kind bound to that project and adds their views to the main
 * region. The declared dependency on the solution service module means that module is initialized
 * first, so ISolutionService can be resolved here.
 */
using System;
using Microsoft.Practices.Composite.Modularity;
using Unity;
using Unity.Resolution;
using Microsoft.Practices.Composite.Regions;
using Zaldato.CAL.Infrastructure;
using Zaldato.CAL.CommunicationSettings.DeviceAssignment;
using Zaldato.CAL.Infrastructure.Interface;
using Zaldato.CAL.CommunicationSettings.Drivers;
using Zaldato.CAL.CommunicationSettings.FirmwareDownload;

namespace Zaldato.CAL.CommunicationSettings
{
    /// <summary>
    /// Module registering the views and presentation models for device assignment, drivers
    /// and firmware download, and the communication setting.
    /// </summary>
    [Module(ModuleName = "Zaldato.CAL.CommunicationSettings.CommunicationSettingsModule")]
    [ModuleDependency("Zaldato.Model.SolutionService.SolutionServiceModule")]
    public class CommunicationSettingsModule : IModule
    {

        public CommunicationSettingsModule(IUnityContainer container, IRegionManager regionManager)
        {

            this.container = container;
            this.regionManager = regionManager;

        }

        private readonly IUnityContainer container;

        private readonly IRegionManager regionManager;


        public void Initialize()
        {
            // No lifetime manager is given, so Unity's default applies and every Resolve creates a
            // new instance.
            this.container.RegisterType<IDeviceAssignmentView, DeviceAssignmentView>();
            this.container.RegisterType<IDeviceAssignmentPresentationModel, DeviceAssignmentPresentationModel>();

            this.container.RegisterType<IDriversView, DriversView>();
            this.container.RegisterType<IDriversPresentationModel, DriversPresentationModel>();

            // Each resolve yields a new CommunicationSettingEx, separate from the instance held by
            // DeviceAssignmentSingleton.
            this.container.RegisterType<ICommunicationSetting, CommunicationSettingEx>();

            this.container.RegisterType<IFirmwareDownloadView, FirmwareDownloadView>();
            this.container.RegisterType<IFirmwareDownloadPresentationModel, FirmwarePresentationModel>() ;

            // The handler runs once per added project, so each project gets its own set of three
            // screens. Projects added before Initialize are not handled.
            this.container.Resolve<ISolutionService>().ProjectAdded += (sender, e) => OpenViews(e.ProjectService);
        }

        /// <summary>
        /// Opens the device assignment, driver and firmware download screens of a project that the
        /// solution opened or added: each model and view is built for that project.
        /// </summary>
        private void OpenViews(IProjectService projectService)
        {
            // The override supplies the added project to the constructor parameter named
            // "projectService". The DeviceAssignmentPresentationModel constructor uses it for its
            // firmware event subscriptions.
            var forProject = new ParameterOverride("projectService", projectService);

            IDeviceAssignmentPresentationModel deviceAssignment = this.container.Resolve<IDeviceAssignmentPresentationModel>(forProject);
            // That constructor does not store the project in ProjectService, so the property is
            // set here; its OPCConfiguration property reads it.
            deviceAssignment.ProjectService = projectService;
            IDriversPresentationModel drivers = this.container.Resolve<IDriversPresentationModel>(forProject);
            drivers.ProjectService = projectService;
            IFirmwareDownloadPresentationModel firmwareDownload = this.container.Resolve<IFirmwareDownloadPresentationModel>(forProject);
            firmwareDownload.ProjectService = projectService;

            IRegion mainRegion = this.regionManager.Regions[RegionNames.MainRegion];
            // Views are added in the order device assignment, drivers, firmware download.
            mainRegion.Add(deviceAssignment.View);
            mainRegion.Add(drivers.View);
            mainRegion.Add(firmwareDownload.View);
        }

        /// <summary>
        /// Contract for the assignment string, the two browse filters and a change event for each.
        /// </summary>
        public interface IODMDeviceAssignment
        {
            event EventHandler AssignmentChanged;
            event EventHandler BrowseDriverFilterChanged;
            event EventHandler BrowseInfoFilterChanged;

            string Assignment { get; set; }
            string BrowseDriverFilter { get; set; }
            string BrowseInfoFilter { get; set; }
        }
    }
}
