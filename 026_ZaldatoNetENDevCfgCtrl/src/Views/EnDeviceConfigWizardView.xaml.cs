namespace Zaldato.Net.ENDevCfgCtrl.Views
{
    using System.ComponentModel;
    using System.Windows;
    using Zaldato.CAL.Infrastructure;

    /// <summary>
    /// Interaction logic for EnDeviceConfigWizardView.xaml
    /// </summary>
    public partial class EnDeviceConfigWizardView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EnDeviceConfigWizardView"/> class.
        /// </summary>
        public EnDeviceConfigWizardView()
        {
            InitializeComponent();

            // These helpers need the native window handle, which exists from SourceInitialized on,
            // not yet in the constructor.
            this.SourceInitialized += (s, e) =>
            {
                this.HideMinimizeAndMaximizeButtons();
                this.RemoveWindowIcon();
            };
        }

        /// <summary>
        /// Window_s the closing.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // While the busy indicator is shown, closing is cancelled, so the user cannot close
            // the window in the middle of the work.
            if (BusyIndicator.IsBusy)
            {
                e.Cancel = true;
            }
        }
    }
}
