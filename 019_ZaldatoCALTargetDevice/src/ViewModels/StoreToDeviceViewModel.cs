/*
 * Drives a dialog that stores a byte array of solution data to a device and can then write it to
 * the device's SD card, showing progress in the bound view. ExecuteFinishFunction chains three
 * BackgroundWorkers: the store, the optional SD write, and a short finish step that clears the
 * busy state and closes the window through DoWindowClose. The store reports real progress through
 * ProgressChanged. The SD write reports none, so a 100 ms timer feeds estimated progress into the
 * same method. IDataErrorInfo checks whether the SD card is available and whether the data fits
 * the size limit.
 */
using System;
using Microsoft.Practices.Composite.Presentation;
using Microsoft.Practices.Prism.ViewModel;
using DelegateCommand = Microsoft.Practices.Prism.Commands.DelegateCommand;
using System.ComponentModel;
using Zaldato.CAL.TargetDevice.Utils;
using Zaldato.CAL.Infrastructure;
using System.Windows.Threading;
using System.Windows;
using Microsoft.Practices.Composite.Logging;
using System.Timers;

namespace Zaldato.CAL.TargetDevice.ViewModels
{
    /// <summary>
    /// The auto-properties raise no notifications themselves; each change the view must see is
    /// followed by an explicit RaisePropertyChanged call.
    /// </summary>
    public class StoreToDeviceViewModel : NotificationObject, IDataErrorInfo
    {
        private byte[] _storeData;
        public bool SDWriteChecked { get; set; }
        public string DeviceAssignment { get; set; }
        public int ProgressPercent { get; set; }
        public bool ProgressBusy { get; set; }
        public Action DoWindowClose { get; set; }
        public string BusyText { get; set; }
        public string BusyTextTemplate { get; set; }
        public double DataSize { get; set; }
        /// <summary>
        /// Upper size limit in MB; it is public, static and writable, so one value holds for every
        /// instance.
        /// </summary>
        public static double maxLen = 12.0;

        private ILoggerFacade logger;

        public bool DataSizeAllowed
        {
            get
            {
                // Missing or empty data (size 0) is rejected, as is anything over maxLen; for
                // example, 12.00 MB passes and 12.01 MB does not.
                return DataSize > 0 && DataSize <= maxLen;
            }
        }

        public string DataSizeText
        {
            get
            {
                return string.Format("Data to be stored: {0:F2} MB", DataSize);
            }
        }

        /// <summary>
        /// The field is static, so one timer is shared by all instances of the view model.
        /// </summary>
        private static System.Timers.Timer sdWriteTimer;
        private uint maxSDTime;
        private uint currentTicks;
        
        public bool IsHelpAvailable
        {
            get
            {
                return true;
            }
        }

        string IDataErrorInfo.this[string propertyName]
        {
            get
            {
                // This getter has a side effect: if the SD option is checked but no card is
                // readable, it unchecks the option and raises the change before returning the
                // message, so the view clears the box itself.
                if (propertyName == "SDWriteChecked")
                {
                    if (this.SDWriteChecked && !this.CanSelectSDCard())
                    {
                        this.SDWriteChecked = false;
                        RaisePropertyChanged("SDWriteChecked");
                        return "SD card is not present or not readable!";
                    }
                }
                else if (propertyName == "DataSizeText")
                {
                    if (!this.DataSizeAllowed)
                    {
                        return string.Format("Data to be stored is too large! ( > {0:F2} MB)", maxLen);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Reports the same two conditions as the indexer, SD card first, but leaves SDWriteChecked
        /// unchanged.
        /// </summary>
        string IDataErrorInfo.Error
        {
            get
            {
                if (this.SDWriteChecked && !this.CanSelectSDCard())
                {
                    return "SD card is not present or not readable!";
                }
                else if (!this.DataSizeAllowed)
                {
                    return string.Format("Data to be stored is too large! ( > {0:F2} MB)", maxLen);
                }
                return null;
            }
        }

        private void ProgressChanged(object s, Zaldato.Net.NetX.ProgressEventArgs e)
        {
            // Invoke blocks the calling worker or timer thread until the UI dispatcher has applied
            // the update at idle priority, so the bound properties change on the UI thread.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.ApplicationIdle, new Action(
               delegate()
               {
                   // The integer percentage is capped at 100 because timer ticks can run past the
                   // estimate; for example, Step 4600 of MaxStep 4500 gives 102, which is shown as
                   // 100.
                   int percent = (int)(e.Step * 100 / e.MaxStep);
                   this.ProgressPercent = percent < 100 ? percent : 100;
                   RaisePropertyChanged("ProgressPercent");
                   // BusyTextTemplate has a {0} placeholder that receives the percentage, for
                   // example "Storing Solution...(37%)".
                   this.BusyText = string.Format(this.BusyTextTemplate, this.ProgressPercent);
                   RaisePropertyChanged("BusyText");
               }
               ));
        }

        private void SDProgressChanged(object source, ElapsedEventArgs e)
        {
            // Runs on a timer thread every 100 ms. Adding the interval each time makes
            // currentTicks the elapsed milliseconds of the SD write, and maxSDTime is the scale
            // for the percentage.
            currentTicks += (uint)sdWriteTimer.Interval;

            // Make args
            Zaldato.Net.NetX.ProgressEventArgs eventArgs = new Zaldato.Net.NetX.ProgressEventArgs(currentTicks, maxSDTime, 0, 0, System.IntPtr.Zero);

            // Call function
            ProgressChanged(source, eventArgs);
        }


        public StoreToDeviceViewModel(string deviceAssignment, byte[] storeData, ILoggerFacade logger)
        {
            _storeData = storeData;
            this.DeviceAssignment = deviceAssignment;
            this.SDWriteChecked = true;
            RaisePropertyChanged("SDWriteChecked");
            // For example, 6,291,456 bytes gives 6.00 MB. Null data leaves the size at 0, which
            // then fails DataSizeAllowed.
            this.DataSize = (_storeData != null) ? _storeData.Length / 1048576.0 : 0; //1024x1024
            RaisePropertyChanged("DataSizeText");
            this.BusyText = string.Empty;
            // This handler is passed to the store process, so its progress callbacks arrive in
            // ProgressChanged.
            ProgressEventHandler = new EventHandler<Net.NetX.ProgressEventArgs>(ProgressChanged);
            this.logger = logger;
        }

        public bool CanSelectSDCard()
        {
            // Called on every validation read, so the device in DeviceAssignment is checked again
            // each time the view asks for errors.
            return Processes.CheckSDCardAvailable(DeviceAssignment, logger);
        }

        private void StartSDWriteTimer(uint timeout)
        {
            // The estimate is the store time plus that time divided by the data size in MB; for
            // example, a 4500 ms store of 3 MB gives 4500 + 1500 = 6000 ms.
            maxSDTime = timeout + (uint)(1.0 * timeout / DataSize);

            // The interval given here is replaced by the 100 ms tick below. The counters are reset
            // before EndInit, so the first tick counts from zero.
            sdWriteTimer = new System.Timers.Timer(maxSDTime);
            sdWriteTimer.BeginInit();
            // Hook up the Elapsed event for the timer.
            sdWriteTimer.Elapsed += new ElapsedEventHandler(SDProgressChanged);
            sdWriteTimer.Interval = 100;
            sdWriteTimer.Enabled = true;
            ProgressPercent = 0;
            currentTicks = 0;
            RaisePropertyChanged("ProgressPercent");
            sdWriteTimer.EndInit();
        }

        private void StopSDWriteTimer()
        {
            if (sdWriteTimer != null)
            {
                sdWriteTimer.Enabled = false;
                sdWriteTimer.Close();
            }
            // Forces the display to 100% when the SD write ends, however much of the estimate had
            // elapsed.
            ProgressChanged(this, new Zaldato.Net.NetX.ProgressEventArgs(100, 100, 0, 0, System.IntPtr.Zero));
        }
        
        private EventHandler<Zaldato.Net.NetX.ProgressEventArgs> ProgressEventHandler;
        /// <summary>
        /// DoWindowClose must be set before this is called, because both the finish path and the
        /// error path invoke it. ret is shared by all the worker closures: the store result decides
        /// whether the SD write runs, and the SD write then overwrites it.
        /// </summary>
        public void ExecuteFinishFunction()
        {
            try
            {
                bool ret = true;
                BackgroundWorker worker = new BackgroundWorker();
                BackgroundWorker workerBackup = new BackgroundWorker();
                BackgroundWorker workerFinish = new BackgroundWorker();

                //Store the time
                long startStoreTicks = System.DateTime.Now.Ticks;
                // DateTime ticks are 100 ns units, so dividing by 10000 later gives milliseconds;
                // for example, 45,000,000 ticks is 4500 ms.
                long endStoreTicks = startStoreTicks;
                long storeTime = 0; // milliseconds

                worker.DoWork += delegate(object o, DoWorkEventArgs ea)
                {
                    ret = Processes.ProcessStore(_storeData, this.DeviceAssignment, ProgressEventHandler);
                };

                workerBackup.DoWork += delegate(object o, DoWorkEventArgs ea)
                {
                    ret = Processes.ProcessWriteToSDCard(this.DeviceAssignment, logger);
                };

                workerFinish.DoWork += delegate(object o, DoWorkEventArgs ea)
                {
                    // The one-second pause keeps the final text visible before ProgressBusy is
                    // cleared and the window closes.
                    System.Threading.Thread.Sleep(1000);
                    this.ProgressBusy = false;
                    RaisePropertyChanged("ProgressBusy");
                };

                // If the store was started from the UI thread, this handler and the later
                // completion handlers run on it, so the message boxes and the next RunWorkerAsync
                // calls happen there.
                worker.RunWorkerCompleted += delegate(object o, RunWorkerCompletedEventArgs ea)
                {
                    endStoreTicks = System.DateTime.Now.Ticks;
                    // An exception thrown inside ProcessStore is caught by the worker and arrives
                    // here as Error, so it counts as a failed store.
                    if (ea.Error != null)
                    {
                        ret = false;
                    }
                    // The SD write runs only after a successful store with the option checked, and
                    // the measured store time seeds its progress estimate.
                    if (this.SDWriteChecked && ret)
                    {
                        this.BusyTextTemplate = "Writing to SD Card...({0}%)";
                        storeTime = (endStoreTicks - startStoreTicks) / 10000;
                        this.StartSDWriteTimer((uint)storeTime);
                        workerBackup.RunWorkerAsync();
                    }
                    else
                    {
                        this.BusyText = (ret == true) ? "Finish...(100%)" : "Error";
                        RaisePropertyChanged("BusyText");
                        if (!ret)
                        {
                            MessageBox.Show("An error occured while storing the Solution!\nThe store to device failed!",
                                                            "Storing of the Solution", MessageBoxButton.OK, MessageBoxImage.Hand);
                        }
                        workerFinish.RunWorkerAsync();
                    }
                };

                // Every path ends in workerFinish, so the window closes after both success and
                // failure.
                workerBackup.RunWorkerCompleted += delegate(object o, RunWorkerCompletedEventArgs ea)
                {
                    StopSDWriteTimer();
                    if (ea.Error != null)
                    {
                        ret = false;
                    }
                    this.BusyText = (ret == true) ? "Finish...(100%)" : "Error";
                    RaisePropertyChanged("BusyText");
                    if (!ret)
                    {
                        MessageBox.Show("An error occured while writing to SD Card!",
                                                     "Writing to SD Card", MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                    workerFinish.RunWorkerAsync();
                };
                workerFinish.RunWorkerCompleted += delegate(object o, RunWorkerCompletedEventArgs ea)
                {
                    this.DoWindowClose.Invoke();
                };

                this.BusyTextTemplate = "Storing Solution...({0}%)";
                this.ProgressBusy = true;
                RaisePropertyChanged("ProgressBusy");
                this.BusyText = "Storing Solution...";
                RaisePropertyChanged("BusyText");
                worker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                // Only exceptions thrown while setting up and starting the first worker land here;
                // errors inside the workers are handled in their completion handlers.
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK);
                this.DoWindowClose.Invoke();
            }
        }

        /// <summary>
        /// Writes to the SD card only, using a fixed 18000 ms base for the progress estimate.
        /// Unlike ExecuteFinishFunction, it clears ProgressBusy itself and leaves the window open.
        /// It does nothing when SDWriteChecked is false.
        /// </summary>
        public void ExecuteBackupFunction()
        {
            try
            {
                bool ret = true;
                BackgroundWorker worker = new BackgroundWorker();
                worker.DoWork += delegate(object o, DoWorkEventArgs ea)
                {
                    ret = Processes.ProcessWriteToSDCard(this.DeviceAssignment, logger);
                };

                worker.RunWorkerCompleted += delegate(object o, RunWorkerCompletedEventArgs ea)
                {
                    StopSDWriteTimer();
                    if (ea.Error != null)
                    {
                        ret = false;
                    }
                    this.BusyText = (ret == true) ? "Finish...(100%)" : "Error";
                    RaisePropertyChanged("BusyText");
                    if (!ret)
                    {
                        MessageBox.Show("An error occured while writing to SD Card!",
                                                     "Writing to SD Card", MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                    this.ProgressBusy = false;
                    RaisePropertyChanged("ProgressBusy");
                };

                if (this.SDWriteChecked)
                {
                    this.StartSDWriteTimer(18000);
                    this.BusyTextTemplate = "Writing to SD Card...({0}%)";
                    this.ProgressBusy = true;
                    RaisePropertyChanged("ProgressBusy");
                    this.BusyText = "Writing to SD Card...";
                    RaisePropertyChanged("BusyText");
                    worker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK);
                this.DoWindowClose.Invoke();
            }
        }

        private DelegateCommand help;
        public DelegateCommand ExecuteHelp
        {
            get
            {
                // The command is created on first access and cached in help, so the view binds to
                // the same instance each time.
                return help = help ?? (new DelegateCommand(delegate()
                {
                    HelpProvider.ShowHelp("1031");
                }));
            }
        }
    }
}
