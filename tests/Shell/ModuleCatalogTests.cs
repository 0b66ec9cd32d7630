/*
 * Builds a throwaway Modules folder from the built Zaldato assemblies plus one non-module WPF
 * library, lets DirectoryModuleCatalog scan it, and checks every module name with its declared
 * dependencies. The same catalog entries then go through UnityBootstrapper.OrderByDependencies,
 * which must return each module once and place every dependency ahead of the module that names it.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Composite.UnityExtensions;
using Xunit;

namespace Zaldato.Tests.Shell
{
    public class ModuleCatalogTests
    {
        [Fact]
        public void DirectoryCatalog_FindsTheBuiltModules_AndTheBootstrapperOrdersThemByDependency()
        {
            // A Modules folder as the module parts' builds leave it, with a WPF-only library beside them.
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            // A fresh GUID in "N" form (32 hex digits, no hyphens) gives each run its own folder.
            string dir = Path.Combine(Path.GetTempPath(), "zaldato-modules-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // The test assembly itself is left out, so only the program's assemblies and the
            // toolkit are scanned.
            foreach (string file in Directory.GetFiles(bin, "Zaldato*.dll").Where(f => Path.GetFileName(f) != "Zaldato.Tests.dll")
                .Concat(new[] { Path.Combine(bin, "Xceed.Wpf.Toolkit.dll") }))
            {
                Assembly.Load(AssemblyName.GetAssemblyName(file)); // so LoadFrom hands back the copy the other tests use
                File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
            }

            var catalog = new DirectoryModuleCatalog { ModulePath = dir };
            catalog.Initialize();

            // Replace drops every "Zaldato.", so for example
            // "Zaldato.Model.Solution.SolutionModule" compares as "Model.Solution.SolutionModule".
            Func<string, string> shortName = n => n.Replace("Zaldato.", "");
            // Sorting the actual lines ordinally makes the check independent of scan order; a
            // module with no dependencies shows as a trailing "<- ".
            Assert.Equal(new[]
            {
                "CAL.About.AboutModule <- ",
                "CAL.CommunicationSettings.CommunicationSettingsModule <- Model.SolutionService.SolutionServiceModule",
                "CAL.IOConfiguration.IOConfigurationModule <- Model.SolutionService.SolutionServiceModule",
                "CAL.ModuleVersions <- ",
                "CAL.NetDevice.NetDeviceModule <- Model.SolutionService.SolutionServiceModule",
                "CAL.Output.Output.OutputModule <- ",
                "CAL.ProgressMonitor.ProgressMonitorModule <- ",
                "CAL.SolutionExplorer.SolutionExplorerModule <- Model.SolutionService.SolutionServiceModule,Model.UserRights.UserRightsModule",
                "CAL.TargetDevice.TargetDeviceModule <- Model.UserRights.UserRightsModule,Model.SolutionService.SolutionServiceModule,CAL.CommunicationSettings.CommunicationSettingsModule",
                "CAL.UserManagement.UserManagementModule <- ",
                "Model.OPCConfiguration.OPCConfigurationModule <- ",
                "Model.Solution.SolutionModule <- CAL.ProgressMonitor.ProgressMonitorModule",
                "Model.SolutionService.SolutionServiceModule <- Model.Solution.SolutionModule",
                "Model.UserRights.UserRightsModule <- ",
                "SYCONnet.Module <- ",
            }, catalog.Modules.Select(m => shortName(m.ModuleName) + " <- " + string.Join(",", m.DependsOn.Select(shortName)))
                .OrderBy(s => s, StringComparer.Ordinal));

            // Catalog (file name) order puts the CAL modules before the Model modules they depend on.
            var ordered = UnityBootstrapper.OrderByDependencies(catalog.Modules).Select(m => m.ModuleName).ToList();
            // Equal counts show the ordering neither drops nor repeats a module.
            Assert.Equal(catalog.Modules.Count(), ordered.Count);
            // For example SolutionModule depends on ProgressMonitorModule, so
            // ProgressMonitorModule's index must be the smaller one.
            foreach (ModuleInfo module in catalog.Modules)
                foreach (string dependency in module.DependsOn)
                    Assert.True(ordered.IndexOf(dependency) < ordered.IndexOf(module.ModuleName), module.ModuleName + " before " + dependency);
            // The recursive delete removes the copied assemblies together with the folder.
            Directory.Delete(dir, true);
        }
    }
}
