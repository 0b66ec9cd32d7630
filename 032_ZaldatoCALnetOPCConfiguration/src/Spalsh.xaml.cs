/*
 * Window that fills its version label from Utils.DisplayVersion when built and lets callers
 * replace the status label text through UpdateStatus.
 */
using System.Windows;
using Zaldato.CAL.Infrastructure;

namespace Zaldato.CAL.netOPCConfiguration {
	/// <summary>
	/// Interaction logic for Spalsh.xaml
	/// </summary>
	public partial class Spalsh : Window {
		public Spalsh() {
			this.InitializeComponent();
			this.varsionStatus.Content = string.Format("Version {0}", Utils.DisplayVersion);
		}

		public void UpdateStatus(string message) { this.labelStatus.Content = message; }
	}
}
