using System;
using Microsoft.Practices.Composite.Modularity;
using Unity;
using Microsoft.Practices.Composite.Regions;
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
    public class CommunicationSettingsModule : IModule
    {

        public CommunicationSettingsModule(IUnityContainer container, IRegionManager regionManager)
        {

            this.container = container;
            this.regionManager = regionManager;

        }

        private readonly IUnityContainer container;

        private readonly IRegionManager regionManager;


        /// <summary>
        /// Each registration is a plain type mapping. A resolve of ICommunicationSetting therefore
        /// gets a new CommunicationSettingEx each time, and it is not shared with
        /// DeviceAssignmentSingleton.Instance.
        /// </summary>
        public void Initialize()
        {
            this.container.RegisterType<IDeviceAssignmentView, DeviceAssignmentView>();
            this.container.RegisterType<IDeviceAssignmentPresentationModel, DeviceAssignmentPresentationModel>();

            this.container.RegisterType<IDriversView, DriversView>();
            this.container.RegisterType<IDriversPresentationModel, DriversPresentationModel>();

            this.container.RegisterType<ICommunicationSetting, CommunicationSettingEx>();

            this.container.RegisterType<IFirmwareDownloadView, FirmwareDownloadView>();
            this.container.RegisterType<IFirmwareDownloadPresentationModel, FirmwarePresentationModel>() ;
        }

        /// <summary>
        /// Declares BrowseInfoFilterChanged, while CommunicationSetting names its event
        /// BrowseInfoFilterFilterChanged.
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
