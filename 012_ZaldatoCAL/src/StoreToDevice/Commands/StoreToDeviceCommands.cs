using Microsoft.Practices.Composite.Presentation.Commands;

namespace Zaldato.CAL.StoreToDevice.Commands
{
   /// <summary>
   /// Command(s) to packed from StoreToDevice module. The command pattern
   /// in WPF follows the idea of the routed events (e.g. tunnel/bubble
   /// triggers). Read more about this command design at
   /// http://msdn2.microsoft.com/en-us/library/system.windows.input.command.aspx
   /// 
   /// Most likely these commands are not signaled from within the Client
   /// context but fired within the PresentationModel.
   /// </summary>
   public static class StoreToDeviceCommands
   {
      public static CompositeCommand StoreToDeviceCommand = new CompositeCommand();
      public static CompositeCommand RestoreFromDeviceCommand = new CompositeCommand();
   }

   /// <summary>
   /// Instance wrapper so views can bind to the shared hubs.
   /// </summary>
   public class StoreToDeviceCommandsProxy
   {
      public virtual CompositeCommand StoreToDeviceCommand
      {
         get { return StoreToDeviceCommands.StoreToDeviceCommand; }
      }

      public virtual CompositeCommand RestoreFromDeviceCommand
      {
         get { return StoreToDeviceCommands.RestoreFromDeviceCommand; }
      }
   }
}
