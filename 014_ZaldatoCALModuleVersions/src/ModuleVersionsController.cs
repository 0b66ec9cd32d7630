using System;
using Unity;
using Microsoft.Practices.Composite.Presentation.Commands;
using System.Windows;
using Zaldato.CAL.Infrastructure.Interface;
using Zaldato.CAL.ModuleVersions.ViewModel;
using Zaldato.CAL.Commands;
using Zaldato.CAL.ModuleVersions.DataAccess;
using Zaldato.CAL.Infrastructure;
using System.Resources;
using System.Reflection;
using Zaldato.CAL.ModuleVersions.View;

namespace Zaldato.CAL.ModuleVersions
{
    /// <summary>
    /// Internal interface; only Run is exposed so the module can start the controller without
    /// knowing its commands.
    /// </summary>
    interface IModuleVersionsController
    {
        /// <summary>
        /// the default Run Method, all others are of user interest
        /// </summary>
        void Run();
    }

    /// <summary>
    /// class ModuleVersionsController...
    /// registers the command that opens the module versions window...
    /// </summary>
    public class ModuleVersionsController : IModuleVersionsController
    {

        /// <summary>
        /// Property OpenModuleVersionsDlg, an instance of a delegate command...
        /// </summary>
        public DelegateCommand<object> OpenModuleVersionsDlg { get; private set; }

        #region Members...

        /// <summary>
        /// the container, resolved by the unity container...
        /// </summary>
        private readonly IUnityContainer container;

        /// <summary>
        /// this is a reference to the device commands proxy,
        /// thus we have a possbility to register our comands with the 
        /// net core...
        /// </summary>
        private netDeviceCommandsProxy netDeviceCommandsProxy;
        #endregion

        /// <summary>
        /// the constructor...
        /// </summary>
        /// <param name="container"></param>
        public ModuleVersionsController(IUnityContainer container)
        {
            // Only the container is stored here; the command and proxy are not created until Run.
            this.container = container;
        }

        /// <summary>
        /// register a command here...
        /// </summary>
        public void Run()
        {
            // Initialization
            OpenModuleVersionsDlg = new DelegateCommand<object>(OnOpenModuleVersionsDlg);
            // get the net core reference...
            netDeviceCommandsProxy = new netDeviceCommandsProxy();
            // register to the netCore's Module Version command
            netDeviceCommandsProxy.ModuleVersionCommand.RegisterCommand(OpenModuleVersionsDlg);
        }

        /// <summary>
        /// the actual command execution...
        /// create a new instance of the ModuleVersionWindow
        /// and add the prepared ModuleVersions content.
        /// </summary>
        /// <param name="param"></param>
        private void OnOpenModuleVersionsDlg(object param)
        {
            // A new window and a newly resolved view model are built on each open, so every dialog
            // starts from a fresh catalog read.
            Window moduleVersionWindow = new ModuleVersionWindow();
            // The title is "Module " followed by the product name from Utils.
            moduleVersionWindow.Title = "Module " + Utils.ProductName;
            // create the view model...

            IModel allModuleVersionsViewModel = container.Resolve<AllModuleVersionsViewModel>();
            // The window shows the view that the view model's constructor has already bound to
            // itself.
            moduleVersionWindow.Content = allModuleVersionsViewModel.View;
            //set the window owner
            moduleVersionWindow.Owner = Application.Current.MainWindow;
            // show it...
            moduleVersionWindow.ShowDialog();
        }
    }
}
