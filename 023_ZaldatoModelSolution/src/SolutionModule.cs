/*
 * Module that, when initialised, registers SolutionStorage with the Unity container as the
 * implementation of ISolutionStorage.
 */
using Zaldato.Interfaces;

using Microsoft.Practices.Composite.Modularity;
using Unity;
using Unity.Lifetime;

namespace Zaldato.Model.Solution
{
  [Module(ModuleName = "Zaldato.Model.Solution.SolutionModule")]
  [ModuleDependency("Zaldato.CAL.ProgressMonitor.ProgressMonitorModule")]
  public class SolutionModule : IModule
  {
    private readonly IUnityContainer container;

    public SolutionModule(IUnityContainer container)
    {
      this.container = container;
    }

    #region IModule Members

    public void Initialize()
    {
      // The container-controlled lifetime makes every resolve of ISolutionStorage from this
      // container return one shared instance.
      container.RegisterType<ISolutionStorage, SolutionStorage>(new ContainerControlledLifetimeManager());
    }

    #endregion
  }
}
