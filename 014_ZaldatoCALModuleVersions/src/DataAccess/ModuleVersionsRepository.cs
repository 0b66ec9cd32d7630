using System;
using System.Collections.Generic;
using System.Linq;
using Zaldato.CAL.ModuleVersions.Model;
using Unity;
using Microsoft.Practices.Composite.Modularity;

namespace Zaldato.CAL.ModuleVersions.DataAccess
{
    internal class ModuleVersionsRepository
    {
        #region private members...

        /// <summary>
        /// this is the ViewModel level repository, each view model will have an
        /// instance of a ModuleVersionsRepository as required
        /// </summary>
        private readonly IUnityContainer _container;

        /// <summary>
        /// here we hold all ModuleVersions created from the module catalog.
        /// </summary>
        private List<ModuleVersion> _moduleVersions = new List<ModuleVersion>();
        #endregion // private members...

        /// <summary>
        /// constructor...
        /// </summary>
        public ModuleVersionsRepository(IUnityContainer container)
        {
            _container = container;
            // The list is filled here, so a freshly resolved repository already reflects the
            // module catalog at construction time.
            Update();
        }

        /// <summary>
        /// Get All ModuleVersionList...
        /// </summary>
        /// 
        public List<ModuleVersion> GetModuleVersions()
        {
            // Callers get a shallow copy of the list, so a later Update clearing and refilling the
            // internal list does not change a list already handed out; the ModuleVersion objects
            // themselves are shared.
            return new List<ModuleVersion>(_moduleVersions);
        }

        /// <summary>
        /// Query the Modules to compile the List of ModuleVersions
        /// To be Called whenever needed, depends if we have been notified that a change has occured
        /// </summary>
        public void Update()
        {
            // if there are allready elements in the list, we clear them to update the complete list again
            if (_moduleVersions.Count() > 0)
            {
                _moduleVersions.Clear();
            }

            // The catalog is resolved on every call rather than held, so each Update reads
            // whatever modules the catalog lists at that moment.
            IModuleCatalog modCatalog = _container.Resolve<IModuleCatalog>();
            foreach (ModuleInfo modInfo in modCatalog.Modules)
            {
                // initialize loop variables...
                String moduleVersion = modInfo.ModuleType;
                String searchString = "Version=";
                // the next lines extract the version number from the .Net information string (ModuleType)
                int versionPos = moduleVersion.IndexOf(searchString);
                if (versionPos >= 0)
                {
                    moduleVersion = moduleVersion.Remove(0, versionPos + searchString.Length);
                    int pos = moduleVersion.IndexOf(",");
                    if (pos >= 0)
                    {
                        moduleVersion = moduleVersion.Remove(pos);
                    }
                }
                // The second constructor argument, named moduleType in ModuleVersion, carries the
                // extracted version string, not the type name.
                ModuleVersion newModuleVersion = new ModuleVersion(modInfo.ModuleName, moduleVersion, modInfo.State);
                _moduleVersions.Add(newModuleVersion);
            }
        }
    }
}
