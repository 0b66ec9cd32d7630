/*
 * Module startup for the log panel. Initialize maps the view and presentation-model interfaces in
 * the container, resolves the model and adds its View to the LogRegion. The registrations must
 * come before the resolve.
 */
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Composite.Regions;
using Unity;
using Zaldato.CAL.Infrastructure;

namespace Zaldato.CAL.Output.Output
{
    /// <summary>
    /// Creates the log panel's presentation model and puts its view into the LogRegion.
    /// </summary>
    [Module(ModuleName = "Zaldato.CAL.Output.Output.OutputModule")]
    public class OutputModule : IModule
    {
        private readonly IUnityContainer container;
        private readonly IRegionManager regionManager;

        public OutputModule(IUnityContainer container, IRegionManager regionManager)
        {
            this.container = container;
            this.regionManager = regionManager;
        }

        public void Initialize()
        {
            container.RegisterType<IOutputView, OutputView>();
            container.RegisterType<IOutputPresentationModel, OutputPresentationModel>();

            // The cast relies on the mapping just registered, because only the concrete type
            // exposes View. With Unity's default lifetime, each resolve gives a fresh model.
            var model = (OutputPresentationModel)container.Resolve<IOutputPresentationModel>();
            regionManager.Regions[RegionNames.LogRegion].Add(model.View);
        }
    }
}
