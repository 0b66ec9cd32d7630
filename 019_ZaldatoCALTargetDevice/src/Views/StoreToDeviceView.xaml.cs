/*
 * Code-behind for a store-to-device window that forwards its buttons to the StoreToDeviceViewModel
 * held in DataContext. Assigning Model installs a close callback unless one is already set, and
 * closing is refused while the model reports ProgressBusy.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Zaldato.CAL.Infrastructure;
using Zaldato.CAL.TargetDevice.ViewModels;

namespace Zaldato.CAL.TargetDevice.Views
{
    /// <summary>
    /// Interaktionslogik für StoreToDeviceView.xaml
    /// </summary>
    public partial class StoreToDeviceView : Window
    {
        #region member
        
        #endregion

        #region Ctor
        public StoreToDeviceView()
        {
            InitializeComponent();
            // The native window handle exists only from SourceInitialized, so the title bar
            // changes wait for it.
            SourceInitialized += (object sender, EventArgs e) =>
            {
                //hide minimize and maximize buttons
                this.HideMinimizeAndMaximizeButtons();
                this.RemoveWindowIcon();
            };
        }
        #endregion

        #region Public
        private void StoreButton_Click(object sender, RoutedEventArgs e)
        {
            Model.ExecuteFinishFunction();
        }

        public StoreToDeviceViewModel Model
        {
            get
            {
                return this.DataContext as StoreToDeviceViewModel;
            }
            set
            {
                this.DataContext = value;
                // An already assigned callback is kept; otherwise the model closes this window
                // through it.
                if (Model.DoWindowClose == null)
                    Model.DoWindowClose = () => { this.Close(); };
            }
        }


        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Also stops the Cancel button from closing the window while work is running.
            if (Model.ProgressBusy) e.Cancel = true;
        }
        #endregion

        #region Methods
        private void BackupButton_Click(object sender, RoutedEventArgs e)
        {
            Model.ExecuteBackupFunction();
        }

        /// <summary>
        /// Intentionally has no action; clicking Help does nothing.
        /// </summary>
        private void HelpButton_Click(object sender, RoutedEventArgs e)
        {

        }

        private void CanceleButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        #endregion
    }
}
