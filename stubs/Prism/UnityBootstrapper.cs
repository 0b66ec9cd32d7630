// Stand-in for Prism v2 (Composite Application Library): UnityBootstrapper, which creates the
// container, the shell and the regions' services, reads the module catalog and initialises the
// modules in dependency order.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Logging;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Composite.Presentation.Regions;
using Microsoft.Practices.Composite.Regions;
using Unity;
using Unity.Lifetime;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Zaldato.Tests")]

namespace Microsoft.Practices.Composite.UnityExtensions
{
    public abstract class UnityBootstrapper
    {
        private readonly ILoggerFacade defaultLogger = new TraceLogger();
        private ILoggerFacade logger;

        public IUnityContainer Container { get; private set; }

        /// <summary>The logger the bootstrapper uses and registers; a subclass may supply its own.</summary>
        protected virtual ILoggerFacade LoggerFacade
        {
            get { return defaultLogger; }
        }

        /// <summary>
        /// Creates the logger and the container, registers the framework services (the container,
        /// ILoggerFacade, IEventAggregator, IRegionManager, RegionAdapterMappings, IModuleCatalog),
        /// then calls ConfigureContainer, ConfigureRegionAdapterMappings, CreateShell and
        /// InitializeModules.
        /// </summary>
        public void Run()
        {
            logger = LoggerFacade;
            if (logger == null)
                throw new InvalidOperationException("UnityBootstrapper: LoggerFacade returned null.");

            logger.Log("Creating Unity container", Category.Debug, Priority.Low);
            Container = CreateContainer();
            if (Container == null)
                throw new InvalidOperationException("UnityBootstrapper: CreateContainer returned null.");

            IModuleCatalog catalog = GetModuleCatalog();
            if (catalog == null)
                throw new InvalidOperationException("UnityBootstrapper: GetModuleCatalog returned null.");

            Container.RegisterInstance<IUnityContainer>(Container);
            Container.RegisterInstance<ILoggerFacade>(logger);
            Container.RegisterType<IEventAggregator, EventAggregator>(new ContainerControlledLifetimeManager());
            Container.RegisterType<IRegionManager, RegionManager>(new ContainerControlledLifetimeManager());
            Container.RegisterType<RegionAdapterMappings>(new ContainerControlledLifetimeManager());
            Container.RegisterInstance<IModuleCatalog>(catalog);

            logger.Log("Configuring container", Category.Debug, Priority.Low);
            ConfigureContainer();

            logger.Log("Configuring region adapters", Category.Debug, Priority.Low);
            ConfigureRegionAdapterMappings();

            logger.Log("Creating shell", Category.Debug, Priority.Low);
            CreateShell();

            logger.Log("Initializing modules", Category.Debug, Priority.Low);
            InitializeModules();

            logger.Log("Bootstrapper sequence completed", Category.Debug, Priority.Low);
        }

        protected virtual IUnityContainer CreateContainer()
        {
            return new UnityContainer();
        }

        /// <summary>Called after the framework services are registered; add registrations here.</summary>
        protected virtual void ConfigureContainer()
        {
        }

        protected virtual RegionAdapterMappings ConfigureRegionAdapterMappings()
        {
            return Container.Resolve<RegionAdapterMappings>();
        }

        /// <summary>The catalog the modules are read from; this default one is empty.</summary>
        protected virtual IModuleCatalog GetModuleCatalog()
        {
            return new ModuleCatalog();
        }

        protected abstract DependencyObject CreateShell();

        /// <summary>
        /// Loads the catalog, orders its modules so that each follows the modules it depends on,
        /// and initialises each not yet initialised module: resolves its type through the container,
        /// calls Initialize and sets its State to Initialized.
        /// </summary>
        protected virtual void InitializeModules()
        {
            IModuleCatalog catalog = Container.Resolve<IModuleCatalog>();
            catalog.Initialize();

            foreach (ModuleInfo info in OrderByDependencies(catalog.Modules))
            {
                if (info.State == ModuleState.Initialized)
                    continue;

                Type moduleType = Type.GetType(info.ModuleType, false);
                if (moduleType == null)
                    throw new InvalidOperationException("Module '" + info.ModuleName + "': type '" + info.ModuleType + "' cannot be loaded.");

                OnModuleInitializing(info);
                info.State = ModuleState.Initializing;
                try
                {
                    var module = (IModule)Container.Resolve(moduleType);
                    module.Initialize();
                }
                catch (Exception e)
                {
                    logger.Log("Module '" + info.ModuleName + "' failed to initialize: " + e, Category.Exception, Priority.High);
                    throw;
                }
                info.State = ModuleState.Initialized;
                logger.Log("Module '" + info.ModuleName + "' initialized", Category.Info, Priority.Low);
            }
        }

        /// <summary>Called before each module is initialised (the shell's splash shows which).</summary>
        protected virtual void OnModuleInitializing(ModuleInfo moduleInfo)
        {
        }

        /// <summary>
        /// Catalog order, except that each module comes after the modules it depends on. A
        /// dependency on a module missing from the catalog, a cycle, or two modules of one name throw.
        /// </summary>
        internal static List<ModuleInfo> OrderByDependencies(IEnumerable<ModuleInfo> modules)
        {
            var byName = new Dictionary<string, ModuleInfo>();
            foreach (ModuleInfo info in modules)
            {
                if (byName.ContainsKey(info.ModuleName))
                    throw new InvalidOperationException("Two modules in the catalog are named '" + info.ModuleName + "'.");
                byName.Add(info.ModuleName, info);
            }

            var ordered = new List<ModuleInfo>();
            var done = new HashSet<ModuleInfo>();
            var path = new List<ModuleInfo>();
            foreach (ModuleInfo info in modules)
                Visit(info, byName, done, path, ordered);
            return ordered;
        }

        private static void Visit(ModuleInfo info, Dictionary<string, ModuleInfo> byName, HashSet<ModuleInfo> done,
                                  List<ModuleInfo> path, List<ModuleInfo> ordered)
        {
            if (done.Contains(info))
                return;
            if (path.Contains(info))
                throw new InvalidOperationException("Cyclic module dependency: "
                    + string.Join(" -> ", path.SkipWhile(m => m != info).Select(m => m.ModuleName)) + " -> " + info.ModuleName + ".");

            path.Add(info);
            foreach (string dependency in info.DependsOn)
            {
                ModuleInfo required;
                if (!byName.TryGetValue(dependency, out required))
                    throw new InvalidOperationException("Module '" + info.ModuleName + "' depends on module '" + dependency + "', which is not in the catalog.");
                Visit(required, byName, done, path, ordered);
            }
            path.RemoveAt(path.Count - 1);

            done.Add(info);
            ordered.Add(info);
        }
    }
}
