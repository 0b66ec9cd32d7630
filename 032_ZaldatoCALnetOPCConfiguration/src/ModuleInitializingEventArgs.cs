/*
 * Event data that carries one module's ModuleInfo, which is set in the constructor and read-only
 * to outside code.
 */
using System;
using Microsoft.Practices.Composite.Modularity;

namespace Zaldato.CAL.netOPCConfiguration
{
    public class ModuleInitializingEventArgs : EventArgs
    {
        public ModuleInitializingEventArgs(ModuleInfo moduleInfo)
        {
            ModuleInfo = moduleInfo;
        }

        public ModuleInfo ModuleInfo { get; private set; }
    }
}
