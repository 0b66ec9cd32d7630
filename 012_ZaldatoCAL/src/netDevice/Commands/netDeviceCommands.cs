/*
 * Publishes the device-network commands as static CompositeCommand fields that live for the whole
 * process, plus a proxy that exposes them as virtual instance properties. A module registers its
 * own command with a composite; executing the composite runs each registered child, and CanExecute
 * is true only when every registered child can execute and false when none is registered. Paired
 * actions such as connect and disconnect or start and stop debug are independent composites with
 * no link between them here.
 */
using Microsoft.Practices.Composite.Presentation.Commands;

namespace Zaldato.CAL.netDevice.Commands
{
    public static class netDeviceCommands
    {
        /// <summary>
        /// The static initializers run before the first access to any of these fields, so all the
        /// instances then exist together.
        /// </summary>
        public static CompositeCommand SelectAllCommand = new CompositeCommand();
        public static CompositeCommand ReloadDeviceCatalogCommand = new CompositeCommand();
        public static CompositeCommand AddBuslineCommand = new CompositeCommand();
        public static CompositeCommand DeleteLastBuslineCommand = new CompositeCommand();
        public static CompositeCommand StartDebugCommand = new CompositeCommand();
        public static CompositeCommand StopDebugCommand = new CompositeCommand();
        public static CompositeCommand ConnectDeviceCommand = new CompositeCommand();
        public static CompositeCommand DisconnectDeviceCommand = new CompositeCommand();
        public static CompositeCommand DeviceDescriptionImportCommand = new CompositeCommand();
        /// <summary>
        /// Download and upload are separate composites; a module handling both must register with
        /// each.
        /// </summary>
        public static CompositeCommand DeviceDownloadCommand = new CompositeCommand();
        public static CompositeCommand DeviceUploadCommand = new CompositeCommand();
        public static CompositeCommand DeviceConfigCommand = new CompositeCommand();
        public static CompositeCommand DeviceMeasuredValueCommand = new CompositeCommand();
        public static CompositeCommand DeviceSimulationCommand = new CompositeCommand();
        public static CompositeCommand DeviceDiagnosticCommand = new CompositeCommand();
        public static CompositeCommand DeviceAddCommand = new CompositeCommand();
        public static CompositeCommand PrintProjectDataCommand = new CompositeCommand();
        /// <summary>
        /// The proxy below has no property for this command, so it is reached only through
        /// netDeviceCommands.ClickedCommand.
        /// </summary>
        public static CompositeCommand ClickedCommand = new CompositeCommand();
    }
    /// <summary>
    /// Shares its class name with the proxy in the Commands namespace that serves the OPC commands;
    /// a caller's using directives decide which one binds.
    /// </summary>
    public class netDeviceCommandsProxy
    {
        /// <summary>
        /// Each getter returns the static instance itself, so registrations made through the proxy
        /// and through the static class reach the same composite.
        /// </summary>
        public virtual CompositeCommand SelectAllCommand
        {
            get { return netDeviceCommands.SelectAllCommand; }
        }
        public virtual CompositeCommand ReloadDeviceCatalogCommand
        {
            get { return netDeviceCommands.ReloadDeviceCatalogCommand; }
        }
        public virtual CompositeCommand AddBuslineCommand
        {
            get { return netDeviceCommands.AddBuslineCommand; }
        }
        public virtual CompositeCommand DeleteLastBuslineCommand
        {
            get { return netDeviceCommands.DeleteLastBuslineCommand; }
        }
        public virtual CompositeCommand StartDebugCommand
        {
            get { return netDeviceCommands.StartDebugCommand; }
        }
        public virtual CompositeCommand StopDebugCommand
        {
            get { return netDeviceCommands.StopDebugCommand; }
        }
        public virtual CompositeCommand ConnectDeviceCommand
        {
            get { return netDeviceCommands.ConnectDeviceCommand; }
        }
        public virtual CompositeCommand DisconnectDeviceCommand
        {
            get { return netDeviceCommands.DisconnectDeviceCommand; }
        }
        public virtual CompositeCommand DeviceDescriptionImportCommand
        {
            get { return netDeviceCommands.DeviceDescriptionImportCommand; }
        }
        public virtual CompositeCommand DeviceDownloadCommand
        {
            get { return netDeviceCommands.DeviceDownloadCommand; }
        }
        public virtual CompositeCommand DeviceUploadCommand
        {
            get { return netDeviceCommands.DeviceUploadCommand; }
        }
        public virtual CompositeCommand DeviceConfigCommand
        {
            get { return netDeviceCommands.DeviceConfigCommand; }
        }
        public virtual CompositeCommand DeviceMeasuredValueCommand
        {
            get { return netDeviceCommands.DeviceMeasuredValueCommand; }
        }
        public virtual CompositeCommand DeviceSimulationCommand
        {
            get { return netDeviceCommands.DeviceSimulationCommand; }
        }
        public virtual CompositeCommand DeviceDiagnosticCommand
        {
            get { return netDeviceCommands.DeviceDiagnosticCommand; }
        }
        public virtual CompositeCommand DeviceAddCommand
        {
            get { return netDeviceCommands.DeviceAddCommand; }
        }
        public virtual CompositeCommand PrintProjectDataCommand
        {
            get { return netDeviceCommands.PrintProjectDataCommand; }
        }
    }
}
