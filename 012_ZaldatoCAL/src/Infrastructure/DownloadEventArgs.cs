/*
 * Carries one download progress report: step, step count, text and two int status values, all
 * fixed by the constructor.
 */
using System;

namespace Zaldato.CAL.Infrastructure
{
   /// <summary>
   /// Data argument passed to an event handler
   /// </summary>
   public class DownloadEventArgs : EventArgs
   {
      public DownloadEventArgs(uint step, uint numberOfSteps, string description, int error, int done)
      {
         Step = step;
         NumberOfSteps = numberOfSteps;
         Description = description;
         Error = error;
         Done = done;
      }

      /// <summary>
      /// Unsigned, so a negative step cannot be passed in.
      /// </summary>
      public UInt32 Step { get; private set; }

      public UInt32 NumberOfSteps { get; private set; }

      public string Description { get; private set; }

      public int Error { get; private set; }

      public int Done { get; private set; }
   }
}
