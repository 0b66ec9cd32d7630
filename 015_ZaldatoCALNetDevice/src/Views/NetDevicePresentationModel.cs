using System.IO;
using System.Windows;
using System.Windows.Media;
using Zaldato.CAL.Infrastructure;
using Zaldato.CAL.Infrastructure.Interface;
using Zaldato.Model.OPCConfiguration;
using Zaldato.SYCONnet.Interfaces;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Logging;
using Unity;

namespace Zaldato.CAL.netDevice.Views
{
    public class NetDevicePresentationModel : INetDevicePresentationModel, IHeaderInfoProvider
    {
        private IProjectService projectService;
        private bool sdnProjectImported;
        private INetDeviceView view;

        public NetDevicePresentationModel(IUnityContainer container, INetDeviceView view, IEventAggregator eventAgg)
        {
			Container = container;
			this.view = view;
			// This runs after the view field is set, because the View getter returns that field.
			View.Model = this;
			EventAgg = eventAgg;
            HeaderInfo = "Network";
        }

	    private IUnityContainer Container { get; set; }

		private IEventAggregator EventAgg { get; set; }

		/// <summary>
		///   Gets or sets the optional header icon
		/// </summary>
		public ImageSource HeaderIcon { get; set; }

		/// <summary>
		///   Gets or sets the header text
		/// </summary>
		public string HeaderInfo { get; set; }

		#region IModel Members

		/// <summary>
		/// Gets the configured logger to this class
		/// </summary>
		public ILoggerFacade LoggerFacade
		{
			get
			{
				// The logger is resolved from the container on every access rather than cached.
				return Container.Resolve<ILoggerFacade>();
			}
		}

		/// <summary>
		/// Gets the OPC configuration
		/// </summary>
		public OPCConfiguration OPCConfiguration { get { return (OPCConfiguration)ProjectService; } }

		/// <summary>
		/// Gets/sets the configuration service
		/// </summary>
		public IProjectService ProjectService 
        { 
            get
            {
                return this.projectService;
            }
            set
            {
                this.projectService = value;

                // A saved stream takes priority. When the project already holds fieldbus data, the
                // view loads it and the import below is skipped.
                if (Stream.Length > 0)
                {
                    // Load data from project
                    Stream.Seek(0, SeekOrigin.Begin);
                    view.Load(Stream);
                    return;
                }

                // Load sdn data
                if ((OPCConfiguration != null) && (!sdnProjectImported))
                {
                    // The flag is set before checking the path, so the import is tried at most
                    // once per presentation model, even if the path is empty.
                    sdnProjectImported = true;
                    if (!string.IsNullOrEmpty(OPCConfiguration.ImportedProjectFilePath))
                    {
                        view.Import(OPCConfiguration.ImportedProjectFilePath);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the configuration stream
        /// </summary>
        public Stream Stream { get { return OPCConfiguration.FiledbusConfiguration.Stream; } }

    	/// <summary>
		/// Gets/sets the view which is represented by this presentation model
		/// </summary>
		public IView View
		{
			get { return view; }
			set { view = value as INetDeviceView; }
		}

		/// <summary>
		/// Only the project service reference is released. The view and the container are kept.
		/// </summary>
		public void Dispose()
		{
            this.projectService = null;
		}

		/// <summary>
		/// Sets the configuration dirty (so that it can be saved)
		/// </summary>
		public void SetDirty()
		{
            OPCConfiguration.FiledbusConfiguration.SetDirty();
		}

		/// <summary>
		/// Sets/saves the compound download
		/// </summary>
		public CompoundDownload CompoundDownload
		{
			set
			{
                OPCConfiguration.FiledbusConfiguration.CompoundDownload = value;
			}
		}
		#endregion
    }
}
