/*
 * Declares the application's shared routed UI commands as static readonly fields, so menus,
 * toolbars and command bindings refer to the same instances. Each is built with the parameterless
 * constructor, so it carries no text, name or input gestures at construction. Routed commands are
 * matched by reference, so bindings and sources must both use these exact fields.
 */
using System.Windows.Input;

namespace Zaldato.CAL.netOPCConfiguration
{
	/// <summary>
	/// Internal, so only code in this assembly can reach these commands.
	/// </summary>
	internal static class Commands
	{
        public static readonly RoutedUICommand HelpAboutCommand = new RoutedUICommand();
        public static readonly RoutedUICommand HelpCommand = new RoutedUICommand();

        /// <summary>
        /// Project-level file commands.
        /// </summary>
        public static readonly RoutedUICommand NewProjectCommand = new RoutedUICommand();
        public static readonly RoutedUICommand OpenProjectCommand = new RoutedUICommand();
        public static readonly RoutedUICommand SaveCommand = new RoutedUICommand();
        public static readonly RoutedUICommand ImportProjectCommand = new RoutedUICommand();
        public static readonly RoutedUICommand CloseAllCommand = new RoutedUICommand();

        public static readonly RoutedUICommand RedoCommand = new RoutedUICommand();
        public static readonly RoutedUICommand UndoCommand = new RoutedUICommand();

        /// <summary>
        /// OPC-related commands.
        /// </summary>
        public static readonly RoutedUICommand OPCDownloadCommand = new RoutedUICommand();
        public static readonly RoutedUICommand OPCConfigurationCommand = new RoutedUICommand();

        /// <summary>
        /// Device catalog and busline commands.
        /// </summary>
        public static readonly RoutedUICommand ReloadDeviceCatalogCommand = new RoutedUICommand();
        public static readonly RoutedUICommand AddBuslineCommand = new RoutedUICommand();
        public static readonly RoutedUICommand DeleteLastBuslineCommand = new RoutedUICommand();

        /// <summary>
        /// Debug session start and stop.
        /// </summary>
        public static readonly RoutedUICommand StartDebugCommand = new RoutedUICommand();
        public static readonly RoutedUICommand StopDebugCommand = new RoutedUICommand();

        public static readonly RoutedUICommand DeviceDescriptionImportCommand = new RoutedUICommand();

        public static readonly RoutedUICommand PrintProjectDataCommand = new RoutedUICommand();

        /// <summary>
        /// Device connection and device operation commands.
        /// </summary>
        public static readonly RoutedUICommand ConnectDeviceCommand = new RoutedUICommand();
        public static readonly RoutedUICommand DisconnectDeviceCommand = new RoutedUICommand();

        public static readonly RoutedUICommand DeviceDownloadCommand = new RoutedUICommand();
        public static readonly RoutedUICommand DeviceUploadCommand = new RoutedUICommand();
        public static readonly RoutedUICommand DeviceConfigCommand = new RoutedUICommand();
        public static readonly RoutedUICommand DeviceMeasuredValueCommand = new RoutedUICommand();
        public static readonly RoutedUICommand DeviceSimulationCommand = new RoutedUICommand();
        public static readonly RoutedUICommand DeviceDiagnosticCommand = new RoutedUICommand();

        public static readonly RoutedUICommand OPCTestClientCommand = new RoutedUICommand();
        public static readonly RoutedUICommand ConfigUserCommand = new RoutedUICommand();
        /// <summary>
        /// Close command declared here as its own instance, separate from the built-in application
        /// close command.
        /// </summary>
        public static readonly RoutedUICommand ApplicationCommandClose = new RoutedUICommand();
    }
}
