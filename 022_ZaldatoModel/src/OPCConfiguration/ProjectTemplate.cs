using System.Collections.Generic;
using Unity;
using Zaldato.CAL.Infrastructure;
using Zaldato.Interfaces;

namespace Zaldato.Model.OPCConfiguration
{
    /// <summary>
    /// Creates new OPC configuration projects in the open solution (the "Project type" of the new
    /// project dialog).
    /// </summary>
    public class ProjectTemplate : IProjectTemplate
    {
        private readonly IUnityContainer container;

        public ProjectTemplate(IUnityContainer container)
        {
            this.container = container;
        }

        /// <summary>
        /// Creates the project folder with its files in the solution storage and gives the new
        /// project, ready to be added to the solution.
        /// </summary>
        public IProjectService CreateProjectEx(string name, string dataFmt)
        {
            OPCConfiguration project = container.Resolve<OPCConfiguration>();
            project.CreateEx(container.Resolve<INullProgressMonitor>(), name, dataFmt);
            return project;
        }

        /// <summary>
        /// The name the project type combo box shows.
        /// </summary>
        public override string ToString()
        {
            return "OPC Configuration";
        }
    }

    /// <summary>
    /// One entry of the project template collection.
    /// </summary>
    public class ProjectTemplateItem : IProjectTemplateItem
    {
        public ProjectTemplateItem(IProjectTemplate template)
        {
            Template = template;
        }

        public IProjectTemplate Template { get; private set; }
    }

    /// <summary>
    /// The project kinds this part can create: the OPC configuration.
    /// </summary>
    public class ProjectTemplateCollection : IProjectTemplateCollection
    {
        private readonly IUnityContainer container;

        public ProjectTemplateCollection(IUnityContainer container)
        {
            this.container = container;
        }

        public IEnumerable<IProjectTemplateItem> Items
        {
            get { return new IProjectTemplateItem[] { new ProjectTemplateItem(container.Resolve<IProjectTemplate>()) }; }
        }
    }
}
