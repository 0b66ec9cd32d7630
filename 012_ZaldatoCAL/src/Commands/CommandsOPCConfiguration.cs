/*
 * Holds three process-wide CompositeCommand instances, created once by static initializers. The
 * proxy returns those same instances through virtual properties, so a consumer can be given an
 * object instead of naming the static class.
 */
using Microsoft.Practices.Composite.Presentation.Commands;

namespace Zaldato.CAL.Commands
{
    public static class CommandsOPCConfiguration
    {
        public static CompositeCommand OPCDownloadCommand = new CompositeCommand();
        public static CompositeCommand OPCConfigurationCommand = new CompositeCommand();
        public static CompositeCommand ModuleVersionCommand = new CompositeCommand();
    }
    /// <summary>
    /// A class of the same name in the netDevice.Commands namespace exposes other commands; a
    /// caller's using directives decide which one binds.
    /// </summary>
    public class netDeviceCommandsProxy
    {
        public virtual CompositeCommand OPCDownloadCommand
        {
            get { return CommandsOPCConfiguration.OPCDownloadCommand; }
        }
        public virtual CompositeCommand OPCConfigurationCommand
        {
            get { return CommandsOPCConfiguration.OPCConfigurationCommand; }
        }
        public virtual CompositeCommand ModuleVersionCommand
        {
            get { return CommandsOPCConfiguration.ModuleVersionCommand; }
        }
    }
}
