using System;
using System.Collections.ObjectModel;
using Microsoft.Practices.Composite.Presentation.Commands;
using Zaldato.CAL.ModuleVersions.DataAccess;
using Zaldato.CAL.ModuleVersions.Model;
using Zaldato.CAL.Infrastructure.Interface;
using System.Linq;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Windows;
using Zaldato.CAL.Commands;
using Zaldato.CAL.Infrastructure;
using System.Windows.Input;
using System.Windows.Media;
using System.Resources;
using System.Reflection;
using Microsoft.Practices.Composite.Modularity;
using Zaldato.CAL.ModuleVersions;

namespace Zaldato.CAL.ModuleVersions.ViewModel
{
    /// <summary>
    /// class AllModuleVersionsViewModel
    /// gui to the all module version data ...
    /// </summary>
    internal class AllModuleVersionsViewModel: ViewModelBase, IModel, IDisposable, IHeaderInfoProvider
	{
        #region Members...

		/// <summary>
		/// repository reference...
		/// </summary>
		private readonly ModuleVersionsRepository _moduleVersionsRepository;
	
		/// <summary>
		/// an collection of view models of the moduleversion model...
		/// </summary>
		private ObservableCollection<ModuleVersionViewModel> moduleVersionViewModelCollection;

        /// <summary>
        /// copy to clipboard command
        /// </summary>
        private DelegateCommand<object> _copyToClipboardCommand;
        /// <summary>
        /// moduleversion update command
        /// </summary>
        private DelegateCommand<object> _updateCommand;
 		#endregion

        /// <summary>
        /// Constructor with initializes class memeber...
        /// </summary>
        public AllModuleVersionsViewModel(ModuleVersionsRepository moduleVersionsRepository, ModuleVersionControl view)
        {
            // View is not checked, and the constructor writes to view.Model, so a null view throws
            // there.
            if (moduleVersionsRepository == null)
            {
                throw new ArgumentNullException("moduleVersionsRepository");
            }
            
            _moduleVersionsRepository = moduleVersionsRepository;
            this.View = view;
            // The view is pointed back at this model before the list is built, so it exists before
            // any binding reads AllModuleVersions.
            this.View.Model = this;
			CreateAllModuleVersions();
            HeaderInfo = "Module Versions";
        }

		#region Public Properties...

		/// <summary>
		/// a collection of all view models contained...
		/// </summary>
		public ObservableCollection<ModuleVersionViewModel> AllModuleVersions
		{
            get
            {
                // Update replaces this collection rather than editing it, so bindings only see the
                // new list through the AllModuleVersions change notification.
                return this.moduleVersionViewModelCollection;
            }
        }

        /// <summary>
        /// Get the CopyToClipboardCommand, and create it if it doesn't exist already.
        /// </summary>
        public ICommand CopyToClipboardCommand
        {
            get
            {
                // The command is created once on first read, so every binding shares the same
                // instance.
                if (this._copyToClipboardCommand == null)
                {
                    this._copyToClipboardCommand = new DelegateCommand<object>(CopyToClipboard);
                }
                return this._copyToClipboardCommand;
            }
        }

        public ImageSource HeaderIcon { get; set; }

        /// <summary>
        /// Get and Set of the Headerinfo text.
        /// Usualy added to the Tab Item Header.
        /// </summary>
        public string HeaderInfo { get; set; }

		public IProjectService ProjectService { get; set; }

        /// <summary>
        /// Get the UpadateCommand, and create it if it doesn't exist already.
        /// UpdateCommand
        /// </summary>
        public ICommand UpdateCommand
        {
            get
            {
                if (this._updateCommand == null)
                {
                    this._updateCommand = new DelegateCommand<object>(Update);
                }
                return this._updateCommand;
            }
        }

        public IView View { get; set; }
        
		#endregion // Public Properties...

        #region IDisposable Members...

        /// <summary>
        /// the R in RAII...
        /// </summary>
        public void Dispose()
        {
        }

        #endregion // IDisposable Members...

        #region public fanctions...

        /// <summary>
        /// this fanction is registered with the update command,
        /// it reloads all ModuleVersions information...
        /// </summary>
        /// <param name="paramenter"></param>
        public void Update(object paramenter)
        {
            // gets the actual ModuleVersions...
            _moduleVersionsRepository.Update();
            // The repository must be refreshed first; CreateAllModuleVersions only copies what the
            // repository already holds.
            CreateAllModuleVersions();
            // Needed because the collection object was replaced; without it the view keeps showing
            // the old collection.
            OnPropertyChanged("AllModuleVersions");
        }

        #endregion // public fanctions

        #region private fanctions...

        /// <summary>
        /// Create a copy of the ModuleVersion list that is viewable...
        /// </summary>
        /// <param name="parameter"></param>
        private void CopyToClipboard(object parameter)
        {
            // Calculate size in characters of longest expressions
            string clipboardText = "";
            // Column widths start at the header lengths so the headings still fit when every value
            // is shorter, or when the list is empty.
            int maxNameLength = "Name".Length;
            int maxVersionLength = "Version".Length;
            int maxStateLength = "State".Length;
            foreach (ModuleVersion moduleVersion in _moduleVersionsRepository.GetModuleVersions())
            {
                if (maxNameLength < moduleVersion.ModuleName.Length)
                {
                    maxNameLength = moduleVersion.ModuleName.Length;
                }
                if (maxVersionLength < moduleVersion.ModuleType.Length)
                {
                    maxVersionLength = moduleVersion.ModuleType.Length;
                }
                string state = moduleVersion.ModState.ToString();
                if (maxStateLength < state.Length)
                {
                    maxStateLength = state.Length;
                }
            }
            // Two spaces of gap after the name and version columns; the State column is last and
            // gets no padding.
            maxNameLength += 2;
            maxVersionLength += 2;
            // Format information for output
            foreach (ModuleVersion moduleVersion in _moduleVersionsRepository.GetModuleVersions())
            {
                // The header and the "=" rule are written only before the first row, so an empty
                // list copies only a line break and no header.
                if (clipboardText.Length == 0)
                {
                    clipboardText += "Name";
                    clipboardText += GenerateStringPattern(maxNameLength - "Name".Length, " ");
                    clipboardText += "Version";
                    clipboardText += GenerateStringPattern(maxVersionLength - "Version".Length, " ");
                    clipboardText += "State";
                    clipboardText += Environment.NewLine;
                    // Example: names up to 10, versions up to 7 and states up to 11 characters
                    // give widths 12, 9 and 11, and a rule of 32 "=" characters.
                    clipboardText += GenerateStringPattern(maxNameLength + maxVersionLength + maxStateLength, "=");
                }
                clipboardText += Environment.NewLine;
                clipboardText += moduleVersion.ModuleName;
                // A row's padding is the column width minus its own length, which is never
                // negative because the width is the maximum plus two.
                clipboardText += GenerateStringPattern(maxNameLength - moduleVersion.ModuleName.Length, " ");
                clipboardText += moduleVersion.ModuleType;
                clipboardText += GenerateStringPattern(maxVersionLength - moduleVersion.ModuleType.Length, " ");
                clipboardText += moduleVersion.ModState;
            }
            clipboardText += Environment.NewLine;
            // Clipboard.SetText must run on a thread that can use the clipboard, which here is the
            // UI thread running the command.
            Clipboard.SetText(clipboardText);
        }

        /// <summary>
        /// creates a collection of all module versions.
        /// </summary>
        private void CreateAllModuleVersions()
		{
			// here we convert each element from the module version repository...
			var moduleVersionlist = (from moduleVersion in _moduleVersionsRepository.GetModuleVersions()
                         select new ModuleVersionViewModel(moduleVersion, _moduleVersionsRepository))
                         .ToList();
            // and save them in a new ObservableCollection...
			moduleVersionViewModelCollection = new ObservableCollection<ModuleVersionViewModel>(moduleVersionlist);
		}

        /// <summary>
        /// create a string contains Length of the given Character
        /// </summary>
        /// <param name="Length">Length of String</param>
        /// <param name="Character">Character</param>
        /// <returns>Length of the given Character</returns>
        private string GenerateStringPattern(int Length, string Character)
        {
            string result = "";
            // A Length of zero or less returns an empty string.
            for (int Index = 0; Index < Length; Index++)
            {
                result += Character;
            }
            return result;
        }

        #endregion // private fanctions...

        #region Events...

        /// <summary>
        /// this fanction registers the event handler OnModuleVersionViewModelPropertyChanged for new items
        /// and unregisters it for removed items...
        /// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Both NewItems and OldItems are checked, since a replace action carries both.
			if (e.NewItems != null && e.NewItems.Count != 0)
			{
				foreach (ModuleVersionViewModel viewModel in e.NewItems)
				{
					viewModel.PropertyChanged += OnModuleVersionViewModelPropertyChanged;
				}
			}
            
		    if (e.OldItems != null && e.OldItems.Count != 0)
			{
				foreach (ModuleVersionViewModel viewModel in e.OldItems)
				{
					viewModel.PropertyChanged -= OnModuleVersionViewModelPropertyChanged;
				}
			}
		}

        /// <summary>
        /// handler for the PropertyChanged event of a ModuleVersionViewModel...
        /// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnModuleVersionViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
		{

		}

		#endregion // Events...
    }
}
