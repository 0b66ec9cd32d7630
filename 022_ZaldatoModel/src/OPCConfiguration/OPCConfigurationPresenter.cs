using System;
using System.Linq;
using System.Windows;
using Microsoft.Practices.Composite.Presentation.Commands;
using Microsoft.Practices.Composite.Regions;
using Unity;
using Zaldato.CAL.Commands;
using Zaldato.CAL.Infrastructure;
using Zaldato.CAL.Infrastructure.Interface;

namespace Zaldato.Model.OPCConfiguration
{
    /// <summary>
    /// Joins the ribbon's OPC commands (the hubs in CommandsOPCConfiguration) to the OPC
    /// configuration project of the open solution: OPC Download runs its Download, OPC
    /// Configuration brings its IO configuration view ("OPC Server") to the front.
    /// </summary>
    public class OPCConfigurationPresenter
    {
        // The IO configuration view is in 013, which references this part, so it is found by name.
        private const string IOConfigurationViewType = "Zaldato.CAL.IOConfiguration.Views.IOConfigurationView, Zaldato.CAL.IOConfiguration";

        private readonly IUnityContainer container;

        public OPCConfigurationPresenter(IUnityContainer container)
        {
            this.container = container;
        }

        public DelegateCommand<object> DownloadCommand { get; private set; }

        public DelegateCommand<object> ConfigurationCommand { get; private set; }

        /// <summary>
        /// Registers the handlers with the hubs the ribbon executes.
        /// </summary>
        public void Run()
        {
            DownloadCommand = new DelegateCommand<object>(Download, CanDownload);
            ConfigurationCommand = new DelegateCommand<object>(ShowConfiguration, CanShowConfiguration);
            CommandsOPCConfiguration.OPCDownloadCommand.RegisterCommand(DownloadCommand);
            CommandsOPCConfiguration.OPCConfigurationCommand.RegisterCommand(ConfigurationCommand);
        }

        /// <summary>
        /// The OPC configuration project of the open solution, or null.
        /// </summary>
        private OPCConfiguration Project
        {
            get
            {
                if (!container.IsRegistered<ISolutionService>())
                    return null;
                return container.Resolve<ISolutionService>().ProjectCollection.OfType<OPCConfiguration>().FirstOrDefault();
            }
        }

        private bool CanDownload(object parameter)
        {
            OPCConfiguration project = Project;
            return project != null && project.CanDownload;
        }

        private void Download(object parameter)
        {
            try
            {
                Project.Download();
            }
            catch (InvalidOperationException e)
            {
                // Download refuses an assignment that is not the item server channel; its text
                // tells the user what to choose.
                ShowError(e.Message);
            }
        }

        private bool CanShowConfiguration(object parameter)
        {
            return Project != null;
        }

        private void ShowConfiguration(object parameter)
        {
            IRegion region = container.Resolve<IRegionManager>().Regions[RegionNames.MainRegion];
            Type viewType = Type.GetType(IOConfigurationViewType);
            object view = region.Views.FirstOrDefault(v => v.GetType() == viewType);
            if (view != null)
            {
                region.Activate(view);
            }
        }

        private static void ShowError(string message)
        {
            MessageBox.Show(message, "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
        }
    }
}
