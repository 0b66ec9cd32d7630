/*
 * Code-behind for the progress-bar view, whose Model property is simply its DataContext typed as
 * the presentation model.
 */
using System.Windows;
using System.Windows.Controls;
using Zaldato.CAL.Infrastructure.ExtensionMethods;

namespace Zaldato.CAL.ProgressMonitor.Monitors.ProgressBarMonitor
{
    /// <summary>
    /// Interaction logic for ProgressBarMonitorView.xaml
    /// </summary>
    public partial class ProgressBarMonitorView : UserControl
    {
        public ProgressBarMonitorView()
        {
            InitializeComponent();
        }

        public ProgressBarMonitorPresentationModel Model
        {
            // Returns null when the DataContext is not a ProgressBarMonitorPresentationModel.
            get { return this.DataContext as ProgressBarMonitorPresentationModel; }
            set { this.DataContext = value; }
        }
    }
}
