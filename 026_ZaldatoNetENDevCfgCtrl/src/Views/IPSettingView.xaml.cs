namespace Zaldato.Net.ENDevCfgCtrl.Views
{
  using System.Windows.Controls;

  /// <summary>
  /// The view for the IP Settings 
  /// <see cref="Zaldato.Net.ENDevCfgCtrl.Views.ENDevCtrlView"/>.
  /// </summary>
  public partial class IPSettingView : UserControl
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="IPSettingView"/> class.
    /// </summary>
    public IPSettingView()
    {
      // Loads the XAML. The named elements become fields of the generated partial class.
      this.InitializeComponent();
    }

  }
}
