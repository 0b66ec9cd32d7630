// Stand-in for Prism v2 (Composite Application Library): modularity (IModule, module attributes,
// ModuleInfo, ModuleCatalog, DirectoryModuleCatalog).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Microsoft.Practices.Composite.Modularity
{
    public interface IModule
    {
        void Initialize();
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ModuleAttribute : Attribute
    {
        public string ModuleName { get; set; }
    }

    /// <summary>
    /// Names a module (by its ModuleName) that must be initialised before this one.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ModuleDependencyAttribute : Attribute
    {
        public ModuleDependencyAttribute(string moduleName)
        {
            ModuleName = moduleName;
        }

        public string ModuleName { get; private set; }
    }

    public enum ModuleState
    {
        NotStarted,
        Initializing,
        Initialized
    }

    public class ModuleInfo
    {
        private readonly Collection<string> dependsOn = new Collection<string>();

        public string ModuleName { get; set; }

        /// <summary>The assembly-qualified name of the module's type.</summary>
        public string ModuleType { get; set; }

        /// <summary>Names of the modules that must be initialised first.</summary>
        public Collection<string> DependsOn
        {
            get { return dependsOn; }
        }

        public ModuleState State { get; set; }
    }

    public interface IModuleCatalog
    {
        IEnumerable<ModuleInfo> Modules { get; }

        /// <summary>Loads the catalog's entries (once).</summary>
        void Initialize();
    }

    /// <summary>
    /// A catalog of modules; this base holds none. Subclasses fill Items in InnerLoad.
    /// </summary>
    public class ModuleCatalog : IModuleCatalog
    {
        private readonly List<ModuleInfo> items = new List<ModuleInfo>();
        private bool loaded;

        public IEnumerable<ModuleInfo> Modules
        {
            get { return items; }
        }

        protected IList<ModuleInfo> Items
        {
            get { return items; }
        }

        public void Initialize()
        {
            if (loaded)
                return;
            InnerLoad();
            loaded = true;
        }

        protected virtual void InnerLoad()
        {
        }
    }

    /// <summary>
    /// Finds the modules in the *.dll files of ModulePath: every public, non-abstract class that
    /// implements IModule, named by its [Module] attribute (else by its type name), with the
    /// dependencies its [ModuleDependency] attributes name.
    /// The assemblies are loaded with LoadFrom; an AssemblyResolve handler hands them out by name,
    /// so Type.GetType("Type, Assembly") finds their types (ModuleInfo.ModuleType among them).
    /// </summary>
    public class DirectoryModuleCatalog : ModuleCatalog
    {
        private readonly List<Assembly> assemblies = new List<Assembly>();

        public string ModulePath { get; set; }

        protected override void InnerLoad()
        {
            if (string.IsNullOrEmpty(ModulePath))
                throw new InvalidOperationException("DirectoryModuleCatalog: ModulePath is not set.");
            if (!Directory.Exists(ModulePath))
                throw new InvalidOperationException("DirectoryModuleCatalog: the module directory '" + ModulePath + "' was not found.");

            AppDomain.CurrentDomain.AssemblyResolve += ResolveLoadedAssembly;

            // Ordinal name order, so the order is the same on every file system.
            foreach (string file in Directory.GetFiles(ModulePath, "*.dll").OrderBy(f => Path.GetFileName(f), StringComparer.OrdinalIgnoreCase))
            {
                Assembly assembly;
                try
                {
                    assembly = Assembly.LoadFrom(file);
                }
                catch (BadImageFormatException)
                {
                    continue; // native DLL, not an assembly
                }
                catch (FileLoadException)
                {
                    continue;
                }
                lock (assemblies)
                    assemblies.Add(assembly);

                Type[] types;
                try
                {
                    types = assembly.GetExportedTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    // Some types need an assembly that isn't there (e.g. WPF under Mono): the
                    // modules are looked for among the types that did load.
                    types = e.Types.Where(t => t != null).ToArray();
                }
                catch (Exception e)
                {
                    throw new InvalidOperationException("DirectoryModuleCatalog: cannot read the types of '" + file + "': " + e.Message, e);
                }

                foreach (Type type in types.Where(IsModuleType))
                    Items.Add(CreateModuleInfo(type));
            }
        }

        private static bool IsModuleType(Type type)
        {
            try
            {
                return type.IsClass && !type.IsAbstract && typeof(IModule).IsAssignableFrom(type);
            }
            catch (TypeLoadException)
            {
                return false; // a field or base type needs an assembly that isn't there (e.g. WPF under Mono)
            }
        }

        private Assembly ResolveLoadedAssembly(object sender, ResolveEventArgs args)
        {
            var wanted = new AssemblyName(args.Name);
            lock (assemblies)
            {
                foreach (Assembly assembly in assemblies)
                {
                    AssemblyName name = assembly.GetName();
                    if (string.Equals(name.Name, wanted.Name, StringComparison.OrdinalIgnoreCase)
                        && (wanted.Version == null || wanted.Version == name.Version))
                        return assembly;
                }
            }
            return null;
        }

        private static ModuleInfo CreateModuleInfo(Type type)
        {
            var moduleAttribute = (ModuleAttribute)Attribute.GetCustomAttribute(type, typeof(ModuleAttribute));
            var info = new ModuleInfo
            {
                ModuleName = moduleAttribute != null && moduleAttribute.ModuleName != null ? moduleAttribute.ModuleName : type.Name,
                ModuleType = type.AssemblyQualifiedName
            };
            foreach (ModuleDependencyAttribute dependency in Attribute.GetCustomAttributes(type, typeof(ModuleDependencyAttribute)))
                info.DependsOn.Add(dependency.ModuleName);
            return info;
        }
    }
}
