using System.Windows.Threading;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

// Burn's managed host (mbahost) reads BootstrapperCore.config, loads this assembly and starts the
// class named here.
[assembly: BootstrapperApplication(typeof(GardeVia.Bootstrapper.GardeViaBootstrapperApplication))]

namespace GardeVia.Bootstrapper
{
    /// <summary>
    /// The start the Burn engine calls. Run() shows the setup window and asks the engine to detect;
    /// the engine answers through the events MainViewModel subscribes to: detect results set the
    /// buttons, Install/Uninstall plan, plan completion applies, apply progress updates the items.
    /// </summary>
    public class GardeViaBootstrapperApplication : BootstrapperApplication
    {
        /// <summary>
        /// The dispatcher of the UI thread; shutting it down ends Run() and the setup.
        /// </summary>
        public static Dispatcher BootstrapperDispatcher { get; private set; }

        protected override void Run()
        {
            this.Engine.Log(LogLevel.Verbose, "Starting the setup window.");
            BootstrapperDispatcher = Dispatcher.CurrentDispatcher;

            // The view model subscribes to the engine events before detection starts.
            MainViewModel viewModel = new MainViewModel(this);
            // When a related product is installed the view model hides both buttons and queues its
            // message, which the window shows on first activation; there is nothing to detect then.
            if (!viewModel.IsSynconRelatedProductsInstalled())
            {
                this.Engine.Detect();
            }

            MainView view = new MainView();
            view.DataContext = viewModel;
            view.Closing += viewModel.Window_Closing;
            view.Closed += (sender, e) => BootstrapperDispatcher.InvokeShutdown();
            view.Show();

            // Runs until Exit or closing the window shuts the dispatcher down.
            Dispatcher.Run();

            this.Engine.Quit(0);
        }
    }
}
