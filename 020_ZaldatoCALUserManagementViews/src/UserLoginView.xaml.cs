/*
 * Login dialog that sizes itself from its view model's first-start flag when a data context
 * arrives, and closes with a true dialog result when the view model invokes the close action this
 * window installs; Cancel closes without setting a result.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Composite.Events;

namespace Zaldato.CAL.UserManagement.Views
{
    /// <summary>
    /// Interaction logic for UserLoginView.xaml
    /// </summary>
    public partial class UserLoginView : Window
    {
        #region private Members
        /// <summary>
        /// Window heights applied in DataContext_Changed, the taller one when the view model
        /// reports a first start.
        /// </summary>
        private static int firstStartHeight = 232;
        private static int defaultHeight = 175;
        #endregion private Members

        #region C'Tor
        public UserLoginView()
        {
            InitializeComponent();
        }
        #endregion C'Tor

        #region EventHandler
        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            // NOTE: the cancel action is handled within this ButtonCancel_Click-EventHandler
            this.Close();
        }

        private void DataContext_Changed(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.DataContext != null)
            {
                // Requires the data context to be a UserLoginViewModel, since the next line reads
                // FirstStart from the cast result.
                ViewModels.UserLoginViewModel loginVM = this.DataContext as ViewModels.UserLoginViewModel;
                this.Height = loginVM.FirstStart ? firstStartHeight : defaultHeight;

                // NOTE: the dialog closing with true result is handled within an anonymous action
                if (loginVM.CloseWithOK == null)
                {
                    // Installed only when unset, so an existing action is kept across context
                    // changes.
                    loginVM.CloseWithOK = () =>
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
