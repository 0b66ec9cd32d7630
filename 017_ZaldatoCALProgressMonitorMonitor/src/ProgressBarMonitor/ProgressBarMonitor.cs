/*
 * Reports the progress of one task to a presentation model that all monitors share, passing itself
 * so the model can read the task name, the totals and the sub-task. Each monitor runs once:
 * BeginTask starts it, SubTask and Worked update it, and Done, also reached through Dispose, ends
 * it for good. Each public step forwards to a UI method that checks the initialized and finished
 * flags, updates state, logs and then notifies the model.
 */
#region Using Directives

using System;
using System.Windows;
using System.Windows.Threading;

using Zaldato.Interfaces;

using Microsoft.Practices.Composite.Logging;

#endregion

namespace Zaldato.CAL.ProgressMonitor.Monitors.ProgressBarMonitor
{
	/// <summary>
	/// Thread-safe wrapper around a shared presentation model. Every state change runs on the
	/// model's dispatcher thread; calls made on that thread hold one static lock shared by all
	/// instances, and other threads wait for the dispatcher without holding it.
	/// </summary>
	public class ProgressBarMonitor : IProgressBarMonitor, ISupportLogging
    {
        #region "Properties & Fields - Non-Public"

        ProgressBarMonitorPresentationModel model;
		ILoggerFacade logger;
		static object locker = new object();

		private string taskName;
		private bool loggingEnabled = true;
		/// <summary>
		/// Off by default, unlike loggingEnabled, so the per-step Worked lines appear only after
		/// LoggingWorkedEnabled is set to true.
		/// </summary>
		private bool loggingWorkedEnabled;
		private bool canceled;
		private bool initialized;
		private bool finished;
		
		#endregion

        #region "Constructors"        

		public ProgressBarMonitor(ProgressBarMonitorPresentationModel model, ILoggerFacade logger)
		{
			this.model = model;
			this.logger = logger;
		}

		#endregion

        #region "Methods - Non-Public"

		private void UIBeginTask(string name, int totalWork)
		{
			// Ignored once the task has started or finished, so a second BeginTask cannot reset
			// the total or restart a finished monitor.
			if (!initialized && !finished)
			{
				this.taskName = name;
				this.TotalWork = totalWork;

				if (LoggingEnabled)
				{
					logger.Log(String.Format("BeginTask: {0} (Total Work:{1})", this.TaskName, this.TotalWork), Category.Debug, Priority.Low);
				}

				// The model is told only after the fields are set, because it reads them from the
				// monitor passed in.
				model.BeginTask(this);
				initialized = true;
			}
		}
		private void UISubTask(string name)
		{
			if (initialized && !finished)
			{
                this.SubTaskName = name;

				if (LoggingEnabled)
				{
					logger.Log(String.Format("Worked: {0} with the SubTask {1} (Worked {2} from Total Work {3})", this.TaskName, this.SubTaskName, this.WorkedValue, this.TotalWork), Category.Debug, Priority.Low);
				}

				model.SubTask(this);
			}
		}
		private void UIWorked(int work)
		{
			if (initialized && !finished)
			{
				// Example: BeginTask with a total of 100, then Worked(30) and Worked(20), leaves
				// WorkedValue at 50 when the model's Worked runs; the value is not clamped to
				// TotalWork.
				WorkedValue += work;

				if (LoggingEnabled && loggingWorkedEnabled)
				{
					logger.Log(String.Format("Worked: {0} (Worked {1} from Total Work {2})", this.TaskName, this.WorkedValue, this.TotalWork), Category.Debug, Priority.Low);
				}
				model.Worked(this);
			}
		}
		private void UIDone()
		{
			if (initialized && !finished)
			{
				if (LoggingEnabled)
				{
					logger.Log(String.Format("Done: {0} (Total Work:{1})", this.TaskName, this.TotalWork), Category.Debug, Priority.Low);
				}
				// Finished is set before the model is notified, so any later step, including the
				// one from Dispose, is ignored.
				finished = true;
				model.Done(this);
			}
		}
		#endregion

        #region "Methods - Public"

        public int TotalWork   {
            get;
            private set;
        }
        
        public int WorkedValue { 
            get; 
            private set; 
        }
        public string SubTaskName
        {
            get;
            private set;
        }
        public string TaskName
        {
            get
            {
                return taskName;
            }
            // Writes take the shared lock that dispatcher-thread callers hold while running a
            // step; reads take no lock.
            set
            {
                lock (locker)
                {
                    this.taskName = value;
                }
            }
        }
        public bool LoggingEnabled
        {
            get
            {
                return loggingEnabled;
            }
            set
            {
                lock (locker)
                {
                    this.loggingEnabled = value;
                }
            }
        }
        public bool LoggingWorkedEnabled
        {
            get
            {
                return loggingWorkedEnabled;
            }
            set
            {
                lock (locker)
                {
                    this.loggingWorkedEnabled = value;
                }
            }
        }
		public void BeginTask(string name, int totalWork)
		{
			if (model.Dispatcher.CheckAccess())
			{
				lock (locker)
				{
					UIBeginTask(name, totalWork);
				}
			}
			else
			{
				// Invoke is synchronous, so it runs without locker: a UI thread waiting for locker
				// could not run the call the worker waits for.
				model.Dispatcher.Invoke(new Action<String, int>(UIBeginTask), name, totalWork);
			}

		}
		public string SubTask(string name)
		{
			if (model.Dispatcher.CheckAccess())
			{
				lock (locker)
				{
					UISubTask(name);
				}
			}
			else
			{
				model.Dispatcher.Invoke(new Action<String>(UISubTask), name);
			}
			// An empty string is returned in every case; the name is only stored and passed to the
			// model.
			return String.Empty;
		}
		public void Worked(int work)
		{
			if (model.Dispatcher.CheckAccess())
			{
				lock (locker)
				{
					UIWorked(work);
				}
			}
			else
			{
				model.Dispatcher.Invoke(new Action<int>(UIWorked), work);
			}
		}
		public void Done()
		{
			if (model.Dispatcher.CheckAccess())
			{
				lock (locker)
				{
					UIDone();
				}
			}
			else
			{
				model.Dispatcher.Invoke(new Action(UIDone));
			}
		}
		/// <summary>
		/// Cancellation is recorded only while the task is running; a value set before BeginTask or
		/// after Done is dropped.
		/// </summary>
		public void SetCanceled(bool value)
		{
			lock (locker)
			{
				if (initialized && !finished)
				{
					this.canceled = value;
				}
			}

		}
		public bool isCanceled()
		{
			// Before BeginTask this returns false; after Done it keeps the last value that was set
			// while the task was running.
			bool ret = false;
			if (initialized)
			{
				ret = canceled;
			}
			return ret;
		}
		public void internalWorked(double work)
		{
		}
		public void Dispose()
		{
			// Disposing ends the task through the same Done path, so a using block finishes it
			// with the model; disposing again, or after Done, does nothing more.
			Done();
		}
		#endregion

  }
}
