/*
 * Registers the OPC configuration services with the Unity container when the module framework
 * initializes the module, then resolves and starts the presenter, and finally registers a single
 * OPC server instance.
 */
using Microsoft.Practices.Composite.Modularity;
using Unity;
using Zaldato.CAL.Infrastructure;
using Microsoft.Practices.Composite.Events;
using Zaldato.Model.OPCConfig;

namespace Zaldato.Model.OPCConfiguration
{
    [Module(ModuleName = "Zaldato.Model.OPCConfiguration.OPCConfigurationModule")]
    public class OPCConfigurationModule: IModule
    {
        private readonly IUnityContainer container;
        private readonly IEventAggregator eventAggregator;

        public OPCConfigurationModule(IUnityContainer container, IEventAggregator eventAggregator)
        {
            this.container = container;       
            this.eventAggregator = eventAggregator;
        }

         #region IModule Members

        /// <summary>
        /// Initialize
        /// </summary>
        public void Initialize()
        {
            // Without a lifetime manager, Unity creates a new OPCConfiguration for each resolution
            // of IProjectService.
            container.RegisterType<IProjectService, OPCConfiguration>();
            
            // Template collection and template types are mapped in the same transient way.
            container.RegisterType<IProjectTemplateCollection, ProjectTemplateCollection>();
            container.RegisterType<IProjectTemplate, ProjectTemplate>();

            container.RegisterType<OPCConfigurationPresenter>();
            // The presenter joins the ribbon's OPC Download and OPC Configuration commands to the
            // open project.
            container.Resolve<OPCConfigurationPresenter>().Run();
            // RegisterInstance keeps this one created server for every later resolution of its
            // type; resolutions made before this line cannot receive it.
            container.RegisterInstance(OpcServer.CreateOpcServer());
        }
        #endregion

        /// <summary>
        /// ProjectAdded
        /// </summary>
        /// <param name="projectService"></param>
        private void ProjectAdded(IProjectService projectService)
        {
               
        }
    }
}
