/*
 * Sets up the shell by taking the region manager from the container, adding five named
 * MyAvalonDockRegion instances, and loading modules from a Modules folder next to the running
 * executable. ConfigureRegions has to run before RegisterRegion or BindRegionToGui, because both
 * use the region manager that it stores.
 */
using System.IO;
using System.Diagnostics;
using Microsoft.Practices.Composite.Modularity;
using System.Windows;
using Microsoft.Practices.Composite.Presentation.Regions;
using Microsoft.Practices.Composite.Regions;
using Unity;

namespace Zaldato.CAL.netOPCConfiguration
{
    public class PrismAvalonDockBootstrapper : CustomRegionsBootstrapper
    {
        private IRegionManager regionManager;

        public void BindRegionToGui(string regionName, UIElement content)
        {
            // Throws InvalidCastException if the region with this name is not an AvalonDockRegion.
            AvalonDockRegion adregion = (AvalonDockRegion)this.regionManager.Regions[regionName];
            adregion.Bind(content);
        }

        protected override Microsoft.Practices.Composite.Presentation.Regions.RegionAdapterMappings ConfigureRegionAdapterMappings()
        {
            return base.ConfigureRegionAdapterMappings();
        }

        protected override void ConfigureRegions()
        {
            this.regionManager = Container.Resolve<IRegionManager>();

            RegisterRegion("MenuRegion");
            RegisterRegion("MainRegion");
            RegisterRegion("TabRegion");
            RegisterRegion("LogRegion");
            RegisterRegion("ProgressBarRegion");
        }

        protected override IModuleCatalog GetModuleCatalog()
        {
            // If the executable sits in folder X, modules are read from X\Modules, whatever the
            // current working directory is.
            string moduleFilePath = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
            return new DirectoryModuleCatalog() { ModulePath = Path.Combine(moduleFilePath, "Modules") };
        }

        protected void RegisterRegion(string regionName)
        {
            MyAvalonDockRegion region = new MyAvalonDockRegion();
            region.Name = regionName;
            regionManager.Regions.Add(region);
        }
    }
}
