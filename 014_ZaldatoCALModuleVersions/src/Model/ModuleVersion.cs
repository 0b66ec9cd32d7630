using Microsoft.Practices.Composite.Modularity;

namespace Zaldato.CAL.ModuleVersions.Model
{
    /// <summary>
    /// this is a data model representing a Module version... 
    /// holding the module name, its version and its state.
    /// </summary>
    public class ModuleVersion
    {
        /// <summary>
        /// constructor...
        /// </summary>
        public ModuleVersion(string moduleName, string moduleType, ModuleState modState)
        {
            // ModuleType holds whatever the caller passes; the repository passes the version
            // string here.
            ModuleName = moduleName;
            ModuleType = moduleType;
            ModState = modState;
        }

        /// <summary>
        /// Protected constructor, avoid creation of empty ModuleVersion object without initializing it first,
        /// and use static fanctions instead...
        /// </summary>
        protected ModuleVersion()
        {
        }

        /// <summary>
        /// Get: ModState
        /// Set: ModState
        /// </summary>
        public ModuleState ModState
        {
            get;
            set;
        }

        /// <summary>
        /// Get: ModuleName
        /// Set: ModuleName
        /// </summary>
        public string ModuleName
        {
            get;
            set;
        }

        /// <summary>
        /// Get: ModuleType
        /// Set: ModuleType
        /// </summary>
        public string ModuleType
        {
            get;
            set;
        }

        /// <summary>
        /// CreateModuleVersion, a creator function...,
        /// preset the constructor...
        /// this is not the preferred way, (ie the two step initialization, which opens the
        /// possbillity of an empty    ModuleVersion, which is considered bad practice)
        /// </summary>
        /// <returns></returns>
        public static ModuleVersion CreateModuleVersion(string moduleName, string moduleType, ModuleState modState)
        {
            // Unlike the public constructor, this goes through the protected parameterless
            // constructor and sets each property afterwards, so the object briefly exists with
            // null strings.
            ModuleVersion moduleVersion = new ModuleVersion();
            moduleVersion.ModuleName = moduleName;
            moduleVersion.ModuleType = moduleType;
            moduleVersion.ModState = modState;
            return moduleVersion;
        }

        /// <summary>
        /// creates a new, empty ModuleVersion object...
        /// </summary>
        /// <returns></returns>
        public static ModuleVersion CreateNewModuleVersion()
        {
            // The result has null ModuleName and ModuleType; CopyToClipboard reads their Length,
            // so such an object must not reach the repository list.
            return new ModuleVersion();
        }
    }
}
