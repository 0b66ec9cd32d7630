/*
 * Drives the solution-level commands: new, open, save, import and close. It wraps each in a
 * DelegateCommand, registers them with a SolutionCommandProxy and routes the work to the
 * ISolutionService resolved from the container. Run must be called before any command or event
 * handler, because it creates the commands and resolves the service. A new solution's
 * configuration XML is held in newSolutionConfiguration until the service raises ProjectAdded,
 * when NetDeviceConfigurator applies it once. After open, rename or project-added events, every
 * command re-queries its enabled state.
 */
using System;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Unity;
using Microsoft.Practices.Composite.Presentation.Commands;
using Microsoft.Practices.Composite.Logging;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Regions;
using Zaldato.CAL.Infrastructure;
using Zaldato.CAL.Infrastructure.Interface;
using Zaldato.Interfaces;
using Zaldato.CAL.SolutionExplorer.Views.NewProject;
using Zaldato.CAL.SolutionExplorer.Views.ImportProject;

namespace Zaldato.CAL.SolutionExplorer
{
    public class SolutionExplorerController : ISolutionExplorerController
    {
        #region Fields
        private readonly IUnityContainer container;
        private readonly ILoggerFacade loggerFacade;
        private readonly IUserRights userRights;
        private SolutionCommandProxy commandProxy;
        private IRegion region;
        /// <summary>
        /// Null until Run resolves it. The new and import checks treat null as no solution being
        /// open.
        /// </summary>
        private ISolutionService solutionService;

        /// <summary>
        /// Set by NewSolution from the dialog's Tag, then consumed and cleared by the ProjectAdded
        /// handler.
        /// </summary>
        private object newSolutionConfiguration = null;
        #endregion

        #region Construction & Init
        /// <summary>
        /// The region manager is not used. Resolution failures are swallowed: if the logger resolve
        /// throws, the rights service is never tried. With either left null, Log writes nothing and
        /// CheckUserRights lets every user pass.
        /// </summary>
        public SolutionExplorerController(IUnityContainer container, IRegionManager rm)
        {
            this.container = container;
            if (container != null)
            {
                try
                {
                    ILoggerFacade lf = container.Resolve<ILoggerFacade>();
                    if (lf != null)
                    {
                        loggerFacade = lf;
                    }

                    IUserRights ur = container.Resolve<IUserRights>();

                    if (ur != null)
                    {
                        userRights = ur;
                    }
                }
                catch (Exception)
                {

                }
            }
        }
        #endregion

        #region Public properties

        /// <summary>
        /// The command properties are assigned only in Run and stay null before it.
        /// </summary>
        public DelegateCommand<object> CloseSolutionCommand { get; private set; }
        public DelegateCommand<object> NewSolutionCommand { get; private set; }
        public DelegateCommand<object> OpenSolutionCommand { get; private set; }
        public DelegateCommand<object> ImportProjectCommand { get; private set; }
        public DelegateCommand<object> SaveSolutionCommand { get; private set; }

        #endregion

        #region Methods
        /// <summary>
        /// Requires planning engineer level (expert) or higher. With no rights service every user passes.
        /// </summary>
        private bool CheckUserRights()
        {
            if (userRights != null)
            {
                // The enum values are compared as integers, so the levels pass or fail by their
                // numeric order.
                return (int)userRights.CurUserLevel >= (int) Zaldato.CAL.Infrastructure.Interface.UserLevel.planningEngineer;
            }

            return true;
        }

        #region NewSolutionCommand
        public bool CanNewSolution(object parameter)
        {
            // New is allowed only when no solution is open, or the service is not yet resolved,
            // and the user level suffices.
            return (solutionService == null || !solutionService.IsOpen) && CheckUserRights();
        }
        #endregion

        #region CloseSolutionCommand
        public bool CanCloseSolution(object parameter)
        {
            // Close needs no rights check; it only needs an open solution.
            return (solutionService != null && solutionService.IsOpen);
        }
        #endregion

        #region SaveSolutionCommand
        public bool CanSaveSolution(object parameter)
        {
            // Save needs an open, dirty solution that is not already saving, plus sufficient
            // rights.
            return (solutionService != null &&
                    solutionService.IsOpen &&
                    !solutionService.Saving &&
                    solutionService.IsDirty &&
                    CheckUserRights());
        }

        #endregion

        public void CloseSolution(object parameter)
        {
            solutionService.Close(container.Resolve<INullProgressMonitor>());
        }

        public void NewSolution(object parameter)
        {
            INewProjectPresentationModel presentationModel = container.Resolve<INewProjectPresentationModel>();

            // The dialog result is nullable; only an explicit true continues, and false or null do
            // nothing.
            if (presentationModel.ShowDialog() == true)
            {
                // With a solution already open, the project is added to it instead. Otherwise the
                // order is: create storage at the path, bind the service to that storage, open the
                // storage, then open the service.
                if (!solutionService.IsOpen)
                {
                    Uri path = new Uri(presentationModel.FullSolutionName, UriKind.Absolute);
                    ISolutionStorage ss = container.Resolve<ISolutionStorage>();

                    ss.Create(container.Resolve<INullProgressMonitor>(), path);
                    solutionService.Create(container.Resolve<INullProgressMonitor>(), ss);

                    ss.Open(container.Resolve<INullProgressMonitor>());
                    solutionService.Open(container.Resolve<INullProgressMonitor>());
                }

                // Stored so that the ProjectAdded handler can apply this configuration to the
                // project added below.
                newSolutionConfiguration = presentationModel.Tag;
                
                // A non-string Tag becomes null, which fails to parse and so selects the RCX
                // format.
                string fmt = DataFMTFromConfig(presentationModel.Tag as string);
                IProjectService projectService = presentationModel.ProjectType.CreateProjectEx(presentationModel.ProjectName, fmt);
                
                // Assumes the dialog model is a NewProjectWithRootDTMViewModel, because the cast
                // result is used directly.
                projectService.SetProperty(KindOfProperty.FdtProtocol, (presentationModel as NewProjectWithRootDTMViewModel).SelectedProtocol);

                solutionService.AddProject(projectService);

                // Saves only when adding the project left the solution dirty.
                if (solutionService.IsDirty)
                {
                    solutionService.Save(container.Resolve<INullProgressMonitor>());
                }
            }
        }

        /// <summary>
        /// Picks the project data format from the configuration. A first root progId in the
        /// IsEC1Dtm set gives RCS. Anything else gives RCX, including empty XML, invalid XML or a
        /// root missing its attributes, since rootProgID then stays empty.
        /// </summary>
        public string DataFMTFromConfig(string xml)
        {
            DataModel.NetDeviceConfigXmlParser p = new DataModel.NetDeviceConfigXmlParser();

            p.Parse(xml);

            var uuids = p.GetRootDtmUuids();

            string rootProgID = string.Empty;
            string deviceName = string.Empty;

            if (uuids.Count > 0)
            {
                // Only the first root entry counts. Its result is ignored because a failed read
                // leaves rootProgID empty, which already falls through to RCX.
                p.GetRootDtmInfo(uuids[0], out rootProgID, out deviceName);
            }

            DataModel.DtmSettings dtmMgr = new DataModel.DtmSettings();

            if (dtmMgr.IsEC1Dtm(rootProgID))
            {
                return ProjectDataFMT.ID_SYSTEM_RCS;
            }

            return ProjectDataFMT.ID_SYSTEM_RCX;
        }

        #region OpenSolutionCommand
        public bool CanOpenSolution(object parameter)
        {
            // Unlike new, save and import, opening has no user-rights check.
            return !(solutionService.IsOpen);
        }
        #endregion

        public void OpenSolution(object parameter)
        {
            OpenSolutionArgs arg = parameter as OpenSolutionArgs;
            string solutionFile = string.Empty;

            // A path from the parameter is used only if that file exists. Otherwise the file
            // dialog is shown, so a stale path falls back to asking the user.
            if (arg != null && File.Exists(arg.SolutionPath))
            {
                solutionFile = arg.SolutionPath;
            }
            else
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.DefaultExt = ".psftsln";
                dlg.Filter = "BelveVik Solution File(.psftsln)|*.psftsln";

                bool? result = dlg.ShowDialog();

                // Cancelling, or picking a file that no longer exists, leaves solutionFile empty,
                // so nothing is opened.
                if (result == true && File.Exists(dlg.FileName))
                {
                    solutionFile = dlg.FileName;
                }
            }

            // Invoking an empty delegate at Background priority on the current dispatcher first
            // lets pending higher-priority work run, such as redrawing after the dialog closes,
            // before the blocking open starts.
            Dispatcher.CurrentDispatcher.Invoke(DispatcherPriority.Background, new ThreadStart(delegate { return; }));

            if (!string.IsNullOrEmpty(solutionFile))
            {
                Uri path = new Uri(solutionFile, UriKind.Absolute);
                ISolutionStorage solStor = container.Resolve<ISolutionStorage>();

                solStor.Create(container.Resolve<INullProgressMonitor>(), path);
                solutionService.Create(container.Resolve<INullProgressMonitor>(), solStor);

                // if open arg is not null then device assignment is restored.
                if (arg != null)
                {
                    if (!string.IsNullOrEmpty(arg.SourceDeviceAssignment))
                    {
                        // Set after Create and before Open, so the value is already in place when
                        // the service opens the solution.
                        solutionService.RestoredFromDevice = arg.SourceDeviceAssignment;
                    }
                }

                // Open runs whether or not a device assignment was supplied.
                solutionService.Open(container.Resolve<INullProgressMonitor>());
            }
        }

        public void Run()
        {
            // The commands are created first because the event handlers attached below call
            // RaiseCanExecuteChanged on all five of them.
            NewSolutionCommand = new DelegateCommand<object>(NewSolution, CanNewSolution);
            OpenSolutionCommand = new DelegateCommand<object>(OpenSolution, CanOpenSolution);
            SaveSolutionCommand = new DelegateCommand<object>(SaveSolution, CanSaveSolution);
            ImportProjectCommand = new DelegateCommand<object>(ImportProject, CanImportProject);
            CloseSolutionCommand = new DelegateCommand<object>(CloseSolution, CanCloseSolution);

            commandProxy = new SolutionCommandProxy();

            commandProxy.NewSolutionCommand.RegisterCommand(NewSolutionCommand);
            commandProxy.OpenSolutionCommand.RegisterCommand(OpenSolutionCommand);
            commandProxy.SaveSolutionCommand.RegisterCommand(SaveSolutionCommand);
            commandProxy.ImportProjectCommand.RegisterCommand(ImportProjectCommand);
            commandProxy.CloseSolutionCommand.RegisterCommand(CloseSolutionCommand);

            // The service is resolved outside any try block, so a failed resolve propagates out of
            // Run.
            solutionService = container.Resolve<ISolutionService>();
            solutionService.SolutionOpened += new EventHandler(solutionService_SolutionOpened);
            // A rename reuses the opened handler, so it also refreshes the enabled state of every
            // command.
            solutionService.NameChanged += new EventHandler(solutionService_SolutionOpened);

            solutionService.ProjectAdded += new EventHandler<Zaldato.CAL.Infrastructure.Interface.ProjectEventArgs>(solutionService_ProjectAdded);
        }

        /// <summary>
        /// Saving is set true first so CanSaveSolution stays false while the save runs; it is
        /// cleared again even when Save throws.
        /// </summary>
        public void SaveSolution(object parameter)
        {
            solutionService.Saving = true;

            // The save still goes ahead after the warning.
            bool hasConfigurationError = false;

            // check database of the project before save solution 
            try
            {
                // RCX projects are checked by exporting the DBM database; other formats by reading
                // PDI info. A service lacking the cast interface throws inside the try block and
                // also counts as an error.
                if (solutionService.GetMetadata(KindOfMetadata.DataFMT) == ProjectDataFMT.ID_SYSTEM_RCX)  // check database
                {
                    byte[] hbf = (solutionService as IConfigExport).ExportConfigurationData(ExportType.DBM);

                    // error
                    if (hbf == null)
                    {
                        hasConfigurationError = true;
                    }
                }
                else // check PDI file
                {
                    string pdiInfo = (solutionService as IPdiInfo).GetPdiInfo();

                    if (String.IsNullOrEmpty(pdiInfo))
                    {
                        hasConfigurationError = true;
                    }

                }
            }
            // error
            catch (Exception)
            {

                hasConfigurationError = true;

            }

            // The message is a warning only; saving continues regardless.
            if (hasConfigurationError)
            {
                MessageBox.Show("There are errors in the configuration! Database can not be created!", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
            }

            try
            {
                solutionService.Save(container.Resolve<INullProgressMonitor>());
            }
            finally
            {
                solutionService.Saving = false;
            }
        }

        public void ImportProject(object parameter)
        {
            // Flow: pick a project file, confirm the import dialog, copy its XML into a fresh temp
            // folder under a fixed name, import from that copy, then delete the folder.
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.DefaultExt = ImportProjectViewModel.SyconProjectFileExtesion;
            openFileDialog.Filter = ImportProjectViewModel.SyconProjectFileFilter;
            openFileDialog.Title = "Import Project";


            bool? dialogResult = openFileDialog.ShowDialog();

            // A null result and an explicit false are both treated as cancel.
            if(!dialogResult.HasValue || !dialogResult.Value)
            {
                return;
            }

            string tempFolderPath = string.Empty;

            try
            {
                ImportProjectView importProjectView = new ImportProjectView();
                ImportProjectViewModel importProjectViewModel = new
                    ImportProjectViewModel(container, importProjectView, container.Resolve<IEventAggregator>());
                importProjectViewModel.SyconProjectFilePath = openFileDialog.FileName;
                
                dialogResult = importProjectViewModel.ShowDialog();

                if (dialogResult.HasValue && dialogResult.Value)
                {
                    if (importProjectViewModel.IsSyconXmlFileAvailable)
                    {
                        // A random folder name gives each import its own empty folder, so the
                        // File.Copy below, which will not overwrite an existing file, finds no
                        // earlier copy in the way.
                        tempFolderPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                        Directory.CreateDirectory(tempFolderPath);
                        
                        string syconXmlFilePath = Path.Combine(tempFolderPath, ImportProjectViewModel.SyconXmlFileName);
                        File.Copy(importProjectViewModel.SyconXmlFilePath, syconXmlFilePath);

                        if (File.Exists(syconXmlFilePath))
                        {
                            // The import view model serves as the new-project model for the
                            // overload below.
                            ImportProject(importProjectViewModel, syconXmlFilePath);
                        }
                        else
                        {
                            Log("Unable to copy the project file to SYCON_net.xml file in temporary folder!",
                                Category.Exception, Priority.High);
                        }
                    }
                    else
                    {
                        Log("Unable to get the BELVEVIK_fdt.xml file!", Category.Exception, Priority.Low);
                    }
                }
            }
            catch (Exception)
            {
                Log("Unable to create new class ImportProjectView!", Category.Exception, Priority.Low);
            }
            finally
            {
                // Removes the temporary folder and its copy once the import is done, whether or
                // not it succeeded.
                if (!string.IsNullOrEmpty(tempFolderPath))
                {
                   Directory.Delete(tempFolderPath, true);
                }
            }
        }

        public bool CanImportProject(object parameter)
        {
            // Same rule as new: no open solution and sufficient rights.
            return (solutionService == null || !solutionService.IsOpen) && CheckUserRights();
        }

        private void solutionService_ProjectAdded(object sender, Zaldato.CAL.Infrastructure.Interface.ProjectEventArgs e)
        {
            // The stored configuration is applied once and then cleared, so later ProjectAdded
            // events skip it. Errors from it are swallowed, and the commands are refreshed
            // afterwards either way.
            try
            {
                if (newSolutionConfiguration != null)
                {
                    DataModel.NetDeviceConfigurator configurator = new DataModel.NetDeviceConfigurator(container);

                    configurator.Config(newSolutionConfiguration);
                }
            }
            catch (Exception)
            {

            }

            newSolutionConfiguration = null;

            solutionService_SolutionOpened(sender, e);
        }

        /// <summary>
        /// The parameter is typed object so the same handler fits plain EventHandler events and the
        /// ProjectAdded arguments alike.
        /// </summary>
        private void solutionService_SolutionOpened(object sender, object e)
        {
            CloseSolutionCommand.RaiseCanExecuteChanged();
            NewSolutionCommand.RaiseCanExecuteChanged();
            OpenSolutionCommand.RaiseCanExecuteChanged();
            SaveSolutionCommand.RaiseCanExecuteChanged();
            ImportProjectCommand.RaiseCanExecuteChanged();
        }

        #region Private Methods


        private void Log(string message, Category category, Priority priority)
        {
            // Without a logger, messages are dropped silently.
            if (loggerFacade != null)
            {
                loggerFacade.Log(message, category, priority);
            }
        }

        private void ImportProject(INewProjectPresentationModel newProjectModel, string syconProjectFilePath)
        {
            // This throw happens outside the try block, so it reaches the caller, whose catch logs
            // it.
            if (newProjectModel == null)
            {
                throw new ArgumentNullException("INewProjectPresentationModel is null!");
            }

            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                // Uses the same create-and-open sequence as NewSolution when no solution is open
                // yet.
                if (!solutionService.IsOpen)
                {
                    Uri path = new Uri(newProjectModel.FullSolutionName, UriKind.Absolute);
                    ISolutionStorage ss = container.Resolve<ISolutionStorage>();

                    ss.Create(container.Resolve<INullProgressMonitor>(), path);
                    solutionService.Create(container.Resolve<INullProgressMonitor>(), ss);

                    ss.Open(container.Resolve<INullProgressMonitor>());
                    solutionService.Open(container.Resolve<INullProgressMonitor>());
                }

                // Imported projects always get the RCS format, whatever the root DTM is.
                IProjectService projectService = newProjectModel.ProjectType.CreateProjectEx(newProjectModel.ProjectName, 
                                                                                             ProjectDataFMT.ID_SYSTEM_RCS);
                object[] importObj = new object[] { syconProjectFilePath };
                projectService.Import(importObj, container.Resolve<INullProgressMonitor>());

                solutionService.AddProject(projectService);
                // Unlike NewSolution, this saves unconditionally. Any failure is logged, and the
                // finally block always restores the normal cursor.
                solutionService.Save(container.Resolve<INullProgressMonitor>());
            }
            catch (Exception)
            {
                Log("Unable to import project!", Category.Exception, Priority.High);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        #endregion

        #endregion
    }
}
