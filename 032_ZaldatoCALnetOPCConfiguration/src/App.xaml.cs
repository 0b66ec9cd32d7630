/*
 * Records the command-line arguments, fixes the startup thread's culture to en-US, then builds and
 * runs the bootstrapper, shutting the application down if that throws UnauthorizedAccessException.
 */
using System.Globalization;
using System.Threading;
using System.Windows;

namespace Zaldato.CAL.netOPCConfiguration {
	public partial class App : Application {
		internal static PrismAvalonDockBootstrapper Bootstrapper { get; private set; }

		internal static string[] StartupArgs { get; private set; }

		protected override void OnStartup(StartupEventArgs e) {
			base.OnStartup(e);
			StartupArgs = e.Args;

			// Set before Run so code the bootstrapper runs on this thread formats numbers and
			// dates as en-US.
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
			Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;

			try {
				Bootstrapper = new PrismAvalonDockBootstrapper();
				Bootstrapper.Run();
			} catch (System.UnauthorizedAccessException) {
				this.Shutdown();
			}
		}
	}
}
