/*
 * Shows one progress task at a time in a shared progress-bar view and queues the others. The
 * constructor binds the view to this model and adds it to the progress-bar region. BeginTask shows
 * a monitor's task, name, subtask and work values at once if no task is active, otherwise it
 * appends the monitor to a pending list. SubTask and Worked only update the display for the active
 * monitor. Done on the active monitor clears the display and starts the oldest pending monitor.
 * Done on any other monitor drops it from the queue.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Zaldato.CAL.Infrastructure;
using Zaldato.CAL.Infrastructure.ExtensionMethods;
using Microsoft.Practices.Composite.Regions;

namespace Zaldato.CAL.ProgressMonitor.Monitors.ProgressBarMonitor
{
  public  class ProgressBarMonitorPresentationModel : INotifyPropertyChanged
    {
        public ProgressBarMonitorPresentationModel(ProgressBarMonitorView view, IRegionManager regionManager)
        {
            this.view = view;
            this.regionManager = regionManager;

            this.view.Model = this;

            // Captures the dispatcher of the thread that constructs the model.
            this.Dispatcher = Dispatcher.CurrentDispatcher;

            this.regionManager.Regions[RegionNames.ProgressBarRegion].Add(this.view);
        }

        /// <summary>
        /// Starts the oldest queued monitor, so pending tasks run in the order they were added.
        /// </summary>
        private void ProcessPendingTasks()
        {
            if (this.pendingTasks.Count > 0)
            {
                ProgressBarMonitor monitor = this.pendingTasks.First();
                this.pendingTasks.Remove(monitor);
                this.BeginTask(monitor);
            }
        }

        private void RemoveTask(ProgressBarMonitor monitor)
        {
            if (this.pendingTasks.Contains(monitor))
            {
                this.pendingTasks.Remove(monitor);
            }
        }

        public Dispatcher Dispatcher { get ; private set; }
        
        public void BeginTask(ProgressBarMonitor monitor)
        {
            // The monitor's current values are read here. Updates it made while it was queued
            // therefore show up when it starts.
            if (this.taskInProgress == null)
            {
                this.taskInProgress = monitor;

                this.TaskName = monitor.TaskName;
                this.SubTaskName = monitor.SubTaskName;
                this.WorkedValue = monitor.WorkedValue;
                this.TotalWork = monitor.TotalWork;
                this.Visibility = Visibility.Visible;
                this.view.Refresh();
            }
            else
            {
                this.pendingTasks.Add(monitor);
            }
        }

        public void SubTask(ProgressBarMonitor monitor)
        {
            // Calls from queued or unknown monitors are ignored.
            if (monitor == this.taskInProgress)
            {
                this.SubTaskName = monitor.SubTaskName;
                this.view.Refresh();
            }
        }

        public void Worked(ProgressBarMonitor monitor)
        {
            if (monitor == this.taskInProgress)
            {
                this.WorkedValue = monitor.WorkedValue;
                this.view.Refresh();
            }
        }

        public void Done(ProgressBarMonitor monitor)
        {
            if (monitor == this.taskInProgress)
            {
                this.TaskName = string.Empty;
                this.SubTaskName = string.Empty;
                this.WorkedValue = 0;
                this.TotalWork = 0;
                // Hiding the view and clearing taskInProgress must happen before
                // ProcessPendingTasks, since BeginTask only shows a monitor when no task is
                // active.
                this.Visibility = Visibility.Hidden;

                this.view.Refresh();

                this.taskInProgress = null;

                this.ProcessPendingTasks();
            }
            else
            {
                // A monitor that is neither active nor queued is ignored.
                this.RemoveTask(monitor);
            }
        }

        private ProgressBarMonitorView view;
        private IRegionManager regionManager;

        /// <summary>
        /// Starts hidden until the first task begins.
        /// </summary>
        private Visibility visibility = Visibility.Hidden;
        public Visibility Visibility
        {
            get { return this.visibility; }
            set
            {
                // This setter and the others below raise PropertyChanged only when the value
                // actually changes.
                if (value != this.visibility)
                {
                    this.visibility = value;
                    this.OnPropertyChanged("Visibility");
                }
            }
        }

        private string taskName;
        public string TaskName
        {
            get { return this.taskName; }
            set
            {
                if (value != this.taskName)
                {
                    this.taskName = value;
                    this.OnPropertyChanged("TaskName");
                }
            }
        }

        private string subTaskName;
        public string SubTaskName
        {
            get { return this.subTaskName; }
            set
            {
                if (value != this.subTaskName)
                {
                    this.subTaskName = value;
                    this.OnPropertyChanged("SubTaskName");
                }
            }
        }

        private int totalWork;
        public int TotalWork
        {
            get { return this.totalWork; }
            set
            {
                if (value != this.totalWork)
                {
                    this.totalWork = value;
                    this.OnPropertyChanged("TotalWork");
                }
            }
        }

        private int workedValue;
        public int WorkedValue
        {
            get { return this.workedValue; }
            set
            {
                if (value != this.workedValue)
                {
                    this.workedValue = value;
                    this.OnPropertyChanged("WorkedValue");
                }
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Waiting monitors kept in arrival order; duplicates are allowed, and Remove drops only
        /// the first match.
        /// </summary>
        private List<ProgressBarMonitor> pendingTasks = new List<ProgressBarMonitor>();

        /// <summary>
        /// The monitor currently shown, or null when the view is idle.
        /// </summary>
        private ProgressBarMonitor taskInProgress;
        #endregion
    }
}
