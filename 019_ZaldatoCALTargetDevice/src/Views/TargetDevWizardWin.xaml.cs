using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using Xceed.Wpf.Toolkit;
using Xceed.Wpf.Toolkit.Primitives;
using Zaldato.CAL.Infrastructure;
using Zaldato.CAL.TargetDevice.ViewModels;

namespace Zaldato.CAL.TargetDevice.Views
{
    /// <summary>
    /// Target Device view is integrated into the wizard
    /// view-model has no knowledge about the view implementation
    /// </summary>
    public partial class TargetDevWizardWin : Window
    {
        public TargetDevWizardViewModel Model 
        {
            // view-model will be assigned
            get { return DataContext as TargetDevWizardViewModel; }
            set
            {
                DataContext = value;
                if (DataContext != null)
                {
                    try
                    {
                        // The embedded view receives its own view-model, which also initializes
                        // the device assignment control.
                        this.targetDevCtrlView.Model = Model.CtrlViewModel;

                        // Device selection hides the folder chooser; any other action hides the
                        // SD-card option. Hidden keeps the layout space of the control.
                        if (Model.Action == Zaldato.CAL.TargetDevice.Utils.KindOfAction.enStore)
                        {
                            ExploreButton.Visibility = System.Windows.Visibility.Hidden;
                        }
                        else
                        {
                            SDCheckBox.Visibility = System.Windows.Visibility.Hidden;
                        }
                        // Only assigned when empty, so a delegate set earlier is kept. Setting
                        // DialogResult works only when the window was opened with ShowDialog;
                        // otherwise WPF throws.
                        if (Model.DoWindowClose == null)
                        {
                            // Keine EventSubscription im ViewModel möglich (View ist im ViewModel nicht bekannt)
                            Model.DoWindowClose = delegate()
                            {
                                this.DialogResult = true;
                                this.Close();
                            };                            
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// SDWriteCheckBox Selctes property
        /// </summary>
        public bool SDWriteChecked { get; set; }


        #region Constructor and Destructor

        /// <summary>
        /// Object constructor
        /// Add callback, for calling after presentation Framework ist intialized
        /// SourceInitialized - SourceInitialized occurs immediately after the HWnd has been created and after its size has been determined, but immediately before it is displayed. 
        /// </summary>
        public TargetDevWizardWin()
        {
            InitializeComponent();

            // Runs here because the window handle exists only from SourceInitialized on.
            this.SourceInitialized += new System.EventHandler(delegate(Object sender, System.EventArgs e)
            {
                this.HideMinimizeAndMaximizeButtons();
                this.RemoveWindowIcon();
            });
        }

        #endregion  

        #region Event handler

        /// <summary>
        /// Button Explore Click Event: open folder selection dialog and use result as configuration
        /// </summary>
        private void ExploreButton_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();
            dlg.Description = "Restore Project As";
            // The dialog starts at the model's path; only OK writes the choice back, Cancel keeps
            // the old path.
            dlg.SelectedPath = this.Model.SecondPageSelectedPath;

            System.Windows.Forms.DialogResult res = dlg.ShowDialog();
            if (res == System.Windows.Forms.DialogResult.OK)
            {
                this.Model.SecondPageSelectedPath = dlg.SelectedPath;
            }
        }

        /// <summary>
        /// Wizard Next 
        /// </summary>
        private void Wizard_Next(object sender, RoutedEventArgs e)
        {
            // NextSelected is set before CheckCanFinish is called and is never reset to false in
            // this window.
            this.Model.NextSelected = true;
            this.Model.CheckCanFinish();
        }

        /// <summary>
        /// Wizard Finish
        /// </summary>
        private void Wizard_Finish(object sender, RoutedEventArgs e)
        {
            // Nothing here closes the window; in this class only the DoWindowClose delegate sets
            // DialogResult and closes it.
            Model.ExecuteFinishFunction();
        }

        /// <summary>
        /// SD Check Box Checked
        /// </summary>
        private void SDCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Not bound to the model; callers read SDWriteChecked from the window. It stays false
            // unless the box, shown only for actions other than device selection, is checked.
            SDWriteChecked = true;
        }

        /// <summary>
        /// SD Check Box UnChecked
        /// </summary>
        private void SDCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            SDWriteChecked = false;
        }

        /// <summary>
        /// Wizard Help Event handler
        /// </summary>
        private void Wizzard_Help(object sender, RoutedEventArgs e)
        {
            // Target Device Select Wizard will not have a Help button
        }

        /// <summary>
        /// Config Driver Click Event: Start Driver Config
        /// </summary>
        private void ConfigDriver_Click(object sender, RoutedEventArgs e)
        {
            // Opened modally with this window as owner, which CenterOwner needs for placement. The
            // dialog disposes its controls when closed.
            Zaldato.CAL.TargetDevice.Views.ConfigDriverView driverConfigView = new ConfigDriverView(Zaldato.CAL.TargetDevice.Utils.DriversConfigAx.netXDriverCtrlID, "Configure netX Driver");
            driverConfigView.Owner = this;
            driverConfigView.ShowDialog();
        }

        /// <summary>
        /// Window Closing #: disallow while background working threads are busy
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Also cancels a close requested through DoWindowClose while the model is busy.
            e.Cancel = Model.ProgressBusy;
        }

        #endregion


        #region IDisposable Support

        private bool disposed = false;

        /// <summary>
        /// Object destructor: Implemention to remove eventhandler and unsubscriptions
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Destructor (dispose) implemention of the object
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Cleanup code for managed objects
                    if (this.Model != null)
                    {
                        this.Model.Dispose();
                        this.Model = null;
                    }
                }
                this.disposed = true;
            }
        }

        #endregion
    }
}
