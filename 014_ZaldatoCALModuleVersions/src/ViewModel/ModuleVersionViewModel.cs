using System;
using Zaldato.CAL.ModuleVersions.DataAccess;
using Zaldato.CAL.ModuleVersions.Model;
using Microsoft.Practices.Composite.Presentation.Commands;
using System.Windows;
using Zaldato.CAL.Commands;
using Microsoft.Practices.Composite.Modularity;

namespace Zaldato.CAL.ModuleVersions.ViewModel
{
    /// <summary>
    /// class ModuleVersionViewModel
    /// a view model class for ModuleVersions...
    /// </summary>
    internal class ModuleVersionViewModel:ViewModelBase
	{
        #region member variables...

        /// <summary>
        /// a prepared ModuleVersion...
        /// </summary>
		private readonly ModuleVersion _moduleVersion;
		
        /// <summary>
        /// a reference to the module versions repository ( not used at the moment )...
        /// </summary>
        private readonly ModuleVersionsRepository _moduleVersionsRepository;
        #endregion

        /// <summary>
        /// Constructor with initializes class memeber...
        /// </summary>
        public ModuleVersionViewModel(ModuleVersion moduleVersion, ModuleVersionsRepository moduleVersionsRepository)
		{
			// Both arguments are required; a null model would fail later in every property getter.
			if (moduleVersion == null)
			{
				throw new ArgumentNullException("moduleVersion");
			}

            if (moduleVersionsRepository == null)
            {
                throw new ArgumentNullException("moduleVersionsRepository");
            }

            _moduleVersion = moduleVersion;
            _moduleVersionsRepository = moduleVersionsRepository;
        }

        #region ModuleVersion Properties...

        /// <summary>
        /// Get: ModState
        /// </summary>
        public ModuleState ModState
        {
            get
            {
                // The properties are read-only and pass straight through to the shared model, so a
                // change to the ModuleVersion shows here without a copy.
                return _moduleVersion.ModState;
            }
        }

        /// <summary>
        /// Get: ModuleName
        /// </summary>
        public string ModuleName
        {
            get
            {
                return _moduleVersion.ModuleName;
            }
        }

        /// <summary>
        /// Get: ModuleType
        /// </summary>
        public string ModuleType
		{
			get
			{
				return _moduleVersion.ModuleType;
			}
		}

        #endregion // ModuleVersion Properties...

    }
}
