using Microsoft.Practices.Composite.Modularity;
using Unity;
using Unity.Lifetime;
using Zaldato.CAL.Infrastructure.Interface;
using Zaldato.CAL.SolutionExplorer.DataModel;
using Zaldato.CAL.SolutionExplorer.Views.NewProject;

namespace Zaldato.CAL.SolutionExplorer
{
    /// <summary>
    /// Registers what the solution explorer offers and starts its controller, which puts the New,
    /// Open, Save, Import and Close commands on the SolutionCommands hubs. The controller takes
    /// the user rights when it is made and the solution service in Run, hence the dependencies.
    /// </summary>
    [Module(ModuleName = "Zaldato.CAL.SolutionExplorer.SolutionExplorerModule")]
    [ModuleDependency("Zaldato.Model.SolutionService.SolutionServiceModule")]
    [ModuleDependency("Zaldato.Model.UserRights.UserRightsModule")]
    public class SolutionExplorerModule : IModule
    {
        private readonly IUnityContainer container;

        public SolutionExplorerModule(IUnityContainer container)
        {
            this.container = container;
        }

        public void Initialize()
        {
            container.RegisterType<IDtmSettings, DtmSettings>(new ContainerControlledLifetimeManager());
            // A new dialog model (and window) for every New; the controller needs the root DTM one.
            container.RegisterType<INewProjectPresentationModel, NewProjectWithRootDTMViewModel>();
            container.RegisterType<ISolutionExplorerController, SolutionExplorerController>(new ContainerControlledLifetimeManager());

            container.Resolve<ISolutionExplorerController>().Run();
        }
    }
}
