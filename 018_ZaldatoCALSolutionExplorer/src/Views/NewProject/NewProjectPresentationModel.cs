/*
 * Backs the new-project dialog. On construction it picks a default solution folder under the
 * user's documents folder and creates it if it is missing. It then searches for a solution name
 * and a project name that are not yet taken, and loads the available project templates. The view
 * binds to the name, location and template properties, and each change of location or name makes
 * CreateCommand re-run the IDataErrorInfo checks to decide whether it is enabled. ShowDialog opens
 * the view modally, BrowseCommand replaces the location through a folder picker, and CreateCommand
 * closes the dialog with a true result.
 */
namespace Zaldato.CAL.SolutionExplorer.Views.NewProject
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.IO;
    using System.Windows;
    using System.Windows.Forms;

    using Microsoft.Practices.Composite.Events;
    using Microsoft.Practices.Composite.Presentation.Commands;
    using Unity;

    using Zaldato.CAL.Infrastructure;
    using Zaldato.CAL.Infrastructure.Interface;
    

    public class NewProjectPresentationModel : INewProjectPresentationModel, INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// Filled with a counter by the free-name search in the constructor, so 3 gives
        /// NewProject3.
        /// </summary>
        private static readonly string projectNameTemplate = "NewProject{0}";

        /// <summary>
        /// The counter goes before the extension, so 2 gives NewSolution2.psftsln.
        /// </summary>
        private static readonly string solutionNameTemplate = "NewSolution{0}.psftsln";

        private static readonly string DefaultSolutionFolderName = "Contoso Automation";

        /// <summary>
        /// Property names that CanCreate passes to the indexer; a property not listed here is never
        /// checked before creation.
        /// </summary>
        private static readonly string[] ValidatedProperties = new string[] { "SolutionLocation", "SolutionName" };

        private string title = "New Project";

        private DelegateCommand<object> browseCommand;

        private DelegateCommand<object> createCommand;

        private string projectName;

        private IProjectTemplateCollection projectTemplateCollection;

        private IProjectTemplate projectType;

        private string solutionLocation;

        private string solutionName;

        private ISolutionService solutionService;

        public NewProjectPresentationModel(IUnityContainer container, NewProjectView view, IEventAggregator eventAgg)
        {
            this.Container = container;
            this.View = view;
            // The view binds to this model through its Model property, which sets the DataContext.
            this.View.Model = this;

            this.EventAgg = eventAgg;
            // Resolved before IsOpenSolution and the name searches below, all of which read it.
            this.solutionService = this.Container.Resolve<ISolutionService>();
            
            this.SolutionLocation = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            // The setter raises PropertyChanged and touches CreateCommand, which is created lazily
            // on first access.
            this.SolutionLocation = Path.Combine(SolutionLocation, DefaultSolutionFolderName);
                
            // Created here so that the SolutionLocation check in the indexer passes for the
            // default location.
            if (!Directory.Exists(SolutionLocation))
            {
                Directory.CreateDirectory(SolutionLocation);
            }
            

            if (this.IsOpenSolution == true)
            {
                // When a solution is already open its name is reused, which relies on the service
                // also implementing IInfo.
                this.SolutionName = (this.solutionService as IInfo).Name;
            }
            else
            {
                this.SolutionName = "NewSolution1.psftsln";
                this.ProjectName = string.Format(solutionNameTemplate, 1);
                // Tries NewSolution1 to NewSolution999 and stops at the first one whose file under
                // its own subfolder (see InternalFullSolutionName) does not exist; if every one is
                // taken, the name stays NewSolution999.psftsln.
                for (int counter = 1; counter < 1000; counter++)
                {
                    string newSolutionName = string.Format(solutionNameTemplate, counter);

                    this.SolutionName = newSolutionName;
                    
                    if (!this.solutionService.Exists(new Uri(this.InternalFullSolutionName, UriKind.Absolute)           ))
                    {
                        break;
                    }
                }
            }
           
               
            this.ProjectName = string.Format(projectNameTemplate, 1);
            // With N existing projects, N+1 candidates are tried, so at least one is free;
            // projects NewProject1 and NewProject2 give counters 1 to 3, and NewProject3 is
            // picked.
            for (int counter = 1; counter < this.solutionService.ProjectCollection.Length + 2; counter++)
            {
                string newProjectName = string.Format(projectNameTemplate, counter);
                if (this.solutionService.ProjectCollection.Any(project => newProjectName == project.Name) == false)
                {
                    this.ProjectName = newProjectName;
                    break;
                }
            }
            

            projectTemplateCollection = this.Container.Resolve<IProjectTemplateCollection>();

            // Defaults to the first template; First throws if the collection has no items.
            this.projectType = this.projectTemplateCollection.Items.First().Template;
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public DelegateCommand<object> BrowseCommand
        {
            get
            {
                if (this.browseCommand == null)
                {
                    this.browseCommand = new DelegateCommand<object>(this.OnBrowseCommand);
                }

                return this.browseCommand;
            }
        }

        public DelegateCommand<object> CreateCommand
        {
            get
            {
                if (this.createCommand == null)
                {
                    // CanCreate decides whether the create button is enabled, and the setters call
                    // RaiseCanExecuteChanged so the UI queries it again.
                    this.createCommand = new DelegateCommand<object>(this.OnCreateCommand, this.CanCreate);
                }

                return this.createCommand;
            }
        }


        public string Title
        {
            get
            {
                return this.title;
            }

            set
            {
                this.title = value;
                this.OnPropertyChanged("Title");
            }
        }

        /// <summary>
        /// Reports no object-level error, because validation is done per property through the
        /// indexer.
        /// </summary>
        public string Error { get { return ""; } }
        
        /// <summary>
        /// Places the solution file inside a folder named after it, so location L and name
        /// NewSolution2.psftsln give L\NewSolution2\NewSolution2.psftsln. The existence checks use
        /// this path, while FullSolutionName leaves out the subfolder.
        /// </summary>
        public string InternalFullSolutionName 
        {
            get
            {
                string withoutExtension = Path.GetFileNameWithoutExtension(this.SolutionName);
                string t = Path.Combine(this.SolutionLocation, withoutExtension);
                return Path.Combine(t, this.SolutionName);
            }
        }

        public string FullSolutionName { get { return Path.Combine(this.SolutionLocation, this.SolutionName); } }
        
        public bool IsNOpenSolution {  get { return !this.IsOpenSolution; } }

        public bool IsOpenSolution {  get { return this.solutionService.IsOpen; } }

        public string ProjectName
        {
            get
            {
                return this.projectName;
            }

            set
            {
                // Returning early on an unchanged value avoids redundant notifications and
                // can-execute re-queries.
                if (value == this.projectName)
                {
                    return;
                }

                this.projectName = value;
                this.OnPropertyChanged("ProjectName");
                this.CreateCommand.RaiseCanExecuteChanged();
            }
        }

        public IProjectTemplate ProjectType
        {
            get
            {
                return this.projectType;
            }

            set
            {
                if (value == this.projectType)
                {
                    return;
                }

                this.projectType = value;
                this.OnPropertyChanged("ProjectType");
            }
        }

        public IProjectTemplate[] ProjectTypes
        {
            get
            {
                // Projects the wrapped templates into a new array on every read.
                var result = from projectTemplate in this.projectTemplateCollection.Items
                             select projectTemplate.Template;
                             
                return result.ToArray();
            }
        }

        public string SolutionLocation
        {
            get
            {
                return this.solutionLocation;
            }

            set
            {
                if (value == this.solutionLocation)
                {
                    return;
                }

                this.solutionLocation = value;
                this.OnPropertyChanged("SolutionLocation");
                this.CreateCommand.RaiseCanExecuteChanged();
            }
        }

        public string SolutionName
        {
            get
            {
                return this.solutionName;
            }

            set
            {
                if (value == this.solutionName)
                {
                    return;
                }

                this.solutionName = value;
                this.OnPropertyChanged("SolutionName");
                this.CreateCommand.RaiseCanExecuteChanged();
            }
        }

        public object Tag { get; set; }

        public NewProjectView View { get; set; }

        private IUnityContainer Container { get; set; }

        private IEventAggregator EventAgg { get; set; }

        /// <summary>
        /// IDataErrorInfo lookup, where an empty string means valid and any other text is the
        /// message shown for that property. Names other than the two checked here always return
        /// empty.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (columnName == "SolutionLocation")
                {
                    if (!Directory.Exists(SolutionLocation)) return "Solution Folder not Exists!";
                }
                if (columnName == "SolutionName")
                {
                    // The SolutionName error also depends on SolutionLocation, because both parts
                    // form the checked path.
                    if (File.Exists(this.InternalFullSolutionName)) return "Solution File Still Exists!";


                }

                return "";
            }
        }

        public bool CanCreate(object parameter)
        {
            // Creation is allowed only when every listed property returns no error message.
            foreach (var item in ValidatedProperties)
            {
                if (!string.IsNullOrEmpty(this[item]))
                {
                    return false;
                }
            }

            return true;
        }

        public bool? ShowDialog()
        {
            // The main window owns the dialog, so the dialog stays above it while it is modal.
            this.View.Owner = System.Windows.Application.Current.MainWindow;
            return this.View.ShowDialog();
        }

        protected void OnBrowseCommand(object parameter)
        {
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            
            // On cancel the location is left unchanged; on OK the setter re-runs the create
            // command's validation.
            DialogResult dialogResult = folderBrowserDialog.ShowDialog();
            if (dialogResult == DialogResult.OK)
            {
                this.SolutionLocation = folderBrowserDialog.SelectedPath;
            }
        }

        protected void OnCreateCommand(object parameter)
        {
            // Setting DialogResult on a WPF window closes it and makes ShowDialog return true.
            this.View.DialogResult = true;
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The event is null when there are no subscribers, so nothing is raised in that case.
            if (this.PropertyChanged != null)
            {
                var e = new System.ComponentModel.PropertyChangedEventArgs(propertyName);
                this.PropertyChanged(this, e);
            }
        }
    }
}
