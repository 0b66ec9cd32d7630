using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Composite.Events;

namespace Zaldato.CAL.UserManagement.Views
{
    /// <summary>
    /// Interaction logic for UserConfigView.xaml
    /// </summary>
    public partial class UserConfigView : Window
    {
        #region C'Tor
        public UserConfigView()
        {
            InitializeComponent();
        }
        #endregion C'Tor

        #region EventHandler
        /// <summary>
        /// Closes without a result, so ShowDialog returns false, the same as the Cancel action
        /// below.
        /// </summary>
        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            // NOTE:
            // the cancel action is handled within this ButtonCancel_Click-EventHandler
            this.Close();
        }

        private void DataContext_Changed(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.DataContext != null)
            {
                // Any non-null DataContext must be a UserConfigViewModel; the cast result is not
                // null-checked.
                ViewModels.UserConfigViewModel userConfigVM = this.DataContext as ViewModels.UserConfigViewModel;
                // NOTE:
                // the dialog closing with true result is handled within an anonymous action
                if (userConfigVM.CloseWithOK == null)
                {
                    // Existing callbacks are kept, so a reused view model still closes its first
                    // window. Setting DialogResult requires ShowDialog.
                    userConfigVM.CloseWithOK = () =>
                    {
                        this.DialogResult = true;
                        this.Close();
                    };
                }
                // NOTE:
                // the dialog closing with false result is handled within an anonymous action
                if (userConfigVM.Cancel == null)
                {
                    userConfigVM.Cancel = () =>
                    {
                        this.DialogResult = false;
                        this.Close();
                    };
                }
            }
        }
    }
        #endregion EventHandler
}
