using System;
using System.Collections.Generic;
using System.Reflection;

namespace Zaldato.CAL.TargetDevice.Utils
{
    /// <summary>
    /// Loads assemblies from given paths and hands them out again when the runtime asks for them
    /// by name (AppDomain.AssemblyResolve), so types of assemblies beside the module resolve.
    /// </summary>
    public class AssemblyResolver
    {
        private readonly List<Assembly> assemblies = new List<Assembly>();

        public AssemblyResolver()
        {
            AppDomain.CurrentDomain.AssemblyResolve += ResolveAssembly;
        }

        public void LoadAssemblyFrom(string path)
        {
            Assembly assembly = Assembly.LoadFrom(path);
            lock (assemblies)
                assemblies.Add(assembly);
        }

        private Assembly ResolveAssembly(object sender, ResolveEventArgs args)
        {
            string wanted = new AssemblyName(args.Name).Name;
            lock (assemblies)
            {
                foreach (Assembly assembly in assemblies)
                {
                    if (string.Equals(assembly.GetName().Name, wanted, StringComparison.OrdinalIgnoreCase))
                        return assembly;
                }
            }
            return null;
        }
    }
}
