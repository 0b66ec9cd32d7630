/*
 * Shares one static IPSettingsCommand. The proxy's virtual getter returns that same instance, so
 * handlers registered through either reach one command.
 */
using Microsoft.Practices.Composite.Presentation.Commands;

namespace Zaldato.CAL.ENDeviceConfig.Commands
{
   public static class ENDeviceConfigCommands
   {
      public static CompositeCommand IPSettingsCommand = new CompositeCommand();
   }

   public class ENDeviceConfigCommandsProxy
   {
      public virtual CompositeCommand IPSettingsCommand
      {
         get { return ENDeviceConfigCommands.IPSettingsCommand; }
      }
   }
}
