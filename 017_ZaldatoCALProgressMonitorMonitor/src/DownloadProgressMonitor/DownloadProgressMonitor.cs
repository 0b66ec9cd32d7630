/*
 * Shows a modal download progress window and passes progress reports to it. Each start builds a
 * new view and view model, hooks two private events to them, and then blocks in ShowDialog.
 * ProgressChanged calls forward reports through one event to the view model. EndProgressMonitor
 * runs on the window's thread, reports any error, closes the window through the other event and
 * unhooks both. Start and End share the view, view model and subscriptions held in fields, so End
 * must reach the same instance whose Start is showing the dialog.
 */
#region Using Directives

using System;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

using Microsoft.Practices.Composite.Logging;
using Zaldato.CAL.Infrastructure.Interface;
using Zaldato.CAL.Infrastructure;

#endregion

namespace Zaldato.CAL.ProgressMonitor.Monitors.DownloadProgressMonitor
{
    internal class DownloadProgressMonitor : IDownloadProgressMonitor
    {
        #region "Properties & Fields - Non-Public"

        #region Events
        /// <summary>
        /// While a run is active, this is hooked to that run's view model, so reports never reach a
        /// view model from an earlier start.
        /// </summary>
        event EventHandler<DownloadEventArgs> progressChanged;
        event EventHandler hideProgress;
        #endregion
        #region Model/ViewModel
        DownloadProgressMonitorView progressView;
        DownloadProgressMonitorViewModel progressViewModel;
        #endregion
        #region Service Members
        private bool disposed;
        #endregion
        #region Logging
        ILoggerFacade logger;
        #endregion

        #endregion

        #region "Constructors"

        /// <summary>
        /// Starting as disposed makes the first InitProgressMonitor skip Dispose, which needs an
        /// existing view model to unsubscribe from.
        /// </summary>
        public DownloadProgressMonitor()
        {
            disposed = true;
            logger = null;
        }
        #endregion

        #region "Methods - Non-Public"

        void InitProgressMonitor( string title, ILoggerFacade logger = null)
        {
            // An earlier run that was never ended is unhooked first, so its view model stops
            // receiving progress and close requests.
            if(!disposed)
            {
                Dispose();
            }
            // The logger is stored so the catch blocks in Start, End and ProgressChanged can
            // report failures; without one, failures are swallowed silently.
            this.logger = logger;
            progressView = new DownloadProgressMonitorView();
            progressViewModel = new DownloadProgressMonitorViewModel();
            progressViewModel.Title = title;
            progressViewModel.Trace = logger;
            progressView.DataContext = progressViewModel;
            progressView.Owner = Application.Current.MainWindow;
            //subscribe event handler
            this.progressChanged += new EventHandler<DownloadEventArgs>(this.progressViewModel.ProgressChanged);
            //Hide UI
            this.hideProgress += new EventHandler(this.HideProgressWindow);
            // Marks the subscriptions as live, so the next start or Dispose knows it must remove
            // them.
            disposed = false;
        }

        void HideProgressWindow(object sender, EventArgs e)
        {
            progressViewModel.CloseProgressWindow();
        }

        #endregion

        #region IDownloadProgressMonitor

        /// <summary>
        /// Removing a newly created delegate works because delegates compare equal by target and
        /// method, so these lines detach the handlers added in InitProgressMonitor.
        /// </summary>
        public void Dispose()
        {
            //Unsubscribe event handler
            this.progressChanged -= new EventHandler<DownloadEventArgs>(this.progressViewModel.ProgressChanged);
            //Hide UI
            this.hideProgress -= new EventHandler(this.HideProgressWindow);
            disposed = true;
        }
        public bool StartProgressMonitor( string title, ILoggerFacade logger = null)
        {
            bool retVal = false;
            try
            {                                
                InitProgressMonitor(title, logger);
                // ShowDialog blocks this caller until the window closes, so true is returned only
                // after the dialog is gone; setup or display failures are logged and give false.
                progressView.ShowDialog();
                retVal = true;
            }
            catch (Exception ex)
            {
                if (null != this.logger)
                {
                    this.logger.Log("Progress Monitor: " + ex.Message, Category.Exception, Priority.Low);
                }
            }
            return retVal;
        }
        
        public bool EndProgressMonitor()
        {
            // The download worker ends the dialog from its own thread; the window is only touched
            // on the thread that owns it.
            if (progressView != null && !progressView.Dispatcher.CheckAccess())
                return progressView.Dispatcher.Invoke(new Func<bool>(EndProgressMonitor));
            bool retVal = false;
            try
            {
                // If the dialog is already hidden, nothing is shown or unhooked, yet true is still
                // returned; false comes only from a caught exception.
                if (progressView.IsVisible == true)
                {
                    // An empty Error string means the download succeeded; any text is shown to the
                    // user before the window closes.
                    if (progressViewModel.Error.Length != 0)
                    {
                        // Show error message in popup intermediate result
                        string msg = String.Format("{0} finished with error!\r\n{1}", progressViewModel.Title, progressViewModel.Error);
                        MessageBox.Show(msg, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    // hide progress
                    if (null != hideProgress)
                    {
                        hideProgress(this, EventArgs.Empty);
                    }
                    // Unhooking after the close request leaves the instance ready for the next
                    // StartProgressMonitor.
                    Dispose();
                }                    
                retVal = true;
            }
            catch (Exception ex)
            {
                if (null != this.logger)
                {
                    this.logger.Log("Progress Monitor: " + ex.Message, Category.Exception, Priority.Low);
                }
            }
            return retVal;
        }
        /// <summary>
        /// Re-raises the report with this monitor as sender; with no active run the event has no
        /// handler and the call does nothing.
        /// </summary>
        public void ProgressChanged(object s, DownloadEventArgs e)
        {
            try
            {
                // progress changed, notify observers
                if (null != progressChanged)
                {
                    progressChanged(this, e);
                }
            }
            catch (Exception ex)
            {
                if (null != logger)
                {
                    logger.Log("Progress Monitor: " + ex.Message, Category.Exception, Priority.Low);
                }
            }
        }
        #endregion
    }
}
