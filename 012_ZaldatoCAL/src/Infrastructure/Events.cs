using Microsoft.Practices.Composite.Presentation.Events;
using System;

namespace Zaldato.CAL.Infrastructure
{
   /// <summary>
   /// Payload is the type of the view that became active.
   /// </summary>
   public class ViewActivated : CompositePresentationEvent<Type>
   {
   }

   /// <summary>
   /// Fire this event when a time consuming operation starts
   /// </summary>
   public class TimeConsumingOperationBegin : CompositePresentationEvent<object>
   {
   }

   /// <summary>
   /// Fire this event when a time consuming operation is finished
   /// </summary>
   public class TimeConsumingOperationFinished : CompositePresentationEvent<object>
   {
   }

   /// <summary>
   /// Fire this event when someone wants to export the opc configuration
   /// </summary>
   public class OPCConfigurationRequestSaveStream : CompositePresentationEvent<object>
   {
   }
}
