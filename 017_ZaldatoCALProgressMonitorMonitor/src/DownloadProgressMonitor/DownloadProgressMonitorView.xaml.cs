/*
 * Hosts the download progress window and ties its closing to the view model's state. When a view
 * model is assigned as DataContext, the window gives it a close callback. From then on it refuses
 * every close request while the model reports ProgressBusy, so the window can only close after the
 * model clears that flag.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Zaldato.CAL.ProgressMonitor.Monitors.DownloadProgressMonitor
{
    /// <summary>
    /// Interaction logic for DownloadProgressMonitorView.xaml
    /// </summary>
    public partial class DownloadProgressMonitorView : Window
    {
        public DownloadProgressMonitorView()
        {
            InitializeComponent();
        }

        #region Event handling

        /// <summary>
        /// Supplies the view model's DoWindowClose callback only when it has none yet, so a
        /// callback the model already holds is kept. The callback closes the window only if it is
        /// still visible.
        /// </summary>
        private void DataContext_Changed(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.DataContext != null)
            {
                var viewModel = this.DataContext as DownloadProgressMonitorViewModel;
                if (viewModel.DoWindowClose == null)
                    viewModel.DoWindowClose = () =>
                        {
                            if (this.IsVisible)
                            {
                                this.Close();
                            }
                        };
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancels any close, whether by the user or by the callback, while ProgressBusy is
            // true.
            e.Cancel = (this.DataContext as DownloadProgressMonitorViewModel).ProgressBusy;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {            
        }

        #endregion Event handling
    }
}
