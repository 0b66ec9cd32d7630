/*
 * Sets the title from resources, shows the view model's message on first activation, and opens the
 * license agreement as a modal dialog over this window.
 */
namespace GardeVia.Bootstrapper {
    using System.Windows;
    using System;

    /// <summary>
    /// MainView
    /// </summary>
    public partial class MainView : Window {
        private bool isFirstOpened = true;

        public MainView() {
            InitializeComponent();
            Title = GardeVia.Bootstrapper.Properties.Resources.WindowTitle;
            Activated += MainView_Activated;
        }

        private void MainView_Activated(object sender, EventArgs e) {
            // Activated fires each time the window regains focus, so this flag limits the message
            // to once.
            if (isFirstOpened) {
                isFirstOpened = false;
                // If DataContext isn't a MainViewModel, the cast yields null and no message
                // appears.
                MainViewModel mainViewModel = this.DataContext as MainViewModel;
                mainViewModel?.ShowMessage();
            }
        }

        private void LecenseAgreement_Click(object sender, RoutedEventArgs e) {
            WindowLicenseAgreement windowLicenseAgreement = new WindowLicenseAgreement {
                Title = Properties.Resources.LecenseAgreementWindowTitle,
                Owner = this,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            windowLicenseAgreement.ShowDialog();
        }
    }
}
