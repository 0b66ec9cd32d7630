using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Composite.Regions;
using Unity;
using Zaldato.CAL.Infrastructure;
using Zaldato.CAL.Infrastructure.Interface;
using Zaldato.CAL.IOConfiguration.Views;
using Zaldato.Model.OPCConfiguration;

namespace Zaldato.CAL.IOConfiguration
{
    /// <summary>
    /// IO configuration Module
    /// </summary>
    [Module(ModuleName = "Zaldato.CAL.IOConfiguration.IOConfigurationModule")]
    // Initialize resolves the solution service, which that module registers.
    [ModuleDependency("Zaldato.Model.SolutionService.SolutionServiceModule")]
    public class IOConfigurationModule : IModule
    {
        #region Private Variables
        private readonly IUnityContainer container;
        private readonly IRegionManager regionManager;
        #endregion

        #region Constructor

        public IOConfigurationModule(IUnityContainer container, IRegionManager regionManager)
        {
            this.container = container;
            this.regionManager = regionManager;
        }

        #endregion

        #region Methods
        /// <summary>
        /// Method that will be called when this Module Initializes  
        /// </summary>
        public void Initialize()
        {         
            // Registered without a lifetime manager, so Unity builds a new view and presentation
            // model on each resolve rather than sharing one instance. These mappings must exist
            // before anything resolves the interfaces.
            container.RegisterType<IIOConfigurationView, IOConfigurationView>();
            container.RegisterType<IIOConfigurationPresentationModel, IOConfigurationPresentationModel>();

            // Each OPC configuration project the solution opens or creates gets its IO
            // configuration view in the main region.
            container.Resolve<ISolutionService>().ProjectAdded += solutionService_ProjectAdded;
        }

        /// <summary>
        /// Shows the IO configuration view of an added project. ProjectAdded comes after the
        /// project is opened or created, so the model subscribes to the project's current
        /// fieldbus configuration.
        /// </summary>
        private void solutionService_ProjectAdded(object sender, ProjectEventArgs e)
        {
            if (e.ProjectService is OPCConfiguration)
            {
                IIOConfigurationPresentationModel model = container.Resolve<IIOConfigurationPresentationModel>();
                model.ProjectService = e.ProjectService;
                regionManager.Regions[RegionNames.MainRegion].Add(model.View);
            }
        }

        #endregion
    }
}
