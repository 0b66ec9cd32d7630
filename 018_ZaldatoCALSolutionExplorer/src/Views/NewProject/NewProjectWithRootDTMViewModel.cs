namespace Zaldato.CAL.SolutionExplorer.Views.NewProject
{
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.ComponentModel;
  using System.IO;
  using System.Linq;
  using System.Windows;
  using System.Windows.Forms;
  using Zaldato.CAL.Infrastructure;
  using Zaldato.CAL.Infrastructure.Interface;
  using Zaldato.CAL.SolutionExplorer.DataModel;
  using Microsoft.Practices.Composite.Events;
  using Microsoft.Practices.Composite.Presentation.Commands;
  using Unity;
  using Properties;

  /// <summary>
  /// Implementation of a PresentationModel for NewProject.
  /// </summary>
  public class NewProjectWithRootDTMViewModel : INewProjectPresentationModel, INotifyPropertyChanged, IDataErrorInfo
  {
    private static readonly string ProjectNameTemplate = "NewProject{0}";
    private static readonly string SolutionNameTemplate = "NewSolution{0}.psftsln";
    private static readonly string DefaultSolutionFolderName = "Sample Vendor";
    /// <summary>
    /// These names must match both the indexer branches and the property names. CanCreate checks
    /// exactly this list.
    /// </summary>
    private static readonly string[] ValidatedProperties = { "ProjectName", "SolutionLocation", "SolutionName" };
    private DelegateCommand<object> browseCommand;
    private DelegateCommand<object> createCommand;
    private string projectName;
    private IProjectTemplateCollection projectTemplateCollection;
    private IProjectTemplate projectType;
    private string solutionLocation;
    private string solutionName;
    private ISolutionService solutionService;

    private RootDtmCatagory dtmCatagory = new RootDtmCatagory();
    private List<FdtProtocol> protocolList = new List<FdtProtocol>();
    private string selectedProtocol = String.Empty;
    private ObservableCollection<DtmInfo> dtmInfoList = new ObservableCollection<DtmInfo>();
    private string selectedDtmUuid = String.Empty;



    /// <summary>
    /// Initializes a new instance of the <see cref="NewProjectWithRootDTMViewModel"/> class.
    /// </summary>
    /// <param name="container">The container.</param>
    /// <param name="view">The view.</param>
    /// <param name="eventAgg">The event aggregator.</param>
    public NewProjectWithRootDTMViewModel(IUnityContainer container, NewProjectWithRootDTMView view, IEventAggregator eventAgg)
    {
      this.Container = container;

      this.View = view;
      this.View.Model = this;

      this.EventAgg = eventAgg;

      // This must follow the Container assignment, and it must come before IsOpenSolution, which
      // reads solutionService.
      this.solutionService = this.Container.Resolve<ISolutionService>();


      // SolutionLocation must be set before the solution name loop, because
      // InternalFullSolutionName combines both.
      this.SolutionLocation = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
      this.SolutionLocation = Path.Combine(this.SolutionLocation, DefaultSolutionFolderName);
      if (!Directory.Exists(SolutionLocation)) Directory.CreateDirectory(this.SolutionLocation);

      if (this.IsOpenSolution)
      {
        this.SolutionName = this.solutionService.Name;
      }
      else
      {
        this.SolutionName = "NewSolution1.psftsln";
        // Stops at the first index whose nested solution file does not exist yet. SolutionName is
        // assigned before the check because InternalFullSolutionName reads it, and each assignment
        // raises PropertyChanged and CanExecuteChanged.
        for (int i = 1; i < Int32.MaxValue; i++)
        {
          string fileName = String.Format(SolutionNameTemplate, i);

          this.SolutionName = fileName;
          if (!this.solutionService.Exists(new Uri(InternalFullSolutionName, UriKind.Absolute))) break;
        }
      }

      this.ProjectName = String.Format(ProjectNameTemplate, 1);
      // With n projects this tries NewProject1 to NewProject(n+1), so at least one candidate is
      // free if the names are distinct. For example, with NewProject1 and NewProject2 taken it
      // picks NewProject3.
      for (Int32 counter = 1; counter < this.solutionService.ProjectCollection.Length + 2; counter++)
      {
        String newProjectName = String.Format(ProjectNameTemplate, counter);
        if (!this.solutionService.ProjectCollection.Any(project => newProjectName == project.Name))
        {
          this.ProjectName = newProjectName;
          break;
        }
      }

      this.projectTemplateCollection = this.Container.Resolve<IProjectTemplateCollection>();
      // First() throws if the template collection has no items.
      this.projectType = this.projectTemplateCollection.Items.First().Template;

      this.InitializeProtocols();
    }



    #region INotifyPropertyChanged Members

    /// <summary>
    /// Occurs when a property value changes.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    #endregion

    /// <summary>
    /// Gets the browse command.
    /// </summary>
    /// <value>The browse command.</value>
    public DelegateCommand<Object> BrowseCommand
    {
      get
      {
        if (null == this.browseCommand) this.browseCommand = new DelegateCommand<Object>(this.OnBrowseCommand);
        return this.browseCommand;
      }
    }

    /// <summary>
    /// Gets the create command.
    /// </summary>
    /// <value>The create command.</value>
    public DelegateCommand<Object> CreateCommand
    {
      get
      {
        if (null == this.createCommand)
          this.createCommand = new DelegateCommand<Object>(this.OnCreateCommand, this.CanCreate);
        return this.createCommand;
      }
    }

    /// <summary>
    /// Gets an error message indicating what is wrong with this object.
    /// </summary>
    /// <value>The error.</value>
    /// <returns>An error message indicating what is wrong with this object. The default is an empty string ("").</returns>
    public string Error
    {
      // Validation is per property through the indexer only, so the object-level error is always
      // empty.
      get { return string.Empty; }
    }

    #region properties

    /// <summary>
    /// Gets the name of the internal full solution.
    /// </summary>
    /// <value>The name of the internal full solution.</value>
    public string InternalFullSolutionName
    {
      get
      {
        // The solution file sits in a folder named after itself. For example, location
        // "C:\Docs\Sample Vendor" and name "NewSolution2.psftsln" give "C:\Docs\Sample
        // Vendor\NewSolution2\NewSolution2.psftsln".
        var solutionFileName = Path.GetFileNameWithoutExtension(this.SolutionName);
        var tmpSolutionLocation = Path.Combine(this.SolutionLocation, solutionFileName);
        return Path.Combine(tmpSolutionLocation, this.SolutionName);
      }
    }

    /// <summary>
    /// Gets the full solution folder localtion and solution name.
    /// </summary>
    /// <value>The full name of the solution.</value>
    public string FullSolutionName
    {
      get { return Path.Combine(this.SolutionLocation, this.SolutionName); }
    }

    /// <summary>
    /// Gets the no open solution is open.
    /// </summary>
    /// <value> <c>true</c> if this instance is n open solution; otherwise, <c>false</c>.</value>
    public bool IsNOpenSolution
    {
      get { return !this.IsOpenSolution; }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is open solution.
    /// </summary>
    /// <value><c>true</c> if this instance is open solution; otherwise, <c>false</c>.</value>
    public bool IsOpenSolution
    {
      get { return this.solutionService.IsOpen; }
    }

    /// <summary>
    /// Gets or sets the name of the project.
    /// </summary>
    /// <value>The name of the project.</value>
    public string ProjectName
    {
      get { return this.projectName; }
      set
      {
        // Skipping equal values avoids redundant notifications and CanExecuteChanged events.
        if (value == this.projectName) return;
        this.projectName = value;
        this.OnPropertyChanged("ProjectName");
        this.CreateCommand.RaiseCanExecuteChanged();
      }
    }

    /// <summary>
    /// Gets or sets the type of the project.
    /// </summary>
    /// <value>The type of the project.</value>
    public IProjectTemplate ProjectType
    {
      get { return this.projectType; }
      set
      {
        if (ReferenceEquals(value, this.projectType)) return;
        this.projectType = value;
        this.OnPropertyChanged("ProjectType");
      }
    }

    /// <summary>
    /// Gets the project types.
    /// </summary>
    /// <value>The project types.</value>
    public IProjectTemplate[] ProjectTypes
    {
      get
      {
        var result = from projectTemplate in this.projectTemplateCollection.Items select projectTemplate.Template;
        return result.ToArray();
      }
    }

    /// <summary>
    /// Gets or sets the solution location.
    /// </summary>
    /// <value>The solution location.</value>
    public String SolutionLocation
    {
      get { return this.solutionLocation; }
      set
      {
        if (value == this.solutionLocation) return;
        this.solutionLocation = value;
        this.OnPropertyChanged("SolutionLocation");
        this.CreateCommand.RaiseCanExecuteChanged();
      }
    }

    /// <summary>
    /// Gets or sets the name of the solution.
    /// </summary>
    /// <value>The name of the solution.</value>
    public String SolutionName
    {
      get { return this.solutionName; }
      set
      {
        if (value == this.solutionName) return;
        this.solutionName = value;
        this.OnPropertyChanged("SolutionName");
        this.CreateCommand.RaiseCanExecuteChanged();
      }
    }

    /// <summary>
    /// Gets or sets the Tag object that contains target device description xml document.
    /// </summary>
    /// <value>
    /// The tag.
    /// </value>
    public Object Tag { get; set; }

    /// <summary>
    /// Gets or sets the view.
    /// </summary>
    /// <value>The view.</value>
    public NewProjectWithRootDTMView View { get; set; }

    #region properties

    private IUnityContainer Container { get; set; }

    private IEventAggregator EventAgg { get; set; }

    #endregion

    public List<FdtProtocol> ProtocolList
    {
      get { return protocolList; }
    }

    public string SelectedProtocol
    {
      get
      {
        return selectedProtocol;
      }
      set
      {
        if (!String.Equals(selectedProtocol, value))
        {
          selectedProtocol = value;

          // This searches every parsed protocol, not only the filtered ProtocolList. An unknown
          // display name gives null, which empties the DTM list and clears the selection.
          FdtProtocol fdtProtocol = dtmCatagory.FdtProtocols.FirstOrDefault(i => i.DisplayName == value);
          ChangeDTMList(fdtProtocol);

          OnPropertyChanged("SelectedProtocol");
        }
      }
    }

    public ObservableCollection<DtmInfo> DtmInfoList
    {
      get
      {
        return dtmInfoList;
      }
      private set
      {
        dtmInfoList = value;

        OnPropertyChanged("DtmInfoList");
      }
    }

    public string SelectedDtmUuid
    {
      get
      {
        return selectedDtmUuid;
      }
      set
      {
        // Unlike the other setters, this notifies even when the value is unchanged.
        selectedDtmUuid = value;

        OnPropertyChanged("SelectedDtmUuid");
      }
    }

    #endregion

    #region methods

    #region IDataErrorInfo Member

    /// <summary>
    /// Gets the <see cref="System.String"/> with the specified column name.
    /// </summary>
    public string this[string columnName]
    {
      get
      {
        if (columnName == "ProjectName")
        {
          // An empty string means valid. CanCreate treats any other text as a blocking error.
          if (string.IsNullOrEmpty(this.ProjectName) || this.ProjectName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0) return "Invalid project name!";
        }
        else if (columnName == "SolutionLocation")
        {
          if (!Directory.Exists(this.SolutionLocation) || this.SolutionLocation.IndexOfAny(Path.GetInvalidPathChars()) >= 0) return "Solution folder does not Exists!";
        }
        else if (columnName == "SolutionName")
        {
          // This checks the nested path from InternalFullSolutionName, not FullSolutionName.
          if (string.IsNullOrEmpty(this.SolutionName) || this.SolutionName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || File.Exists(this.InternalFullSolutionName)) return "Solution file exists or invalid solution name!";
        }

        return string.Empty;
      }
    }

    #endregion

    /// <summary>
    /// Determines whether this instance can create.
    /// </summary>
    /// <param name="parameter">The parameter.</param>
    public bool CanCreate(object parameter)
    {
      foreach (var property in ValidatedProperties)
      {
        // A single error message disables the Create command.
        if (!string.IsNullOrEmpty(this[property])) return false;
      }

      return true;
    }

    /// <summary>
    /// Shows the dialog.
    /// </summary>
    public bool? ShowDialog()
    {
      // Setting the owner keeps the dialog modal to the main window. ShowDialog returns once
      // DialogResult is set.
      this.View.Owner = System.Windows.Application.Current.MainWindow;
      return this.View.ShowDialog();
    }

    /// <summary>
    /// Called when [browse command].
    /// </summary>
    /// <param name="parameter">The parameter.</param>
    protected void OnBrowseCommand(object parameter)
    {
      var folderBrowserDialog = new FolderBrowserDialog();
      var dialogResult = folderBrowserDialog.ShowDialog();

      if (dialogResult == DialogResult.OK)
      {
        this.SolutionLocation = folderBrowserDialog.SelectedPath;
      }
    }

    /// <summary>
    /// Called when [create command].
    /// </summary>
    /// <param name="parameter">The parameter.</param>
    protected void OnCreateCommand(object parameter)
    {
      // The protocol is looked up by display name in the filtered list, and the DTM by UUID within
      // that protocol.
      FdtProtocol fdtProtocol = this.ProtocolList.FirstOrDefault(i => i.DisplayName == this.SelectedProtocol);
      if (fdtProtocol != null)
      {
        DtmInfo dtm = fdtProtocol.RootDtmInfos.FirstOrDefault(i => i.Uuid == this.SelectedDtmUuid);
        if (dtm != null)
        {
          NetDeviceConfigXmlParser netDeviceConfigXmlParser = new NetDeviceConfigXmlParser();
          string deviceUuid = null;
          // deviceUuid identifies the new root device, and every filter below is attached to it.
          bool isSuccess = netDeviceConfigXmlParser.AddRootDtm(dtm.ProgramId, dtm.DeviceName, out deviceUuid);
          if (isSuccess)
          {
            // The loop stops at the first filter that fails, and Tag is then left unchanged. The
            // dialog still closes with a true result in every branch.
            foreach (DtmInfo dtmInfo1 in dtm.LinkedDtmInfos)
            {
              isSuccess = netDeviceConfigXmlParser.AddDtmFilter(deviceUuid, dtmInfo1.ProgramId);
              if (!isSuccess) break;
            }

            if (isSuccess)
            {
              // Tag receives the device configuration as an XML string.
              this.Tag = netDeviceConfigXmlParser.GetXml();
            }
          }
        }
      }

      // close dialog
      this.View.DialogResult = true;
    }

    /// <summary>
    /// Called when [property changed].
    /// </summary>
    /// <param name="propertyName">Name of the property.</param>
    protected virtual void OnPropertyChanged(String propertyName)
    {
      // Copying to a local keeps the call valid if the last subscriber detaches between the null
      // check and the invocation.
      var eventHandler = PropertyChanged;
      if (null != eventHandler) eventHandler(this, new PropertyChangedEventArgs(propertyName));
    }

    private void InitializeProtocols()
    {
      this.dtmCatagory.Parse(Resources.RootDtmCatagory);

      if (dtmCatagory.FdtProtocols.Count > 0)
      {
        foreach (FdtProtocol fdtProtocol in dtmCatagory.FdtProtocols)
        {
          bool isAdd = false;

          if (fdtProtocol.RootDtmInfos.Count > 0)
          {
            foreach (DtmInfo dtm in fdtProtocol.RootDtmInfos)
            {
              // A null type means the ProgID is not registered. That is the test for an installed
              // DTM, and a protocol is listed only when at least one of its root DTMs passes it.
              Type type = Type.GetTypeFromProgID(dtm.ProgramId);
              if (type != null)
              {
                // add protocol into list box
                isAdd = true;
                break;
              }
            }
          }

          if (isAdd) protocolList.Add(fdtProtocol);
        }

        // setup default properties
        if (protocolList.Count > 0)
        {
          // This sets the field directly, so the setter's lookup and notification are skipped. The
          // DTM list is filled by the explicit call below instead.
          selectedProtocol = protocolList[0].DisplayName;
          ChangeDTMList(protocolList[0]);
        }
      }
    }

    private void ChangeDTMList(FdtProtocol fdtProtocol)
    {
      // A new collection replaces the old one, so bindings get a single DtmInfoList change rather
      // than one event per item.
      ObservableCollection<DtmInfo> dtmInfoList = new ObservableCollection<DtmInfo>();
      string selectedDtmUuid = string.Empty;

      if (null != fdtProtocol && fdtProtocol.RootDtmInfos.Count > 0)
      {
        bool isSelected = false;

        foreach (DtmInfo dtm in fdtProtocol.RootDtmInfos)
        {
          Type type = Type.GetTypeFromProgID(dtm.ProgramId);
          if (type != null)
          {
            // add DTM into list
            dtmInfoList.Add(dtm);

            // Among installed DTMs, the first one flagged as default wins.
            if (!isSelected && dtm.IsDefault)
            {
              isSelected = true;
              selectedDtmUuid = dtm.Uuid;
            }
          }
        }

        if (!isSelected && dtmInfoList.Count > 0)
        {
          // With no installed default, this takes the first root DTM that passed the ProgID
          // check above.
          selectedDtmUuid = dtmInfoList[0].Uuid;
        }
      }

      DtmInfoList = dtmInfoList;
      SelectedDtmUuid = selectedDtmUuid;
    }

    #endregion
  }
}
