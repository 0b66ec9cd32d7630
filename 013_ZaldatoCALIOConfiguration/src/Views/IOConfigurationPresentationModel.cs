/*
 * Presents the project's OPC configuration to its view. The constructor sets itself as the view's
 * model. Once ProjectService is set, it listens for the fieldbus PDI XML change and raises
 * PropertyChanged for DeviceData, so bindings reread the item server's device collection. Error
 * state comes from the item server configuration when that object implements IWithError.
 * ProjectService must be set before DeviceData or Dispose is used, because both go through
 * OPCConfiguration.
 */
using System.ComponentModel;
using System.Windows.Media;
using Zaldato.CAL.Infrastructure;
using Zaldato.CAL.Infrastructure.Interface;
using Zaldato.Model.OPCConfiguration;
using Microsoft.Practices.Composite.Events;
using Unity;

namespace Zaldato.CAL.IOConfiguration.Views
{
  public class IOConfigurationPresentationModel : IIOConfigurationPresentationModel
  {
    private IProjectService projectService;


    #region IModel Member

    private IUnityContainer Container { get; set; }
    private IEventAggregator EventAgg { get; set; }

    #endregion

    #region ctor

    public IOConfigurationPresentationModel(IUnityContainer container, IIOConfigurationView view, IEventAggregator eventAgg)
    {
      this.Container = container;
      this.View = view;
      // Setting the view's Model makes this instance its DataContext, so the view's bindings
      // resolve against it.
      this.View.Model = this;
      this.EventAgg = eventAgg;
      this.HeaderInfo = "OPC Server";     
    }

    #endregion

    #region IIOConfigurationPresentationModel	Members (inkl. INotifyPropertyChanged)

    protected virtual void OnPropertyChanged(string propertyName)
    {
      if (null != PropertyChanged)
      {
        var e = new PropertyChangedEventArgs(propertyName);
        PropertyChanged(this, e);
      }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    public object[] DeviceData
    {
      get { return this.OPCConfiguration.ItemServerConfiguration.DeviceDataCollection; }
    }

    /// <summary>
    /// Removes the handler that the ProjectService setter added; since it goes through
    /// OPCConfiguration, a project service must already be set.
    /// </summary>
    public void Dispose()
    {
      //des RegisterEvents

      this.OPCConfiguration.FiledbusConfiguration.PDIXMLChanged -= new System.EventHandler(FiledbusConfiguration_PDIXMLChanged);

    }

    public ImageSource HeaderIcon { get; set; }

    public string HeaderInfo { get; set; }
    
    public OPCConfiguration OPCConfiguration
    {
      get {
        // A direct cast: a service of any other type throws InvalidCastException, and a null
        // service yields null.
        return (OPCConfiguration)ProjectService;
      }
    }

    public IProjectService ProjectService
    {
      get { return projectService; }
      set
      {
        projectService = value;
        // Each assignment adds a handler on the new value's fieldbus configuration, and one
        // Dispose call removes one such handler.
        OPCConfiguration.FiledbusConfiguration.PDIXMLChanged+= new System.EventHandler(FiledbusConfiguration_PDIXMLChanged);
      }
    }
    void FiledbusConfiguration_PDIXMLChanged(object sender, System.EventArgs e)
    {
      // Raising DeviceData makes the view reread the device collection after the fieldbus PDI XML
      // changes.
      OnPropertyChanged("DeviceData");
    }
    public IView View { get; set; }

    #endregion
    #region IWithError	Members

    public bool HasError
    {
      get
      {
        // Stays false when no configuration is present or when the item server configuration does
        // not implement IWithError; Message follows the same rule with null.
        bool hasError = false;
        if (OPCConfiguration != null)
        {
          IWithError error = OPCConfiguration.ItemServerConfiguration as IWithError;
          if (error != null)
          {
            hasError = error.HasError;
          }
        }
        return hasError;
      }
    }

    public string Message
    {
      get
      {
        string message = null;
        if (OPCConfiguration != null)
        {
          IWithError error = OPCConfiguration.ItemServerConfiguration as IWithError;
          if (error != null)
          {
            message = error.Message;
          }
        }
        return message;
      }
    }
    #endregion
  }
}
