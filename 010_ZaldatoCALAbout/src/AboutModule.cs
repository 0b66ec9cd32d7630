/*
 * Module that, when initialized, maps IAboutBox to AboutBox in the Unity container it gets through
 * its constructor.
 */
using Microsoft.Practices.Composite.Modularity;
using Unity;
using Zaldato.CAL.About.Application;
using Zaldato.CAL.Infrastructure.Interface;

namespace Zaldato.CAL.About
{
    /// <summary>
    /// Registers the about box the ribbon's About opens.
    /// </summary>
    [Module(ModuleName = "Zaldato.CAL.About.AboutModule")]
    public class AboutModule : IModule
    {
        private readonly IUnityContainer container;

        public AboutModule(IUnityContainer container)
        {
            this.container = container;
        }

        public void Initialize()
        {
            // Registered without a lifetime manager, so Unity builds a new AboutBox on each
            // resolve of IAboutBox.
            container.RegisterType<IAboutBox, AboutBox>();
        }
    }
}
