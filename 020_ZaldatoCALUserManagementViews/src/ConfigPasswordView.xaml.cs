using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Composite.Events;

namespace Zaldato.CAL.UserManagement.Views
{
    /// <summary>
    /// Interaction logic for ConfigPasswordView.xaml
    /// </summary>
    public partial class ConfigPasswordView : Window
    {
        #region C'Tor
        public ConfigPasswordView()
        {
            InitializeComponent();
        }
        #endregion C'Tor

        #region EventHandler
        /// <summary>
        /// Leaving DialogResult unset makes ShowDialog return false.
        /// </summary>
        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            // NOTE:
            // the cancel action is handled within this ButtonCancel_Click-EventHandler
            this.Close();
        }

        /// <summary>
        /// Hands the two passwords to the view model, which closes the dialog with OK when it takes them.
        /// </summary>
        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            ((ViewModels.ConfigPasswordViewModel)this.DataContext).Accept(newPasswordBox.Password, confirmPasswordBox.Password);
        }

        private void DataContext_Changed(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.DataContext != null)
            {
                // Any non-null DataContext must be a ConfigPasswordViewModel; the cast result is
                // not null-checked.
                ViewModels.ConfigPasswordViewModel cpVM = this.DataContext as ViewModels.ConfigPasswordViewModel;
                // NOTE:
                // the dialog closing with true result is handled within an anonymous action
                if (cpVM.CloseWithOK == null)
                {
                    // An existing callback is kept, so a reused view model still closes its first
                    // window. Setting DialogResult requires ShowDialog.
                    cpVM.CloseWithOK = () =>
                    {
                        this.DialogResult = true;
                        this.Close();
                    };
                }
            }
        }
        #endregion EventHandler
    }
}
