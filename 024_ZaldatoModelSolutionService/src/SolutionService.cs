/*
 * Registers one shared solution service in a Unity container and implements it. The service keeps
 * a storage object and an ordered list of project services, and it opens, closes and saves them
 * while reporting progress. Create must run before Open, Close or Name, because those use Storage
 * without a null check. Open opens the storage, raises SolutionOpened, then resolves and opens an
 * OPC configuration project for each project storage. Metadata, export and PDI queries find the
 * first OPC configuration project for its root system tag and process data, or pass that tag to
 * whatever the container returns for ITopology.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Zaldato.Interfaces;
using Zaldato.CAL.Infrastructure;
using Zaldato.CAL.Infrastructure.Interface;
using Microsoft.Practices.Composite.Modularity;
using Unity;
using Unity.Lifetime;
using System.Reflection;
using System.IO;
using Zaldato.Model.OPCConfiguration;
using Zaldato.SYCONnet.Interfaces;
using Zaldato.Model.Solution;

namespace Zaldato.Model.SolutionService
{
    #region SolutionServiceModule

    /// <summary>
    /// The dependency attribute makes the composite module loader initialize the solution module
    /// before this one.
    /// </summary>
    [Module(ModuleName = "Zaldato.Model.SolutionService.SolutionServiceModule")]
    [ModuleDependency("Zaldato.Model.Solution.SolutionModule")]
    public class SolutionServiceModule : IModule
    {
        /// <summary>
        /// Injected by the module loader and used only to register the service in Initialize.
        /// </summary>
        private readonly IUnityContainer container;

        public SolutionServiceModule(IUnityContainer container)
        {
            this.container = container;
        }

        #region IModule Members
        /// <summary>
        /// With ContainerControlledLifetimeManager, every resolve of ISolutionService from this
        /// container returns the same SolutionService instance.
        /// </summary>
        public void Initialize()
        {
            //Register Singleton Service
            container.RegisterType<ISolutionService, SolutionService>(new ContainerControlledLifetimeManager());
        }
        #endregion
    }
    #endregion

    #region Solution Service

    /// <summary>
    /// Solution class implements ISolutionService.
    /// </summary>
    public class SolutionService : Zaldato.CAL.Infrastructure.Interface.ISolutionService, IInfo, IConfigExport, IPdiInfo
    {

        #region Variables

        /// <summary>
        /// Used to resolve null progress monitors for child operations, the OPC configuration
        /// project type, and the ITopology add-in.
        /// </summary>
        private readonly IUnityContainer _container;
        /// <summary>
        /// Null until Create assigns it; only IsOpen checks for null before using it.
        /// </summary>
        private ISolutionStorage _solutionStorage;
        /// <summary>
        /// Changed only through SetOnlineState, which also raises OnlineStateChanged.
        /// </summary>
        private bool isOnline = false;
        /// <summary>
        /// Only stored and returned through Saving; nothing in this class reads it.
        /// </summary>
        private bool isSaving = false;
        /// <summary>
        /// Close resets this to an empty string.
        /// </summary>
        private string restoredFromDevice = string.Empty;

        #endregion

        #region Constructor

        public SolutionService(IUnityContainer container)
        {
            _container = container;
            isOnline = false;
        }

        #endregion

        #region Events

        public event EventHandler NameChanged;

        /// <summary>
        /// Occurs when add project.
        /// </summary>
        public event EventHandler<Zaldato.CAL.Infrastructure.Interface.ProjectEventArgs> ProjectAdded;

        /// <summary>
        /// Occurs when remove project.
        /// </summary>
        public event EventHandler ProjectRemoved;

        /// <summary>
        /// Solution closeded event
        /// </summary>
        public event EventHandler SolutionCloseded;

        /// <summary>
        /// Solution opened event
        /// </summary>
        public event EventHandler SolutionOpened;

        /// <summary>
        /// Occurs when is online state changed!
        /// </summary>
        public event EventHandler OnlineStateChanged;

        #endregion

        #region Prpoperty

        /// <summary>
        /// Also reachable by key through SetSolutionProperty and GetSolutionProperty.
        /// </summary>
        public bool ReloadCatalogByStart { get; set; }

        /// <summary>
        /// Only the ReloadCatalogByStart key is recognized and returns true; any other key leaves
        /// state unchanged and returns false.
        /// </summary>
        public bool SetSolutionProperty(string propName, object propValue)
        {
            bool result = false;

            if (propName == KindOfProperty.ReloadCatalogByStart)
            {
                // The unboxing cast throws InvalidCastException if propValue is not a boxed bool,
                // and NullReferenceException if it is null.
                this.ReloadCatalogByStart = (bool)propValue;
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Returns the boxed flag for the known key and null for any other key, so a caller cannot
        /// tell an unknown key from a null value.
        /// </summary>
        public object GetSolutionProperty(string propName)
        {
            if (propName == KindOfProperty.ReloadCatalogByStart)
            {
                return this.ReloadCatalogByStart;
            }

            return null;
        }

        #endregion

        #region ISolutionProjectService Implementation

        /// <summary>
        /// Keeps projects in the order they were added; callers see only the copy that
        /// ProjectCollection returns.
        /// </summary>
        private List<IProjectService> _projectService = new List<IProjectService>();

        /// <summary>
        /// Get if the solution content is dirty, that means, not saved
        /// </summary>
        public bool IsDirty
        {
            get
            {
                // True as soon as one project is dirty; a solution with no projects is never
                // dirty, and the storage's own state is not checked.
                foreach (IProjectService projectService in ProjectCollection)
                {
                    if (projectService.IsDirty)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Gets a value whether the solution is open.
        /// </summary>
        public bool IsOpen
        {
            // The null check lets IsOpen be read before Create has assigned a storage.
            get { return Storage != null && Storage.IsOpen; }
        }

        /// <summary>
        /// Gets or sets a value whether the sulution element is in saving process or not.
        /// </summary>
        public bool Saving
        {
            get { return this.isSaving; }
            set
            {
                if (value != this.isSaving)
                {
                    this.isSaving = value;
                }
            }
        }

        public bool IsOnline { get { return isOnline; } }

        /// <summary>
        /// Get the name of the Solution.
        /// </summary>
        public string Name
        {
            // Throws if read before Create has set Storage.
            get { return Storage.Name; }
            set
            {
            }
        }

        /// <summary>
        /// Get Collection of Projects.
        /// </summary>
        public IProjectService[] ProjectCollection
        {
            // ToArray returns a snapshot, so callers iterating it (IsDirty, Save,
            // GetOPCConfiguration) do not see projects added during the loop.
            get { return _projectService.ToArray(); }
        }

        public string RestoredFromDevice
        {
            get { return this.restoredFromDevice; }
            set
            {
                if (value == this.restoredFromDevice)
                    return;

                this.restoredFromDevice = value;
            }
        }

        public ISolutionStorage Storage
        {
            get
            {
                return _solutionStorage;
            }
            private set
            {
                _solutionStorage = value;
            }
        }

        /// <summary>
        /// Add project to SolutionService collection.
        /// This or Alternative method to add the ProjectService  
        /// </summary>
        /// <param name="projectService"></param>
        public void AddProject(IProjectService projectService)
        {
            // No duplicate check: adding the same project twice puts it in the list twice, so it
            // is closed and saved twice.
            _projectService.Add(projectService);

            // The event is raised after the add, so handlers already find the new project in
            // ProjectCollection.
            if (ProjectAdded != null)
            {
                //Fire the event
                ProjectAdded(this, new ProjectEventArgs(projectService));
            }
        }

        /// <summary>
        /// Close Solution.
        /// </summary>
        /// <param name="monitor"></param>
        public void Close(IProgressMonitor monitor)
        {
            // Reset first, so it is already cleared when SolutionCloseded handlers run.
            this.restoredFromDevice = string.Empty;

            // One work unit per project; closing the storage adds no unit of its own.
            monitor.BeginTask("Close Solution:" + this.Name, _projectService.Count);

            for (int index = 0; index < _projectService.Count; index++)
            {
                // Each project gets a null monitor, so only solution-level progress is reported.
                // An exception here stops the loop, and the list, storage and event are left
                // untouched.
                _projectService[index].Close(_container.Resolve<INullProgressMonitor>());
                monitor.Worked(1);
            }
            // Cleared only after every project has closed, so the index loop above never sees the
            // list change.
            _projectService.Clear();

            //Close Storage
            Storage.Close(_container.Resolve<INullProgressMonitor>());

            monitor.Done();

            // Raised last, after projects are removed, the storage is closed and the monitor is
            // done.
            OnSolutionCloseded();
        }

        /// <summary>
        /// Creates a solution. 
        /// </summary>
        /// <param name="monitor"></param>
        /// <param name="solutionStorage"></param>
        public void Create(IProgressMonitor monitor, ISolutionStorage solutionStorage)
        {
            // Only an open storage blocks replacement; a closed or null one is simply overwritten.
            // The monitor argument is not used.
            if (Storage != null && Storage.IsOpen)
            {
                throw new Exception("Solution is still open!");
            }

            Storage = solutionStorage;
        }

        /// <summary>
        /// Open Solution (open Storage and all projects inside)
        /// </summary>
        /// <param name="monitor"></param>
        public void Open(IProgressMonitor monitor)
        {
            // Two work units: one for opening the storage and one for all projects together.
            monitor.BeginTask(string.Format("Open Solution: {0}!", this.Name), 2);

            //Open Storage
            Storage.Open(_container.Resolve<INullProgressMonitor>());
            monitor.Worked(1);

            // Raised before this call adds any project, so handlers do not yet see the projects
            // being loaded now.
            OnSolutionOpened();

            //open all subfolder (Projects)
            Type type;
            IProjectService projectService;
            foreach (IProjectStorage projStorage in Storage.Projects)
            {
                // Every project storage is mapped to the same OPC configuration type, whatever the
                // storage holds. Type.GetType returns null if that assembly cannot be loaded.
                type = Type.GetType("Zaldato.Model.OPCConfiguration.OPCConfiguration, Zaldato.Model.OPCConfiguration");
                // The as cast gives null if the resolved object is not an IProjectService, and the
                // next line then throws.
                projectService = _container.Resolve(type) as IProjectService;
                // Set before Open; GetSolutionFilesTopology later matches projects to their
                // storage entries by this name.
                projectService.Name = projStorage.Name;
                projectService.Open(_container.Resolve<INullProgressMonitor>());

                //Add hardwareProject to collection
                this.AddProject(projectService);

            }

            // The second work unit is reported only after all projects have opened and been added.
            monitor.Worked(1);
            monitor.Done();
        }

        public void RemoveProject(IProjectService projectService)
        {

        }

        /// <summary>
        /// Save solution elements.
        /// </summary>
        public void Save(IProgressMonitor monitor)
        {
            // One work unit per project in the snapshot; an exception from a project ends the loop
            // before Done is reported.
            monitor.BeginTask(string.Format("Save Solution: {0}!", this.Name), ProjectCollection.Length);
            foreach (IProjectService projectService in ProjectCollection)
            {
                projectService.Save(_container.Resolve<INullProgressMonitor>());
                monitor.Worked(1);
            }
            monitor.Done();
        }

        // Fires the <see cref="OnNameChanged"/> event.
        private void OnNameChanged()
        {
            if (this.NameChanged != null)
            {
                NameChanged(this, EventArgs.Empty);
            }
        }

        // Fires the <see cref="OnSolutionCloseded"/> event.
        private void OnSolutionCloseded()
        {
            if (this.SolutionCloseded != null)
            {
                SolutionCloseded(this, EventArgs.Empty);
            }
        }

        // Fires the <see cref="OnSolutionOpened"/> event.
        private void OnSolutionOpened()
        {
            if (this.SolutionOpened != null)
            {
                SolutionOpened(this, EventArgs.Empty);
            }
        }

        #endregion

        #region ISolutionService

        /// <summary>
        /// Exist project.
        /// </summary>
        /// <param name="path">Path to be checked.</param>
        /// <returns>Returns <c>true</c> if the project exist; <c>false</c> otherwise.</returns>
        public bool Exists(Uri path)
        {
            //Get local Path
            string localPath = path.LocalPath;

            //Path to directory
            string dir = System.IO.Path.GetDirectoryName(localPath);

            //Chaeck if directory exist
            if (Directory.Exists(dir) && File.Exists(localPath))
            {
                // Both the directory holding the path and the file itself must exist.
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Display solution online/offlinemode.
        /// </summary>        
        public void SetOnlineState(bool isOnline)
        {
            // Stores the flag and notifies listeners even when the value has not changed.
            this.isOnline = isOnline;

            // notify listener all listener
            if (OnlineStateChanged != null)
            {
                OnlineStateChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Picks the builder for the requested key by ordinal string comparison; an unrecognized
        /// key returns an empty string.
        /// </summary>
        public string GetMetadata(string kindOfMetadata)
        {
            string metaDataValue = string.Empty;

            if (kindOfMetadata == KindOfMetadata.SolutionTopology)
            {
                metaDataValue = GetSolutionFilesTopology();
            }
            else if (kindOfMetadata == KindOfMetadata.DeviceAssignment)
            {
                metaDataValue = GetCurrentDeviceAssignment();
            }
            else if (kindOfMetadata == KindOfMetadata.DataFMT)
            {
                metaDataValue = GetCurrentDataFMT();
            }
            else if (kindOfMetadata == KindOfMetadata.FdtProtocol)
            {
                metaDataValue = GetCurrentFdtProtocol();
            }
            else if (kindOfMetadata == KindOfMetadata.SolutionFullPath)
            {
                metaDataValue = GetSolutionFullPath();
            }
            else if (kindOfMetadata == KindOfMetadata.ProcessData)
            {
                metaDataValue = GetProcessData();
            }
            else if (kindOfMetadata == KindOfMetadata.RootSystemTag)
            {
                metaDataValue = GetRootSystemTag();
            }

            return metaDataValue;
        }

        /// <summary>
        /// Returns the first project whose runtime type is exactly the OPC configuration type.
        /// Subclasses do not match, and the result is null when no project matches.
        /// </summary>
        private OPCConfiguration.OPCConfiguration GetOPCConfiguration()
        {
            OPCConfiguration.OPCConfiguration opcConfiguration = null;
            foreach (IProjectService projectService in ProjectCollection)
            {
                // If Type.GetType returns null, no project's type can equal it, and the method
                // returns null.
                if (projectService.GetType() == Type.GetType("Zaldato.Model.OPCConfiguration.OPCConfiguration, Zaldato.Model.OPCConfiguration"))
                {
                    opcConfiguration = projectService as OPCConfiguration.OPCConfiguration;
                    break;
                }
            }

            return opcConfiguration;
        }

        public string GetRootSystemTag()
        {
            OPCConfiguration.OPCConfiguration opcconfig = GetOPCConfiguration();

            if (opcconfig != null)
            {
                // Uses only the first controller; an empty controller collection makes the indexer
                // throw. With no OPC project the result is an empty string.
                return opcconfig.ItemServerConfiguration.GetProcessData().Controller[0].systemTag;
            }

            return string.Empty;
        }

        protected string GetProcessData()
        {
            OPCConfiguration.OPCConfiguration opcconfig = GetOPCConfiguration();

            if (opcconfig != null)
            {
                // Serializes the OPC project's process data to XML; an empty string means no OPC
                // configuration project is loaded.
                return opcconfig.ItemServerConfiguration.GetProcessData().XML();
            }

            return string.Empty;
        }

        protected string GetSolutionFullPath()
        {
            // Works only when Storage is a SolutionStorage; otherwise the as cast yields null and
            // the dereference throws. Example: a storage path of D:\Work\Line1 and Name "Line1"
            // give D:\Work\Line1\Line1.psftsln.
            return System.IO.Path.Combine((Storage as SolutionStorage).Uri.LocalPath, this.Name + ".psftsln");
        }

        protected string GetSolutionFilesTopology()
        {
            // Builds a list of existing file paths separated by carriage returns: the solution
            // file first, then for each project its root file, its top-level files and the files
            // one folder deep.
            string solutionFilesTopology = string.Empty;
            //Add Solution file as first element
            string solutionFilePath = GetSolutionFullPath();
            // If the solution file is missing, the result is empty even when project files exist.
            if (File.Exists(solutionFilePath))
            {
                solutionFilesTopology += solutionFilePath;
            }
            else
            {
                //Should not be possible otherwise it is no valid solution
                return string.Empty;
            }

            //All files and folders are stored in the solution folder 
            string dir = System.IO.Path.GetDirectoryName(solutionFilePath);
            //rootPath is Solution Path

            foreach (IProjectService projectService in this.ProjectCollection)
            {
                // Each project must implement IInfo, or the as cast yields null and reading Name
                // throws.
                string projName = (projectService as IInfo).Name;

                // The root file is named after the project inside a folder of the same name.
                // Example: project "P1" gives dir\P1\P1.
                string rootXmlFilePath = System.IO.Path.Combine(dir, projName, projName);
                if (File.Exists(rootXmlFilePath))
                {
                    // The separator goes before each later entry, so the string has no leading or
                    // trailing separator: "sln\rdir\P1\P1\rdir\P1\a.xml".
                    solutionFilesTopology += string.Format("{0}{1}", '\r', rootXmlFilePath);
                }

                // Only this project's own storage holds its files.
                foreach (IProjectStorage projectStorage in this.Storage.Projects.Where(storage => storage.Name == projName))
                {
                    // Only storage entries whose name equals the project name are scanned. Files
                    // that are listed but absent on disk are skipped.
                    IFileStorage[] files = projectStorage.Files;
                    foreach (IFileStorage file in files)
                    {
                        string filePath = System.IO.Path.Combine(dir, projName, file.Name);
                        if (File.Exists(filePath))
                        {
                            solutionFilesTopology += string.Format("{0}{1}", '\r', filePath);
                        }
                    }

                    // Only one folder level is walked; files in nested subfolders are not listed.
                    foreach (IFolderSorage folder in projectStorage.Folders)
                    {
                        foreach (IFileStorage file in folder.Files)
                        {
                            string filePath = Path.Combine(dir, projName, folder.Name, file.Name);
                            if (File.Exists(filePath))
                            {
                                solutionFilesTopology += string.Format("{0}{1}", '\r', filePath);
                            }
                        }
                    }
                }
            }
            return solutionFilesTopology;
        }

        protected string GetCurrentDeviceAssignment()
        {
            OPCConfiguration.OPCConfiguration opcconfig = GetOPCConfiguration();
            if (opcconfig != null)
            {
                // Returns the assignment string from the OPC project's communication settings, or
                // an empty string when there is no OPC project.
                return opcconfig.CommunicationSetting.Assignment;
            }

            return string.Empty;
        }

        protected string GetCurrentDataFMT()
        {
            OPCConfiguration.OPCConfiguration opcconfig = GetOPCConfiguration();
            if (opcconfig != null)
            {
                // Returns the data format string from the same communication settings, with the
                // same empty-string fallback.
                return opcconfig.CommunicationSetting.DataFMT;
            }

            return string.Empty;
        }

        protected string GetCurrentFdtProtocol()
        {
            // Returns the first non-empty protocol in project order. Example: projects answering
            // null, "" and "HART" give "HART". If every project answers null, the result is null.
            // With no projects, the result is an empty string.
            string fdtProtocol = string.Empty;
            foreach (IProjectService projectService in ProjectCollection)
            {
                // The cast throws InvalidCastException if a project returns a non-string value for
                // this property.
                fdtProtocol = (string)projectService.GetProperty(KindOfProperty.FdtProtocol);
                if (!string.IsNullOrEmpty(fdtProtocol))
                {
                    break;
                }
            }

            return fdtProtocol;
        }

        #region IConfigExport Implementation

        /// <summary>
        /// Export the device configuration content
        /// </summary>
        /// <param name="type">Export kind type.</param>
        /// <returns>The content </returns>
        public byte[] ExportConfigurationData(string type)
        {
            // Starts as an empty array, so the result is empty when the topology service does not
            // support export; the out argument replaces it otherwise.
            byte[] content = new byte[0];
            // ITopology is resolved anew on every call; the export works only if the resolved
            // object also implements IAddInConfigExport.
            IAddInConfigExport addInConfigExport = _container.Resolve<ITopology>() as IAddInConfigExport;
            if (addInConfigExport != null)
            {
                // The root system tag selects what is exported; it is an empty string when no OPC
                // configuration project is loaded.
                addInConfigExport.ExportConfigurationDataBySystemTag(GetRootSystemTag(), type, out content);
            }

            return content;
        }

        /// <summary>
        /// Export the device configuration content
        /// </summary>
        /// <param name="type">Export kind type.</param>
        /// <param name="filePath">Target file path.</param>
        /// <returns>Returns <c>true</c> if the export succeeded.</returns>
        public bool ExportConfigurationData(string type, string filePath)
        {
            // Stays false when the resolved topology cannot export; otherwise the add-in's return
            // value is passed through.
            bool result = false;

            IAddInConfigExport addInConfigExport = _container.Resolve<ITopology>() as IAddInConfigExport;
            if (addInConfigExport != null)
            {
                // Writes the export for the root system tag to filePath.
                result = addInConfigExport.ExportConfigurationDataBySystemTag(GetRootSystemTag(), type, filePath);
            }

            return result;
        }

        #endregion

        #region IPdiInfo members

        /// <summary>
        /// Gets the BusNodeInfo. 
        /// Needed for PDI-Job generation of SYCA.
        /// </summary>
        /// <returns>Returns BusNodeInfo.</returns>
        public string GetPdiInfo()
        {
            // Returned as an empty string when the topology service does not implement
            // IAddInPdiInfo.
            string busInfo = string.Empty;

            IAddInPdiInfo addInPdiInfo = _container.Resolve<ITopology>() as IAddInPdiInfo;
            if (addInPdiInfo != null)
            {
                // The bus node info is looked up by the same root system tag used for
                // configuration export.
                busInfo = addInPdiInfo.GetPdiInfo(GetRootSystemTag());
            }

            return busInfo;
        }
        #endregion
        #endregion
    }

    #endregion
}
