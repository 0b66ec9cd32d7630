using Zaldato.CAL.netDevice.Views;
using Microsoft.Practices.Composite.Logging;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Composite.Regions;
using Unity;

namespace Zaldato.CAL.NetDevice
{
    [Module(ModuleName = "Zaldato.CAL.NetDevice.NetDeviceModule")]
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
        /// Only registers types. No view is added to a region here, even though a region manager is
        /// injected.
        /// </summary>
        public void Initialize()
        {
            // Registering without a lifetime manager makes each resolve build a new view and
            // presentation model instead of sharing one.
            container.RegisterType<INetDeviceView, NetDeviceView>();
            container.RegisterType<INetDevicePresentationModel, NetDevicePresentationModel>();
        }
    }
}
