/*
 * Backs a two-page wizard that either stores a project to a device or restores one from it. The
 * communication setting's assignment drives the target path in store mode and gates finishing. In
 * restore mode, finishing runs ProcessRestore on a BackgroundWorker, caches the returned zip
 * stream and extracts it into the chosen folder. Progress callbacks arrive off the UI thread and
 * are moved onto the dispatcher. The owning view must set DoWindowClose before finishing, and
 * Dispose must be called to drop the assignment subscription.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Composite.Presentation;
using Microsoft.Practices.Prism.ViewModel;
using DelegateCommand = Microsoft.Practices.Prism.Commands.DelegateCommand;
using Zaldato.CAL.Infrastructure.Interface;
using Zaldato.CAL.Infrastructure;
using Microsoft.Practices.Composite.Logging;
using System.IO;
using Zaldato.CAL.TargetDevice.Utils;
using System.Windows.Threading;
using Zaldato.Net.NetX;

namespace Zaldato.CAL.TargetDevice.ViewModels
{
    public class TargetDevWizardViewModel : NotificationObject, IDisposable, IDataErrorInfo
    {
        #region Members
        /// <summary>
        /// Cast with "as", so a non-ICommunicationSetting argument leaves this null and the
        /// constructor fails when it reads Assignment.
        /// </summary>
        private ICommunicationSetting _communication;
        private KindOfAction _eAction;
        private String selectedPath = string.Empty;
        private TargetDeviceCtrlViewModel _ctrlViewModel;
        /// <summary>
        /// Upload result kept so a later finish can re-extract without another upload; cleared when
        /// the assignment changes, because it belongs to the previous device.
        /// </summary>
        private Stream _zipStream; 
        /// <summary>
        /// Created once in the constructor and handed to ProcessRestore, which may call it from the
        /// worker thread.
        /// </summary>
        EventHandler<ProgressEventArgs> ProgressEventHandler;
        public int ProgressPercent { get; set; }
        public string BusyText { get; set; }
        /// <summary>
        /// Format string whose {0} receives the clamped percentage in ProgressChanged.
        /// </summary>
        public string BusyTextTemplate { get; set; }
        /// <summary>
        /// Invoked without a null check, so the view has to assign it before any finish path
        /// reaches it.
        /// </summary>
        public Action DoWindowClose { get; set; }
        /// <summary>
        /// Auto-property, so every change is followed by an explicit
        /// RaisePropertyChanged("ProgressBusy").
        /// </summary>
        public bool ProgressBusy { get; set; }
        private ILoggerFacade logger;
        DelegateCommand help;

        public string SolutionFullPath { get; private set; }

        public bool IsHelpAvailable
        {
            get { return true; }
        }

        /// <summary>
        /// Its setter raises no notification; CheckCanFinish refreshes AllowFinish after it
        /// changes.
        /// </summary>
        public bool NextSelected { get; set; }
        public bool AllowPreviousPage { get; set; }

        public string DeviceAssignment { get; set; }
        #endregion

        #region Proeprties
        /// <summary>
        /// get caption depending on action
        /// </summary>
        public string FirstPageCaption
        {
            get { return KindOfAction.enRestore == _eAction ? "Restore Project from Device" : "Select Target Device"; }
        }
        /// <summary>
        /// get caption depending on action
        /// </summary>
        public string SecondPageCaption
        {
            get { return KindOfAction.enRestore == _eAction ? "Save Project at Location" : "Store Project to Device"; }
        }

        public KindOfAction Action
        {
            get { return _eAction; }
            set
            {
                if (value != _eAction)
                {
                    _eAction = value;
                    base.RaisePropertyChanged("Action");
                }
            }
        }

        /// <summary>
        /// Needs a non-empty assignment and NextSelected; restore also needs an existing target
        /// folder, e.g. assignment "dev1", NextSelected true, missing folder → false.
        /// </summary>
        public bool AllowFinish
        {
            get
            {
                bool allow = (_communication.Assignment.Length > 0) && NextSelected;
                if (KindOfAction.enRestore == _eAction)
                    allow &= System.IO.Directory.Exists(SecondPageSelectedPath);
                return allow;
            }
        }

        /// <summary>
        /// In store mode the path just mirrors the device assignment, so editing is blocked.
        /// </summary>
        public bool IsPathReadOnly
        {
            get { return KindOfAction.enStore == _eAction; }
        }

        public string MainTitle
        {
            get { return (KindOfAction.enStore == _eAction) ? "Store To Device" : "Restore From Device"; }
        }

        public String SecondPageSelectedPath
        {
            get { return selectedPath; }
            set
            {
                if (value != selectedPath)
                {
                    selectedPath = value;
                    base.RaisePropertyChanged("SecondPageSelectedPath");
                    base.RaisePropertyChanged("AllowFinish");
                }
            }
        }

        public TargetDeviceCtrlViewModel CtrlViewModel
        {
            get { return _ctrlViewModel; }
        }

        public bool DeviceIsSelected
        {
            // False when there is no communication setting or its assignment is empty.
            get { return ((_communication == null) || (_communication.Assignment.Length == 0)? false : true); }
        }

        #endregion

        #region Ctor
        /// <summary>
        /// Action is set first because the initial path depends on it: the assignment for store,
        /// the user's Personal folder for restore.
        /// </summary>
        public TargetDevWizardViewModel(object conmmunication, 
            KindOfAction eAction, 
            ILoggerFacade logger)
        {
            _communication = conmmunication as ICommunicationSetting;
            _ctrlViewModel = new TargetDeviceCtrlViewModel(conmmunication);

            this.Action = eAction;
            this.SecondPageSelectedPath = KindOfAction.enStore == eAction ? _communication.Assignment : 
                                        Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            // Keeps this view model referenced from the communication setting until Dispose
            // removes the handler.
            _communication.AssignmentChanged += new EventHandler(communicationSetting_AssignmentChanged);
            NextSelected = false; 
            AllowPreviousPage = true;
            SolutionFullPath = string.Empty;
            _zipStream = null;
            ProgressBusy = false;
            ProgressEventHandler = new EventHandler<ProgressEventArgs>(ProgressChanged);
            this.logger = logger; 
        }
        #endregion

        #region Methods
        public void Dispose()
        {
            // A fresh delegate still unsubscribes, since delegates with the same target and method
            // compare equal.
            _communication.AssignmentChanged -= new EventHandler(communicationSetting_AssignmentChanged);
        }

        /// <summary>
        /// Lets the view force re-evaluation after changes to fields whose setters do not notify.
        /// </summary>
        public void CheckCanFinish()
        {
            RaisePropertyChanged("SecondPageSelectedPath");
            RaisePropertyChanged("AllowFinish");
        }
        /// <summary>
        /// A new device invalidates the cached upload; in store mode the path follows the new
        /// assignment.
        /// </summary>
        private void communicationSetting_AssignmentChanged(object sender, EventArgs e)
        {
            if (KindOfAction.enStore == _eAction) 
                this.SecondPageSelectedPath = _communication.Assignment;
            DeviceAssignment = _communication.Assignment;
            _zipStream = null;
            RaisePropertyChanged("AllowFinish");
            RaisePropertyChanged("DeviceIsSelected");
        }

        /// <summary>
        /// Store mode only closes the window; no transfer happens here.
        /// </summary>
        public void ExecuteFinishFunction()
        {
            if (KindOfAction.enRestore == _eAction)
            {
                ExecuteRestore();
            }
            else
                DoWindowClose();
        }

        public void ExecuteRestore()
        {
            if (null != _zipStream)
            {
                // A stream cached from an earlier upload is extracted again without contacting the
                // device.
                if (ExtractStreamTo(_zipStream, SecondPageSelectedPath))
                {
                    DoWindowClose();
                }
            }
            else
            {
                // Catches only failures while wiring and starting the worker; an exception inside
                // DoWork leaves _zipStream null, so the completion handler reports that nothing
                // was uploaded.
                try
                {
                    using (BackgroundWorker worker = new BackgroundWorker())
                    {
                        worker.DoWork += (object o, DoWorkEventArgs ea) =>
                            {
                                // Runs on a worker thread, so progress callbacks raised during the
                                // upload are not on the UI thread.
                                _zipStream = Processes.ProcessRestore(_communication.Assignment, ProgressEventHandler);
                            };

                        // Raised through the synchronization context captured at RunWorkerAsync,
                        // so message boxes and notifications here run on the UI thread when
                        // started from it.
                        worker.RunWorkerCompleted += (object o, RunWorkerCompletedEventArgs ea) =>
                            {
                                ProgressBusy = false;
                                RaisePropertyChanged("ProgressBusy");
                                if (_zipStream == null)
                                {
                                    MessageBox.Show("No Solution could be uploaded from device!", "Upload", MessageBoxButton.OK, MessageBoxImage.Information);
                                    AllowPreviousPage = true;
                                    RaisePropertyChanged("AllowPreviousPage");
                                    return;
                                }
                                // First extract the data from the Zip-Package
                                if (ExtractStreamTo(_zipStream, SecondPageSelectedPath))
                                {
                                    DoWindowClose();
                                }
                            };

                        // The template and busy state are set before starting, so the first
                        // progress callback already has a format string.
                        BusyTextTemplate = "Uploading solution...({0}%)";
                        ProgressBusy = true;
                        RaisePropertyChanged("ProgressBusy");
                        BusyText = "Uploading solution...";
                        RaisePropertyChanged("BusyText");
                        worker.RunWorkerAsync();
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, "Error", MessageBoxButton.OK);
                    logger.Log(e.Message, Microsoft.Practices.Composite.Logging.Category.Exception, Microsoft.Practices.Composite.Logging.Priority.High);
                }
            }
        }

        /// <summary>
        /// Returns true only after a solution path is extracted; null stream, empty folder, invalid
        /// package, declined replacement or an empty result give false. Declining disables the
        /// Previous page, while an empty result re-enables it.
        /// </summary>
        private bool ExtractStreamTo(Stream zipStream, string targetDir)
        {
            bool ok = true;
            if ((null == zipStream) || (targetDir.Length == 0)) return false;
            // First extract the data from the Zip-Package 
            if (!ZipHelper.CheckPackageStream(zipStream))
            {
                MessageBox.Show("The uploaded file can not be extracted,\nthe data may be corrupt!", "Extracting of data", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            // check upload dir for existing solution files
            if (ZipHelper.DirectoryHasSolutionFiles(zipStream, targetDir))
            {
                MessageBoxResult dlgResult = MessageBox.Show(
                    "Destination folder already contains a Solution!\nWould you like to replace the existing Solution?",
                    "Confirm Solution Replacement", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (dlgResult != MessageBoxResult.Yes)
                {
                    AllowPreviousPage = false;
                    RaisePropertyChanged("AllowPreviousPage");
                    return false;
                }
            }
            // An empty returned path signals that nothing usable was extracted.
            SolutionFullPath = ZipHelper.ExtractSolutionPackageFromStream(zipStream, targetDir);
            if (SolutionFullPath.Length == 0)
            {
                MessageBox.Show("No Solution could be extracted from upload data!", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                AllowPreviousPage = true;
                RaisePropertyChanged("AllowPreviousPage");
                return false;
            }
            return ok;
        }

        public DelegateCommand ExecuteHelp
        {
            get
            {
                // Created on first access and reused afterwards.
                return help ?? (help = new DelegateCommand(ExecuteHelpShow));
            }
        }

        private void ExecuteHelpShow()
        {
            HelpProvider.ShowHelp("1032");
        }
        #endregion

        #region IDataErrorInfo Members
        /// <summary>
        /// Only SecondPageSelectedPath is validated, and only in restore mode; null means no error.
        /// </summary>
        string IDataErrorInfo.this[string propertyName]
        {
            get
            {
                if ((propertyName == "SecondPageSelectedPath") && (_eAction == KindOfAction.enRestore) && (!Directory.Exists(SecondPageSelectedPath)))
                {
                    return "Please select any valid path!";
                }
                return null;
            }
        }

        /// <summary>
        /// Checks the folder whatever the action is.
        /// </summary>
        string IDataErrorInfo.Error
        {
            get
            {
                if (!Directory.Exists(SecondPageSelectedPath))
                {
                    return "Please select any valid path!";
                }
                return null;
            }
        }
        #endregion

        #region Utility methods
        /// <summary>
        /// Dispatcher.Invoke is synchronous, so the worker waits until the UI has applied the
        /// update. Example: Step 3 of MaxStep 12 → 300/12 = 25 → "Uploading solution...(25%)";
        /// integer division truncates 1 of 3 to 33, and Step 13 of 12 gives 108, clamped to 100.
        /// </summary>
        private void ProgressChanged(object s, ProgressEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(DispatcherPriority.ApplicationIdle,
                (Action)(() =>
                {
                    int progress = (int)((e.Step * 100)/e.MaxStep);
                    ProgressPercent = (progress < 100) ? progress : 100;
                    RaisePropertyChanged("ProgressPercent");
                    BusyText = string.Format(BusyTextTemplate, ProgressPercent);
                    RaisePropertyChanged("BusyText");
                }));
        }
        #endregion
    }
}
