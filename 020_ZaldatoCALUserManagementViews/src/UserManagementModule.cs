/*
 * Module startup that maps IUserManager to UserManager in the container. With Unity's default
 * lifetime, each resolve builds a new UserManager, which keeps no state of its own.
 */
using Microsoft.Practices.Composite.Modularity;
using Unity;
using Zaldato.CAL.Infrastructure.Interface;

namespace Zaldato.CAL.UserManagement
{
    /// <summary>
    /// Registers the user manager the ribbon's Security command opens.
    /// </summary>
    [Module(ModuleName = "Zaldato.CAL.UserManagement.UserManagementModule")]
    public class UserManagementModule : IModule
    {
        private readonly IUnityContainer container;

        public UserManagementModule(IUnityContainer container)
        {
            this.container = container;
        }

        public void Initialize()
        {
            container.RegisterType<IUserManager, UserManager>();
        }
    }
}
