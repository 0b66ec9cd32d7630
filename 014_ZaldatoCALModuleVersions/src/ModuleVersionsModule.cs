using Zaldato.CAL.ModuleVersions.DataAccess;
using Zaldato.CAL.ModuleVersions.ViewModel;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Composite.Regions;
using Unity;

namespace Zaldato.CAL.ModuleVersions
{
    /// <summary>
    /// The module name given here is the ModuleName this module itself shows under in the version
    /// list.
    /// </summary>
    [Module(ModuleName = "Zaldato.CAL.ModuleVersions")]
    public class ModuleVersionsModule : IModule
    {
        #region Gut...

        /// <summary>
        /// our base container this will be resolved by the unity container in use...
        /// </summary>
        private readonly IUnityContainer _container;

        /// <summary>
        /// the main region...
        /// </summary>
        private readonly IRegionManager _regionManager;

        #endregion  // Gut...

        /// <summary>
        /// Constructor of the Module...
        /// </summary>
        /// <param name="container"></param>
        /// <param name="regionManager"></param>
        public ModuleVersionsModule(IUnityContainer container, IRegionManager regionManager)
        {
            _container = container;
            _regionManager = regionManager;
        }

        /// <summary>
        /// Initialize, initialization of the this module...
        /// </summary>
        public void Initialize()
        {
            // The types are registered before the controller is resolved, because the controller
            // resolves AllModuleVersionsViewModel, which needs the repository and the control,
            // each time the dialog opens.
            _container.RegisterType<ModuleVersionsRepository>();
            _container.RegisterType<AllModuleVersionsViewModel>();
            _container.RegisterType<ModuleVersionControl>();

            _container.RegisterType<IModuleVersionsController, ModuleVersionsController>();
            // Resolved after its registration just above; Run must be called so the open-dialog
            // command is attached to the shared command.
            IModuleVersionsController controller = _container.Resolve<IModuleVersionsController>();
            controller.Run();
        }
    }
}
