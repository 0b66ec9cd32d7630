/*
 * Turns download progress events into the bindable state of the progress window and closes that
 * window when the download reports completion. ProgressChanged receives each event and runs
 * HandleProgressBar on the application dispatcher. HandleProgressBar derives the busy text,
 * percent, waiting flag and error text, raising PropertyChanged for each. When an event reports
 * Done, CloseProgressWindow clears ProgressBusy before calling DoWindowClose, because the window
 * cancels closing while that flag is set.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using Zaldato.CAL.Infrastructure;
using Microsoft.Practices.Composite.Logging;


namespace Zaldato.CAL.ProgressMonitor.Monitors.DownloadProgressMonitor
{
	internal class DownloadProgressMonitorViewModel : INotifyPropertyChanged
	{
        public string Title { get; set; }
        public int ProgressPercent { get; set; }
        public string BusyText { get; set; }
        public bool ProgressBusy { get; set; }
        public bool WaitingState { get; set; }
        public string Error { get; set; }
        public Action DoWindowClose { get; set; }
        public ILoggerFacade Trace { get; set; }

        #region Constructor

        /// <summary>
        /// Starts in the waiting state with ProgressBusy set, so the window cannot be closed before
        /// a completion event arrives.
        /// </summary>
        public DownloadProgressMonitorViewModel()
		{
            this.WaitingState = true;
            this.BusyText = "Initialization...";
            this.ProgressBusy = true;
            this.Error = string.Empty;
            this.Title = string.Empty;
            this.ProgressPercent = 0;
            Trace = null;
        }
        #endregion Constructor
  
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Exceptions from any step, including the dispatcher call or a missing close callback, are
        /// caught and only logged when a Trace logger is set.
        /// </summary>
        public void ProgressChanged(object s, DownloadEventArgs e)
        {
            try
            {
                // Invoke blocks this caller until the display update has run at ApplicationIdle
                // priority, so the state is current before the completion check below.
                Application.Current.Dispatcher.Invoke (System.Windows.Threading.DispatcherPriority.ApplicationIdle, (Action)(() => {this.HandleProgressBar (e);}));

                if (e.Done == 1)
                {
                    // The message box appears only when the event carries a non-zero error and the
                    // error text set by HandleProgressBar is non-empty.
                    if (e.Error != 0 && this.Error.Length != 0)
                    {                        
                        string message = "" + this.Title + " finished with error!\r\n" + e.Error.ToString();
                        MessageBox.Show(message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                        Thread.Sleep(2000);
                    }
                    this.CloseProgressWindow();
                }
            }
            catch (Exception ex)
            {
                if (this.Trace != null)
                {
                    this.Trace.Log ("Progress Monitor: " + ex.Message, Category.Exception, Priority.Low);
                }
            }
        }

        /// <summary>
        /// Splits Description at each '(' and keeps the first piece as the display text. The rest
        /// are joined without their '(' characters: "Copying (a) (b)" gives "Copying " and "a) b)".
        /// </summary>
        private void HandleProgressBar(DownloadEventArgs e)
        {
            // ProgressBar String
            string displayString = string.Empty;
            string errorString = string.Empty;

            // Set Display Strings
            string[] stringArgArray = e.Description.Split(new char[] { '(' });
            for (int i = 0; i< stringArgArray.Length; ++i)
            {
                if (i == 0)
                    displayString = stringArgArray[i];
                else
                    errorString += stringArgArray[i];
            }

            // Handle Steps
            if ((e.Step == 0) && (e.Step != e.NumberOfSteps))
            {
                this.WaitingState = false;
                this.OnPropertyChanged("WaitingState");
            }
            else if (e.Step == e.NumberOfSteps)
            {
                this.WaitingState = true;
                this.OnPropertyChanged("WaitingState");
            }

            // Step 3 of 8 gives 300/8, truncated to 37. A total of 0 gives 0, and the result is
            // capped at 100.
            var tempProgrssPercent = (e.NumberOfSteps != 0) ? (int)(e.Step * 100 / e.NumberOfSteps) : 0;
            this.ProgressPercent = (tempProgrssPercent < 100) ? tempProgrssPercent : 100;
            this.OnPropertyChanged("ProgressPercent");

            if (this.WaitingState == false)
                displayString += string.Format("({0}%)", this.ProgressPercent);

            this.BusyText = displayString;
            this.OnPropertyChanged("BusyText");

            // Check for error
            if (e.Error != 0)
                errorString = string.Format("Error: {0} ({1}", e.Error, errorString);

            this.Error = errorString;
            this.OnPropertyChanged("Error");
        }

        /// <summary>
        /// ProgressBusy must be cleared before DoWindowClose runs, otherwise Window_Closing would
        /// cancel the close.
        /// </summary>
        public void CloseProgressWindow()
        {
            Thread.Sleep(1000);
            this.ProgressBusy = false;
            this.OnPropertyChanged("ProgressBusy");

            Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, (Action)(() => { this.DoWindowClose();}));
        }
    }
}
