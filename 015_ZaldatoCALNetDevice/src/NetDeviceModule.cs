using Zaldato.CAL.Infrastructure;
using Zaldato.CAL.Infrastructure.Interface;
using Zaldato.CAL.netDevice.Views;
using Zaldato.Model.OPCConfiguration;
using Microsoft.Practices.Composite.Logging;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Composite.Regions;
using Unity;

namespace Zaldato.CAL.NetDevice
{
    [Module(ModuleName = "Zaldato.CAL.NetDevice.NetDeviceModule")]
    // Initialize resolves the solution service, which that module registers.
    [ModuleDependency("Zaldato.Model.SolutionService.SolutionServiceModule")]
    public class NetDeviceModule : IModule
    {
        private readonly IUnityContainer container;
        private readonly IRegionManager regionManager;

        public NetDeviceModule(IUnityContainer container, IRegionManager regionManager)
        {
            this.container = container;
            this.regionManager = regionManager;
        }

        /// <summary>
        /// Registers the view and its presentation model, and shows the network view of each OPC
        /// configuration project the solution opens or creates.
        /// </summary>
        public void Initialize()
        {
            // Registering without a lifetime manager makes each resolve build a new view and
            // presentation model instead of sharing one.
            container.RegisterType<INetDeviceView, NetDeviceView>();
            container.RegisterType<INetDevicePresentationModel, NetDevicePresentationModel>();

            container.Resolve<ISolutionService>().ProjectAdded += solutionService_ProjectAdded;
        }

        /// <summary>
        /// Puts the network view of an added project into the main region, where the OPC
        /// configuration and the shell look it up, then hands the model the project, which loads
        /// the project's fieldbus configuration into the view.
        /// </summary>
        private void solutionService_ProjectAdded(object sender, ProjectEventArgs e)
        {
            if (e.ProjectService is OPCConfiguration)
            {
                INetDevicePresentationModel model = container.Resolve<INetDevicePresentationModel>();
                regionManager.Regions[RegionNames.MainRegion].Add(model.View);
                model.ProjectService = e.ProjectService;
            }
        }
    }
}
