using System;

namespace Zaldato.Interfaces
{
   /// <summary>
   /// Reports the progress of one task, split into sub tasks and units of work.
   /// </summary>
   public interface IProgressMonitor
   {
      string TaskName { get; }
      void BeginTask(string name, int totalWork);
      string SubTask(string name);
      void Worked(int work);
      void internalWorked(double work);
      void Done();
      void SetCanceled(bool value);
      bool isCanceled();
   }

   /// <summary>
   /// Switches the log lines a monitor writes.
   /// </summary>
   public interface ISupportLogging
   {
      bool LoggingEnabled { get; set; }
      bool LoggingWorkedEnabled { get; set; }
   }

   /// <summary>
   /// A monitor that only logs.
   /// </summary>
   public interface INullProgressMonitor : IProgressMonitor
   {
   }

   /// <summary>
   /// A monitor shown in the shared progress bar; disposing it ends its task there.
   /// </summary>
   public interface IProgressBarMonitor : IProgressMonitor, IDisposable
   {
   }
}
