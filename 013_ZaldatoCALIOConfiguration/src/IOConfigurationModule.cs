using Zaldato.CAL.IOConfiguration.Services;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Composite.Regions;
using Unity;
using Zaldato.CAL.IOConfiguration.Views;

namespace Zaldato.CAL.IOConfiguration
{
    /// <summary>
    /// IO configuration Module
    /// </summary>
    [Module(ModuleName = "Zaldato.CAL.IOConfiguration.IOConfigurationModule")]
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
        }

        #endregion
    }
}
