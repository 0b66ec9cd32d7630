using System;
using System.Windows;
using Microsoft.Practices.Composite.Logging;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Composite.UnityExtensions;
using Unity;
using Zaldato.CAL.Infrastructure.ExtensionMethods;
using Zaldato.CAL.Infrastructure.Interface;

namespace Zaldato.CAL.netOPCConfiguration
{
    /// <summary>
    /// The bootstrapper of the shell: shows the splash while it starts, logs into a CustomLogger
    /// (registered as ILoggerFacade and ILoggerFacadeData), creates the regions and then the shell,
    /// whose panes bind to them, before the modules start, so the views the modules add land in
    /// the panes; shows the shell once every module is initialised.
    /// </summary>
    public abstract class CustomRegionsBootstrapper : UnityBootstrapper
    {
        private readonly CustomLogger logger = new CustomLogger();
        private Spalsh splash;
        private Window shell;

        /// <summary>Raised before each module is initialised.</summary>
        public event EventHandler<ModuleInitializingEventArgs> ModuleInitializing;

        protected override ILoggerFacade LoggerFacade
        {
            get { return logger; }
        }

        protected override void ConfigureContainer()
        {
            splash = new Spalsh();
            splash.Show();
            ModuleInitializing += (sender, e) =>
            {
                if (splash != null)
                {
                    splash.UpdateStatus(string.Format("Initializing {0}", e.ModuleInfo.ModuleName));
                    splash.Refresh();
                }
            };

            Container.RegisterInstance<ILoggerFacadeData>(logger);
            base.ConfigureContainer();
        }

        /// <summary>Creates the regions; called before the shell is created.</summary>
        protected abstract void ConfigureRegions();

        protected override DependencyObject CreateShell()
        {
            ConfigureRegions();
            shell = new Sell();
            return shell;
        }

        protected override void OnModuleInitializing(ModuleInfo moduleInfo)
        {
            if (ModuleInitializing != null)
                ModuleInitializing(this, new ModuleInitializingEventArgs(moduleInfo));
        }

        protected override void InitializeModules()
        {
            base.InitializeModules();
            shell.Show();
        }

        /// <summary>Closes the splash; the shell calls it once it is loaded.</summary>
        public void CloseSplashScreen()
        {
            if (splash != null)
            {
                splash.Close();
                splash = null;
            }
        }
    }
}
