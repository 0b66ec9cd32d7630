/*
 * Implements the progress monitor calls with no UI and only writes each step to the injected
 * logger at Debug level. It keeps the task name, the total work, a running worked total, and a
 * cancel flag that callers set and read back.
 */
#region Using Directives

using System;
using System.Windows;
using Zaldato.Interfaces;
using Microsoft.Practices.Composite.Logging;

#endregion

namespace Zaldato.CAL.ProgressMonitor.Monitors.ProgressBarMonitor
{
    internal class NullProgressMonitor : INullProgressMonitor
    {
        #region "Constructors"        

		public NullProgressMonitor(Microsoft.Practices.Composite.Logging.ILoggerFacade logger)
        {
			this.logger = logger;
            LoggingEnabled = true;
            LoggingWorkedEnabled = true;
        }

        #endregion

        #region "Fields"

        private Microsoft.Practices.Composite.Logging.ILoggerFacade logger;
		private int totalWork;
		private int workedValue;
		private bool canceled;
		private bool initialized;
		private bool finished;

        #endregion

        #region "Methods - Public"

		public string TaskName
		{
			get;
			set;
		}
        public bool LoggingEnabled
        {
            get;
            set;
        }
        public bool LoggingWorkedEnabled
        {
            get;
            set;
        }
        
        public void BeginTask(string name, int totalWork)
		{
			// Only the first BeginTask takes effect. Initialized is never reset, so later calls
			// are ignored for the life of the instance.
			if (!initialized)
			{
				this.TaskName = name;
				this.totalWork = totalWork;

				if (LoggingEnabled)
				{
					logger.Log(string.Format("BeginTask: {0} (Total Work:{1})", this.TaskName, this.totalWork), Category.Debug, Priority.Low);
				}
				initialized = true;
			}
		}
		
        public string SubTask(string name)
		{
			// The sub-task name appears only in this log line and is not stored; an empty string
			// is returned in every case.
			if (LoggingEnabled)
			{
                logger.Log(string.Format("Worked: {0} with the SubTask {1} (Worked {2} from Total Work {3})", this.TaskName, name, this.workedValue, this.totalWork), Category.Debug, Priority.Low);
			}


			return String.Empty;
		}
		
        public void Worked(int work)
		{
			// The total grows without any bound or check, even before BeginTask. For example,
			// Worked(30) then Worked(20) logs 50 against the total.
			workedValue += work;
			// Per-step logging needs both flags, so clearing LoggingWorkedEnabled silences only
			// the Worked lines.
			if (LoggingEnabled && LoggingWorkedEnabled)
			{
				logger.Log(String.Format("Worked: {0} (Worked {1} from Total Work {2})", this.TaskName, this.workedValue, this.totalWork), Category.Debug, Priority.Low);
			}
		}
		public void Done()
		{
			// Done only logs; later Worked or SubTask calls still run and log as before.
			if (LoggingEnabled)
			{
				logger.Log(string.Format("Done: {0} (Total Work:{1})", this.TaskName, this.totalWork), Category.Debug, Priority.Low);
			}
		}

		/// <summary>
		/// Cancellation is only recorded here; nothing in this class reacts to it, so the worker
		/// has to poll isCanceled.
		/// </summary>
		public void SetCanceled(bool value)
		{
			canceled = value;
		}

		public bool isCanceled()
		{
			return canceled;
		}

		public void internalWorked(double work)
		{
			//Can not use
		}
        #endregion
    }
}
