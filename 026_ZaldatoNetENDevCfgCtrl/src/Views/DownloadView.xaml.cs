using System.Windows;
using System.Windows.Controls;

namespace Zaldato.Net.ENDevCfgCtrl.Views {
    /// <summary>
    /// Interaction logic for DownloadView.xaml
    /// </summary>
    public partial class DownloadView : UserControl {
        public DownloadView() {
            // Loads the layout from DownloadView.xaml; this view holds no logic.
            InitializeComponent();
        }
    }
}
