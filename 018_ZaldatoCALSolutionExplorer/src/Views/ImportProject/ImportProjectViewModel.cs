/*
 * Backs the import dialog. The constructor proposes a solution folder and a free solution name,
 * and choosing a SYCON.net file fills in the project name. The IDataErrorInfo indexer validates
 * three properties. Every setter goes through OnPropertyChanged, which also makes CreateCommand
 * re-evaluate CanCreate, so the Create button follows the validation. Callers call ShowDialog,
 * which blocks until Create sets DialogResult or the window is closed some other way, and then
 * read the entered properties.
 */
namespace Zaldato.CAL.SolutionExplorer.Views.ImportProject
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using Microsoft.Practices.Composite.Events;
    using Microsoft.Practices.Composite.Presentation.Commands;
    using Unity;
    using Zaldato.CAL.Infrastructure;
    using Zaldato.CAL.Infrastructure.Interface;
    using Zaldato.CAL.SolutionExplorer.Views.NewProject;

    /// <summary>
    /// View model of the import dialog: the SYCON.net project to import, and the name of the new
    /// project and of the solution it goes into (validated like the new-project dialog).
    /// </summary>
    public class ImportProjectViewModel : INewProjectPresentationModel, INotifyPropertyChanged, IDataErrorInfo
    {
        public static readonly string SyconProjectFileExtesion = ".spj";
        public static readonly string SyconProjectFileFilter = "SYCON.net Project (*.spj)|*.spj";
        /// <summary>The name the import expects the copied XML file to have.</summary>
        public static readonly string SyconXmlFileName = "SYCON_net.xml";
        /// <summary>The XML export of a SYCON.net project, beside its project file.</summary>
        public static readonly string SyconFdtXmlFileName = "BELVEVIK_fdt.xml";

        /// <summary>
        /// {0} takes a counter: 1 gives NewSolution1.psftsln, 2 gives NewSolution2.psftsln.
        /// </summary>
        private static readonly string SolutionNameTemplate = "NewSolution{0}.psftsln";
        private static readonly string DefaultSolutionFolderName = "Sample Vendor";
        /// <summary>
        /// The properties CanCreate checks; each must get an empty message from the indexer.
        /// </summary>
        private static readonly string[] ValidatedProperties = { "ProjectName", "SolutionLocation", "SolutionName" };

        private readonly ISolutionService solutionService;
        private DelegateCommand<object> browseCommand;
        private DelegateCommand<object> createCommand;
        private string syconProjectFilePath;
        private string projectName;
        private string solutionLocation;
        private string solutionName;

        public ImportProjectViewModel(IUnityContainer container, ImportProjectView view, IEventAggregator eventAgg)
        {
            this.View = view;
            this.View.DataContext = this;
            this.solutionService = container.Resolve<ISolutionService>();

            // The folder is created up front so that the SolutionLocation check, which needs
            // Directory.Exists, passes at once.
            this.SolutionLocation = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), DefaultSolutionFolderName);
            if (!Directory.Exists(this.SolutionLocation)) Directory.CreateDirectory(this.SolutionLocation);

            // The first NewSolutionN whose folder-nested file does not exist yet.
            for (int i = 1; i < Int32.MaxValue; i++)
            {
                this.SolutionName = String.Format(SolutionNameTemplate, i);
                // The check uses the nested InternalFullSolutionName, as the SolutionName
                // validation does. For example, when NewSolution1\NewSolution1.psftsln is present,
                // the loop tries i = 2, and SolutionName keeps the first name reported missing.
                if (!this.solutionService.Exists(new Uri(this.InternalFullSolutionName, UriKind.Absolute))) break;
            }

            // Takes the first registered template; First throws when the collection has no items.
            this.ProjectType = container.Resolve<IProjectTemplateCollection>().Items.First().Template;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ImportProjectView View { get; private set; }

        /// <summary>
        /// The SYCON.net project file chosen by the user; the project name defaults to its name.
        /// </summary>
        public string SyconProjectFilePath
        {
            get { return this.syconProjectFilePath; }
            set
            {
                this.syconProjectFilePath = value;
                this.OnPropertyChanged("SyconProjectFilePath");
                // Example: C:\Projects\Plant.spj gives the project name Plant. A null path gives a
                // null name, which the ProjectName check rejects.
                this.ProjectName = Path.GetFileNameWithoutExtension(value);
            }
        }

        public string SyconXmlFilePath
        {
            // Path.GetDirectoryName of a null path is null and Path.Combine rejects it, so read
            // this only after a file has been chosen.
            get { return Path.Combine(Path.GetDirectoryName(this.SyconProjectFilePath), SyconFdtXmlFileName); }
        }

        public bool IsSyconXmlFileAvailable
        {
            // The empty check comes first and short-circuits, so SyconXmlFilePath is never built
            // from an unset path.
            get { return !string.IsNullOrEmpty(this.SyconProjectFilePath) && File.Exists(this.SyconXmlFilePath); }
        }

        public string FullSolutionName
        {
            get { return Path.Combine(this.SolutionLocation, this.SolutionName); }
        }

        /// <summary>
        /// Where the solution file lands: in a folder named after it, below the location.
        /// </summary>
        public string InternalFullSolutionName
        {
            // Example: location C:\Docs\Sample Vendor with name NewSolution1.psftsln gives
            // C:\Docs\Sample Vendor\NewSolution1\NewSolution1.psftsln.
            get { return Path.Combine(this.SolutionLocation, Path.GetFileNameWithoutExtension(this.SolutionName), this.SolutionName); }
        }

        public IProjectTemplate ProjectType { get; private set; }

        public object Tag { get; set; }

        public string ProjectName
        {
            get { return this.projectName; }
            set { this.projectName = value; this.OnPropertyChanged("ProjectName"); }
        }

        public string SolutionLocation
        {
            get { return this.solutionLocation; }
            set { this.solutionLocation = value; this.OnPropertyChanged("SolutionLocation"); }
        }

        public string SolutionName
        {
            get { return this.solutionName; }
            set { this.solutionName = value; this.OnPropertyChanged("SolutionName"); }
        }

        public DelegateCommand<object> BrowseCommand
        {
            get
            {
                if (this.browseCommand == null) this.browseCommand = new DelegateCommand<object>(this.OnBrowseCommand);
                return this.browseCommand;
            }
        }

        public DelegateCommand<object> CreateCommand
        {
            get
            {
                // Built lazily. Until the view first reads it, OnPropertyChanged has no command to
                // notify.
                if (this.createCommand == null) this.createCommand = new DelegateCommand<object>(this.OnCreateCommand, this.CanCreate);
                return this.createCommand;
            }
        }

        public string Error
        {
            // Errors are reported per property only; the object as a whole never has one.
            get { return string.Empty; }
        }

        public string this[string columnName]
        {
            get
            {
                if (columnName == "ProjectName")
                {
                    // Rejects an empty name and any character Path.GetInvalidFileNameChars lists,
                    // such as a slash in "a/b".
                    if (string.IsNullOrEmpty(this.ProjectName) || this.ProjectName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0) return "Invalid project name!";
                }
                else if (columnName == "SolutionLocation")
                {
                    if (string.IsNullOrEmpty(this.SolutionLocation) || this.SolutionLocation.IndexOfAny(Path.GetInvalidPathChars()) >= 0 || !Directory.Exists(this.SolutionLocation)) return "Solution folder does not Exists!";
                }
                else if (columnName == "SolutionName")
                {
                    // Besides empty names and invalid characters, this refuses a name whose nested
                    // solution file already exists on disk.
                    if (string.IsNullOrEmpty(this.SolutionName) || this.SolutionName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || File.Exists(this.InternalFullSolutionName)) return "Solution file exists or invalid solution name!";
                }

                return string.Empty;
            }
        }

        public bool CanCreate(object parameter)
        {
            // Runs the indexer once for each of the three properties; a single non-empty message
            // disables Create.
            return ValidatedProperties.All(property => string.IsNullOrEmpty(this[property]));
        }

        public bool? ShowDialog()
        {
            // The application's main window becomes the owner. ShowDialog returns true only after
            // OnCreateCommand has set DialogResult.
            this.View.Owner = System.Windows.Application.Current.MainWindow;
            return this.View.ShowDialog();
        }

        private void OnBrowseCommand(object parameter)
        {
            var folderBrowserDialog = new FolderBrowserDialog();
            // Only OK changes the location; cancelling keeps the previous one.
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                this.SolutionLocation = folderBrowserDialog.SelectedPath;
            }
        }

        private void OnCreateCommand(object parameter)
        {
            // Setting DialogResult on a window shown with ShowDialog closes it and makes
            // ShowDialog return true.
            this.View.DialogResult = true;
        }

        private void OnPropertyChanged(string propertyName)
        {
            var handler = this.PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
            // Every property change re-evaluates CanCreate, so Create becomes available as soon as
            // all three checks pass.
            if (this.createCommand != null) this.createCommand.RaiseCanExecuteChanged();
        }
    }
}
