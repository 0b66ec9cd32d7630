namespace GardeVia.Bootstrapper {
    using System.Windows;

    /// <summary>
    /// Shows the license agreement; OK (or Esc) closes it.
    /// </summary>
    public partial class WindowLicenseAgreement : Window {
        public WindowLicenseAgreement() {
            InitializeComponent();
        }
    }
}
