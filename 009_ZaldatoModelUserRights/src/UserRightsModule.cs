/*
 * When the module system calls Initialize, this module registers UserRights as the IUserRights
 * implementation in the Unity container passed to its constructor.
 */
using Unity;
using Unity.Lifetime;
using Microsoft.Practices.Composite.Modularity;
using Zaldato.CAL.Infrastructure;
using Zaldato.CAL.Infrastructure.Interface;
using System.Windows.Controls;
using System.Windows;

namespace Zaldato.Model.UserRights
{
    [Module(ModuleName = 
        "Zaldato.Model.UserRights.UserRightsModule")]
   public class UserRightsModule : IModule
    {
        private readonly IUnityContainer container;

        #region Constructor
        public UserRightsModule(IUnityContainer container)
        {
            this.container = container;
        }
        #endregion

        public void Initialize()
        {
            // ContainerControlledLifetimeManager makes every resolve return one shared instance,
            // so all consumers see the same level and event.
            this.container.RegisterType(typeof(IUserRights), typeof(UserRights), 
                new ContainerControlledLifetimeManager());
        }

    }
}
