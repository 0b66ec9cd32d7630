/*
 * Main ribbon window of the WPF shell. On construction it binds its XAML panes to named regions,
 * wires window and global event handlers, and starts a timer that keeps command states current.
 * Most ribbon handlers pass straight through to static command objects, with the netDevice
 * commands receiving the view in the active dock pane. Window bounds, window state and dock layout
 * are saved to an XML file on closing and restored when the dock manager loads. A Win32 message
 * hook sizes the maximized window to the work area of its monitor.
 */
using System;
using System.Linq;
using Unity;
using Microsoft.Practices.Composite.Presentation.Commands;
using Microsoft.Practices.Composite.Presentation.Events;
using Zaldato.CAL.Infrastructure;
using Zaldato.CAL.netDevice.Commands;
using Microsoft.Practices.Composite.Events;
using System.Windows;
using Zaldato.CAL.Infrastructure.Interface;
using System.Windows.Input;

using System.Xml.Serialization;
using System.IO;
using System.Windows.Media;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Interop;
using System.Windows.Threading;


namespace Zaldato.CAL.netOPCConfiguration
{
    /// <summary>
    /// Interaction logic for Shell.xaml
    /// </summary>
    public partial class Sell : Microsoft.Windows.Controls.Ribbon.RibbonWindow
    {
        /// <summary>
        /// Every tick forces WPF to re-query all CanExecute handlers below. It is stopped while a
        /// time-consuming operation runs and restarted when that operation finishes.
        /// </summary>
        private DispatcherTimer commandTimer = new DispatcherTimer();

        /// <summary>
        /// Order matters: InitializeComponent must run first so the named panes exist before they
        /// are bound to regions. Handlers are attached before the window is shown, so Loaded and
        /// SourceInitialized are not missed.
        /// </summary>
        public Sell()
        {
            this.InitializeComponent();

            //assign all regions to the viewportsm // there are placeholder defined in the XAML
            // like in wpf
            App.Bootstrapper.BindRegionToGui("ProgressBarRegion", ProgressBarPane);
            App.Bootstrapper.BindRegionToGui("MainRegion", MainPane);
            App.Bootstrapper.BindRegionToGui("TabRegion", TabPane);
            App.Bootstrapper.BindRegionToGui("LogRegion", LogPane);

            // Applies one RGB base color to the AvalonDock visuals before any dock content is
            // shown.
            AvalonDock.ColorFactory.ChangeColors(Color.FromRgb(127, 165, 209));

            //register to load event
            this.MainWindow.Loaded += this.win_Loaded;
            // The native window handle exists only once SourceInitialized fires, so the message
            // hook is installed there rather than here.
            this.MainWindow.SourceInitialized += new System.EventHandler(this.win_SourceInitialized);

            //register command for device clicked
            netDeviceCommands.ClickedCommand.RegisterCommand(new DelegateCommand<bool>(this.NetDeviceClicked));

            //register for activeview change
            var KEVGlobalEvents = App.Bootstrapper.Container.Resolve<IEventAggregator>(); //Get KEV global events
            // dockManager_PropertyChanged publishes this event, so the contextual ribbon group is
            // toggled through the aggregator rather than by a direct call.
            KEVGlobalEvents.GetEvent<ViewActivated>().Subscribe(this.ViewActivated);
            // Both handlers touch the ribbon and the DispatcherTimer, so they are dispatched to
            // the UI thread even if the event is published from a worker thread.
            KEVGlobalEvents.GetEvent<TimeConsumingOperationBegin>().Subscribe(this.TimeConsumingOperationBegin, ThreadOption.UIThread);
            KEVGlobalEvents.GetEvent<TimeConsumingOperationFinished>().Subscribe(this.TimeConsumingOperationFinished, ThreadOption.UIThread);

            this.commandTimer.Tick += this.CommandTimer_Tick;
            // 200 ms interval, so the ribbon buttons enable or disable at most about a fifth of a
            // second after the underlying state changes.
            this.commandTimer.Interval = new TimeSpan(0, 0, 0, 0, 200);
            this.commandTimer.Start();
        }

        /// <summary>
        /// Help commands are always available, whatever the solution state or user level.
        /// </summary>
        private void CanExecuteHelpAboutCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void ExecuteHelpAboutCommand(object sender, ExecutedRoutedEventArgs e)
        {
            IDialog dlg = App.Bootstrapper.Container.Resolve<IAboutBox>();
            dlg.Show();
        }

        private void CanExecuteHelpCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void ExecuteHelpCommand(object sender, ExecutedRoutedEventArgs e)
        {
            HelpProvider.ShowHelp("1000");
        }


        /// <summary>
        /// Solution commands pass the routed event args to both CanExecute and Execute, unlike the
        /// netDevice commands below, which pass the active view to Execute.
        /// </summary>
        private void CanExecuteNewProjectCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = SolutionCommands.NewSolutionCommand.CanExecute(e);
        }

        private void ExecuteNewProjectCommand(object sender, ExecutedRoutedEventArgs e)
        {
            SolutionCommands.NewSolutionCommand.Execute(e);
        }

        private void CanExecuteOpenProjectCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = SolutionCommands.OpenSolutionCommand.CanExecute(e);
        }

        private void ExecuteOpenProjectCommand(object sender, ExecutedRoutedEventArgs e)
        {
            SolutionCommands.OpenSolutionCommand.Execute(e);
        }

        private void CanExecuteSaveCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = SolutionCommands.SaveSolutionCommand.CanExecute(e);
        }

        private void ExecuteSaveCommand(object sender, ExecutedRoutedEventArgs e)
        {
            SolutionCommands.SaveSolutionCommand.Execute(e);
        }

        private void CanExecuteImportProjectCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = SolutionCommands.ImportProjectCommand.CanExecute(e);
        }

        private void ExecuteImportProjectCommand(object sender, ExecutedRoutedEventArgs e)
        {
            SolutionCommands.ImportProjectCommand.Execute(e);
        }

        private void CanExecuteCloseAllCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = SolutionCommands.CloseSolutionCommand.CanExecute(e);
        }

        /// <summary>
        /// Runs the same unsaved-changes check as window closing. Cancel is set only when the
        /// solution is dirty and the user answers No, and in that case nothing is closed.
        /// </summary>
        private void ExecuteCloseAllCommand(object sender, ExecutedRoutedEventArgs e)
        {
            System.ComponentModel.CancelEventArgs cce = new System.ComponentModel.CancelEventArgs();
            this.RibbonWindow_Closing(sender, cce);
            if (false == cce.Cancel)
            {
                SolutionCommands.CloseSolutionCommand.Execute(e);

                // Each document closed here raises DocumentClosing, where an open NetDeviceView
                // saves itself.
                foreach (var document in this.dockManager.Documents)
                    document.Close();
            }
        }

        /// <summary>
        /// Redo and Undo are always disabled, and their Execute handlers do nothing.
        /// </summary>
        private void CanExecuteRedoCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;
        }

        private void ExecuteRedoCommand(object sender, ExecutedRoutedEventArgs e)
        {
        }

        private void CanExecuteUndoCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;
        }

        private void ExecuteUndoCommand(object sender, ExecutedRoutedEventArgs e)
        {
        }

#region CommandsOPC

        /// <summary>
        /// The OPC commands receive the routed event args for both availability and execution.
        /// </summary>
        private void CanExecuteOPCDownloadCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Zaldato.CAL.Commands.CommandsOPCConfiguration.OPCDownloadCommand.CanExecute(e);
        }

        private void ExecuteOPCDownloadCommand(object sender, ExecutedRoutedEventArgs e)
        {
            Zaldato.CAL.Commands.CommandsOPCConfiguration.OPCDownloadCommand.Execute(e);
        }

        private void CanExecuteOPCConfigurationCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Zaldato.CAL.Commands.CommandsOPCConfiguration.OPCConfigurationCommand.CanExecute(e);
        }

        private void ExecuteOPCConfigurationCommand(object sender, ExecutedRoutedEventArgs e)
        {
            Zaldato.CAL.Commands.CommandsOPCConfiguration.OPCConfigurationCommand.Execute(e);
        }

#endregion

#region CommandsNetDevice

        /// <summary>
        /// For each netDevice command, availability is decided from the event args. Execution
        /// receives ActiveContent instead, which is null when no dock pane is active, so every such
        /// command must accept a null parameter.
        /// </summary>
        private void CanExecuteReloadDeviceCatalogCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = netDeviceCommands.ReloadDeviceCatalogCommand.CanExecute(e);
        }

        private void ExecuteReloadDeviceCatalogCommand(object sender, ExecutedRoutedEventArgs e)
        {
            netDeviceCommands.ReloadDeviceCatalogCommand.Execute(this.ActiveContent);
        }

        private void CanExecuteAddBuslineCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = netDeviceCommands.AddBuslineCommand.CanExecute(e);
        }

        private void ExecuteAddBuslineCommand(object sender, ExecutedRoutedEventArgs e)
        {
            netDeviceCommands.AddBuslineCommand.Execute(this.ActiveContent);
        }

        private void CanExecuteDeleteLastBuslineCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = netDeviceCommands.DeleteLastBuslineCommand.CanExecute(e);
        }

        private void ExecuteDeleteLastBuslineCommand(object sender, ExecutedRoutedEventArgs e)
        {
            netDeviceCommands.DeleteLastBuslineCommand.Execute(this.ActiveContent);
        }

        private void CanExecuteStartDebugCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = netDeviceCommands.StartDebugCommand.CanExecute(e);
        }

        private void ExecuteStartDebugCommand(object sender, ExecutedRoutedEventArgs e)
        {
            netDeviceCommands.StartDebugCommand.Execute(this.ActiveContent);
        }

        private void CanExecuteStopDebugCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = netDeviceCommands.StopDebugCommand.CanExecute(e);
        }

        private void ExecuteStopDebugCommand(object sender, ExecutedRoutedEventArgs e)
        {
            netDeviceCommands.StopDebugCommand.Execute(this.ActiveContent);
        }

        private void CanExecuteDeviceDescriptionImportCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = netDeviceCommands.DeviceDescriptionImportCommand.CanExecute(e);
        }

        private void ExecuteDeviceDescriptionImportCommand(object sender, ExecutedRoutedEventArgs e)
        {
            netDeviceCommands.DeviceDescriptionImportCommand.Execute(this.ActiveContent);
        }

        private void CanExecutePrintProjectDataCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = netDeviceCommands.PrintProjectDataCommand.CanExecute(e);
        }

        private void ExecutePrintProjectDataCommand(object sender, ExecutedRoutedEventArgs e)
        {
            netDeviceCommands.PrintProjectDataCommand.Execute(this.ActiveContent);
        }

        private void CanExecuteConnectDeviceCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Zaldato.CAL.netDevice.Commands.netDeviceCommands.ConnectDeviceCommand.CanExecute(e);
        }

        private void ExecuteConnectDeviceCommand(object sender, ExecutedRoutedEventArgs e)
        {
            Zaldato.CAL.netDevice.Commands.netDeviceCommands.ConnectDeviceCommand.Execute(this.ActiveContent);
        }

        private void CanExecuteDisconnectDeviceCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Zaldato.CAL.netDevice.Commands.netDeviceCommands.DisconnectDeviceCommand.CanExecute(e);
        }

        private void ExecuteDisconnectDeviceCommand(object sender, ExecutedRoutedEventArgs e)
        {
            Zaldato.CAL.netDevice.Commands.netDeviceCommands.DisconnectDeviceCommand.Execute(this.ActiveContent);
        }

        private void CanExecuteDeviceDownloadCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = netDeviceCommands.DeviceDownloadCommand.CanExecute(e);
        }

        private void ExecuteDeviceDownloadCommand(object sender, ExecutedRoutedEventArgs e)
        {
            netDeviceCommands.DeviceDownloadCommand.Execute(this.ActiveContent);
        }

        private void CanExecuteDeviceUploadCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = netDeviceCommands.DeviceUploadCommand.CanExecute(e);
        }

        private void ExecuteDeviceUploadCommand(object sender, ExecutedRoutedEventArgs e)
        {
            netDeviceCommands.DeviceUploadCommand.Execute(this.ActiveContent);
        }

        private void CanExecuteDeviceConfigCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = netDeviceCommands.DeviceConfigCommand.CanExecute(e);
        }

        private void ExecuteDeviceConfigCommand(object sender, ExecutedRoutedEventArgs e)
        {
            netDeviceCommands.DeviceConfigCommand.Execute(this.ActiveContent);
        }

        private void CanExecuteDeviceMeasuredValueCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = netDeviceCommands.DeviceMeasuredValueCommand.CanExecute(e);
        }

        private void ExecuteDeviceMeasuredValueCommand(object sender, ExecutedRoutedEventArgs e)
        {
            netDeviceCommands.DeviceMeasuredValueCommand.Execute(this.ActiveContent);
        }

        private void CanExecuteDeviceSimulationCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = netDeviceCommands.DeviceSimulationCommand.CanExecute(e);
        }

        private void ExecuteDeviceSimulationCommand(object sender, ExecutedRoutedEventArgs e)
        {
            netDeviceCommands.DeviceSimulationCommand.Execute(this.ActiveContent);
        }

        private void CanExecuteDeviceDiagnosticCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = netDeviceCommands.DeviceDiagnosticCommand.CanExecute(e);
        }

        private void ExecuteDeviceDiagnosticCommand(object sender, ExecutedRoutedEventArgs e)
        {
            netDeviceCommands.DeviceDiagnosticCommand.Execute(this.ActiveContent);
        }

#endregion

#region CommandsTools

        /// <summary>
        /// The test client is always enabled. The dialog is whatever the container resolves for
        /// INetTestOpcClient.
        /// </summary>
        private void CanExecuteOPCTestClientCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void ExecuteOPCTestClientCommand(object sender, ExecutedRoutedEventArgs e)
        {
            IDialog dlg = App.Bootstrapper.Container.Resolve<INetTestOpcClient>();
            dlg.Show();
        }

#endregion

#region CommandsSecurity

        /// <summary>
        /// Disabled by default. The command is enabled only when a rights service resolves and the
        /// current user level equals administrator.
        /// </summary>
        private void CanExecuteConfigUserCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;

            IUserRights iRights = App.Bootstrapper.Container.Resolve<IUserRights>();
            if (iRights != null)
            {
                e.CanExecute = iRights.CurUserLevel == UserLevel.administrator;
            }
        }

        /// <summary>
        /// If no user manager is resolved, the command does nothing.
        /// </summary>
        private void ExecuteConfigUserCommand(object sender, ExecutedRoutedEventArgs e)
        {
            IUserManager iUserManager = App.Bootstrapper.Container.Resolve<IUserManager>();
            if (iUserManager != null)
            {
                iUserManager.ConfigUsers();
            }
        }

#endregion

#region CommandsApplication

        private void CanExecuteApplicationCommandClose(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Close runs OnClosing below, so the layout is saved on this path as well.
        /// </summary>
        private void ExecuteApplicationCommandClose(object sender, ExecutedRoutedEventArgs e)
        {
            this.Focus();
            this.Close();
        }

#endregion

        #region Helper methods
        /// <summary>
        /// Unwraps the active dock item to the view it hosts, or returns null when nothing is
        /// active. The active item is expected to be a ContentControl, because the cast result is
        /// dereferenced without a null check.
        /// </summary>
        private object ActiveContent
        {
            get
            {
                object ret = null;
                if (null != dockManager.ActiveContent)
                {
                    ret = (dockManager.ActiveContent as System.Windows.Controls.ContentControl).Content;
                }
                return ret;
            }
        }

        /// <summary>
        /// Switches the ribbon to the Device tab when a device is selected and to the Network tab
        /// otherwise.
        /// </summary>
        private void NetDeviceClicked(bool isDeviceSelected)
        {
            if (isDeviceSelected)
            {
                this.ribbon.SelectedItem = this.ribbonTabDevice;
            }
            else
            {
                this.ribbon.SelectedItem = this.ribbonTabNetwork;
            }
        }

        private void ViewDeactivated()
        {
            this.ViewActivated(null);
        }

        /// <summary>
        /// The view type is looked up by its assembly-qualified name. If that lookup yields null,
        /// or the type is null or any other view, the group is Hidden, which keeps its layout space
        /// unlike Collapsed.
        /// </summary>
        private void ViewActivated(Type type)
        {
            Type netDeviceViewType = Type.GetType("Zaldato.CAL.netDevice.Views.NetDeviceView, Zaldato.CAL.netDevice");
            this.ribbonContextualTabGroupFBC.Visibility =
                ((type != null) && type == netDeviceViewType) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// The ribbon is disabled and the requery timer paused, so no command can start while the
        /// operation runs. TimeConsumingOperationFinished reverses both steps.
        /// </summary>
        private void TimeConsumingOperationBegin(object parameter)
        {
            this.ribbon.IsEnabled = false;
            this.commandTimer.Stop();
        }

        private void TimeConsumingOperationFinished(object parameter)
        {
            this.commandTimer.Start();
            this.ribbon.IsEnabled = true;
        }

        /// <summary>
        /// Any exception during saving is caught and dropped, so closing continues even if the file
        /// cannot be written.
        /// </summary>
        private void SaveLayout()
        {
            //save positions of dock
            string strPath = GetLayoutPath();
            if (!Directory.Exists(strPath))
                Directory.CreateDirectory(strPath);

            try
            {
                // RestoreBounds holds the normal-state bounds even while the window is maximized.
                // A minimized state is stored as Normal so the next start does not open minimized.
                ShellMemento shellMemento = new ShellMemento();

                //save Bounds
                shellMemento.Bounds = this.RestoreBounds;

                // Save window state
                shellMemento.WindowState = this.WindowState == WindowState.Minimized ? WindowState.Normal : this.WindowState;

                // The dock manager writes its layout as text, which is embedded as a string
                // property inside the serialized memento.
                StringWriter strWr = new StringWriter();
                this.dockManager.SaveLayout(strWr);
                shellMemento.DockingManagerLayout = strWr.GetStringBuilder().ToString();

                // Persist the memento
                using (Stream stream = new FileStream(GetLayoutFileName(), FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    // FileMode.Create overwrites any earlier layout file completely.
                    XmlSerializer serializer = new XmlSerializer(typeof(ShellMemento));
                    serializer.Serialize(stream, shellMemento);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Called from DockManager_Loaded, so the dock manager exists before its layout is
        /// restored. If no layout file exists, the XAML defaults stay. Read or parse errors are
        /// shown to the user in a message box.
        /// </summary>
        private void RestoreLayout()
        {
            // Read persisted memento from file
            string strFile = GetLayoutFileName();

            if (File.Exists(strFile))
            {
                try
                {
                    ShellMemento shellMemento = null;

                    // Read the memento
                    using (Stream stream = new FileStream(strFile, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(ShellMemento));
                        shellMemento = serializer.Deserialize(stream) as ShellMemento;
                    }

                    if (shellMemento != null)
                    {
                        // Negative origins are clamped to 0. For example, stored bounds of Left -8
                        // and Top 20 give Left 0 and Top 20, while width and height are used
                        // unchanged.
                        if (shellMemento.Bounds.HasValue)
                        {
                            this.Width = shellMemento.Bounds.Value.Width;
                            this.Height = shellMemento.Bounds.Value.Height;
                            this.Left = (shellMemento.Bounds.Value.Left > 0) ? shellMemento.Bounds.Value.Left : 0;
                            this.Top = (shellMemento.Bounds.Value.Top > 0) ? shellMemento.Bounds.Value.Top : 0;
                        }

                        // An empty layout string is skipped, leaving the default dock arrangement.
                        if (!String.IsNullOrEmpty(shellMemento.DockingManagerLayout))
                        {
                            this.dockManager.RestoreLayout(new StringReader(shellMemento.DockingManagerLayout));
                        }

                        //Restore window state
                        if (shellMemento.WindowState.HasValue)
                            this.WindowState = shellMemento.WindowState.Value;

                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Folder under the user's roaming application data. SaveLayout creates it when missing.
        /// </summary>
        private string GetLayoutPath()
        {
            return String.Format("{0}\\Zaldato\\netOPC Configuration", System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
        }

        private string GetLayoutFileName()
        {
            return String.Format("{0}\\ApplicationLayout.xml", GetLayoutPath());
        }

        /// <summary>
        /// Asks WPF to re-evaluate every CanExecute binding, so ribbon buttons track state that
        /// raises no change notification of its own.
        /// </summary>
        private void CommandTimer_Tick(object sender, EventArgs e)
        {
            CommandManager.InvalidateRequerySuggested();
        }

        #endregion

        #region Overrides

        /// <summary>
        /// The layout is written before base.OnClosing raises Closing, so it is saved even if a
        /// Closing handler then cancels the close.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            SaveLayout();
            base.OnClosing(e);
        }
        #endregion

        #region Events

        /// <summary>
        /// When the active content changes, the type of the hosted view is published to all
        /// subscribers. When nothing is active, only this window's contextual group is hidden,
        /// through ViewDeactivated, and nothing is published.
        /// </summary>
        private void dockManager_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            //active view changed
            if (e.PropertyName == "ActiveContent" && null != ActiveContent)
            {
                IEventAggregator KEVGlobalEvents = App.Bootstrapper.Container.Resolve<IEventAggregator>(); //Get KEV global events
                KEVGlobalEvents.GetEvent<ViewActivated>().Publish(ActiveContent.GetType());
            }
            else if (e.PropertyName == "ActiveContent")
            {
                this.ViewDeactivated();
            }
        }

        #endregion

        /// <summary>
        /// Users below planningEngineer close without any prompt. If no rights service resolves,
        /// the dirty check still runs. On a dirty solution, Yes lets the close proceed without
        /// saving and No cancels it. No is the default button.
        /// </summary>
        private void RibbonWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            IUserRights iRights = App.Bootstrapper.Container.Resolve<IUserRights>();
            if (iRights != null && iRights.CurUserLevel < UserLevel.planningEngineer)
                return;

            ISolutionService solutionService = App.Bootstrapper.Container.Resolve<ISolutionService>();
            if (solutionService.IsDirty)
            {
                //ask for saving changes
                string str = "The Solution is changed!\n\rDo you want to close without saving your changes?";
                MessageBoxResult ret = MessageBox.Show(str, this.Title, MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.No);
                if(ret == MessageBoxResult.No)
                    e.Cancel = true;
            }
        }

        /// <summary>
        /// Before a NetDeviceView document closes, it is saved through INetDeviceStorage. The
        /// sender is expected to be the ContentControl hosting the view, and other view types close
        /// without saving.
        /// </summary>
        private void dockManager_DocumentClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            object closingView = ((System.Windows.Controls.ContentControl)sender).Content;
            if (closingView.GetType() == Type.GetType("Zaldato.CAL.netDevice.Views.NetDeviceView, Zaldato.CAL.netDevice"))
            {
                ((INetDeviceStorage)closingView).Save();
            }     
        }

        /// <summary>
        /// Returns keyboard focus to the dock manager after a document closes.
        /// </summary>
        private void DockManager_DocumentClosed(object sender, EventArgs e)
        {
            dockManager.Focus();
        }

        #region Win32 API

        /// <summary>
        /// Mirrors the native POINT layout, two 32-bit ints, so it can be marshalled inside
        /// MINMAXINFO.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int x;
            public int y;

            public POINT(int x, int y)
            {
                this.x = x;
                this.y = y;
            }
        }
        /// <summary>
        /// Declared as a class so it is passed by reference to GetMonitorInfo. cbSize is
        /// initialised to the marshalled size of the type.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public class MONITORINFO
        {
            public int cbSize = Marshal.SizeOf(typeof(MONITORINFO));
            public RECT rcMonitor = new RECT();
            public RECT rcWork = new RECT();
            public int dwFlags = 0;
        }


        /// <summary>
        /// Mirrors the native RECT layout of four 32-bit edges in left, top, right, bottom order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;

            public static readonly RECT Empty = new RECT();

            /// <summary>
            /// For example, left 100 and right 40 give a width of 60 rather than -60.
            /// </summary>
            public int Width
            {
                get { return Math.Abs(right - left); }  // Abs needed for BIDI OS
            }
            public int Height
            {
                get { return bottom - top; }
            }

            public RECT(int left, int top, int right, int bottom)
            {
                this.left = left;
                this.top = top;
                this.right = right;
                this.bottom = bottom;
            }


            public RECT(RECT rcSrc)
            {
                this.left = rcSrc.left;
                this.top = rcSrc.top;
                this.right = rcSrc.right;
                this.bottom = rcSrc.bottom;
            }

            public bool IsEmpty
            {
                get
                {
                    // True for zero or negative extent in either direction, for example left 10
                    // and right 10.
                    return left >= right || top >= bottom;
                }
            }
            public override string ToString()
            {
                if (this == Empty)
                {
                    return "RECT {Empty}";
                }
                return
                "RECT { left : " + left + " / top : " + top + " / right : " + right + " / bottom : " + bottom + " }";
            }

            public override bool Equals(object obj)
            {
                if (!(obj is RECT))
                {
                    return false;
                }
                return (this == (RECT)obj);
            }
            /// <summary>
            /// Sums the hashes of the four edges, so rectangles with equal fields always hash
            /// alike.
            /// </summary>
            public override int GetHashCode()
            {
                return left.GetHashCode() + top.GetHashCode() + right.GetHashCode() + bottom.GetHashCode();
            }

            /// <summary> Determine if 2 RECT are equal (deep compare)</summary>
            public static bool operator ==(RECT rect1, RECT rect2)
            {
                return (rect1.left == rect2.left && rect1.top == rect2.top && rect1.right == rect2.right && rect1.bottom == rect2.bottom);
            }

            /// <summary> Determine if 2 RECT are different(deep compare)</summary>
            public static bool operator !=(RECT rect1, RECT rect2)
            {
                return !(rect1 == rect2);
            }




        }

        /// <summary>
        /// Field order must match the native MINMAXINFO, because the struct is read from and
        /// written back to the lParam pointer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct MINMAXINFO
        {
            public POINT ptReserved;
            public POINT ptMaxSize;
            public POINT ptMaxPosition;
            public POINT ptMinTrackSize;
            public POINT ptMaxTrackSize;
        };

        /// <summary>
        /// Fills the passed MONITORINFO with the full monitor rectangle and its work area.
        /// </summary>
        [DllImport("user32")]
        internal static extern bool GetMonitorInfo(IntPtr hMonitor, MONITORINFO lpmi);
        /// Return Type: HMONITOR->HMONITOR__*
        ///hwnd: HWND->HWND
        ///flags: DWORD->unsigned int
        [DllImport("User32")]
        internal static extern IntPtr MonitorFromWindow(IntPtr handle, int flags);


        /// <summary>
        /// The handle comes from the WPF window, and the hook lets WindowProc see every message to
        /// that window.
        /// </summary>
        private void win_SourceInitialized(object sender, EventArgs e)
        {
            // Get this window's handle
            IntPtr hwnd = new WindowInteropHelper(this).Handle;

            // Get this window's handle
            HwndSource hwndSource = HwndSource.FromHwnd(hwnd);

            // Add a hook to listen to window messages
            hwndSource.AddHook(WindowProc);
        }

        /// <summary>
        /// Only WM_GETMINMAXINFO is handled and marked handled. Every other message passes on to
        /// default processing, and zero is returned in all cases.
        /// </summary>
        private static IntPtr WindowProc(
              IntPtr hwnd,
              int msg,
              IntPtr wParam,
              IntPtr lParam,
              ref bool handled)
        {
            switch (msg)
            {
                case 0x0024: /* WM_GETMINMAXINFO */
                    WmGetMinMaxInfo(hwnd, lParam);
                    handled = true;
                    break;
            }

            return IntPtr.Zero;
        }

        /// <summary>
        /// For a 1920x1080 monitor at the origin with a 40-pixel taskbar at the bottom, the work
        /// area is 0,0,1920,1040. That gives a max position of (0,0) and a max size of 1920x1040,
        /// so the maximized window does not cover the taskbar. A 60-pixel taskbar on the left would
        /// give a max position x of 60.
        /// </summary>
        private static void WmGetMinMaxInfo(IntPtr hwnd, IntPtr lParam)
        {

            MINMAXINFO mmi = (MINMAXINFO)Marshal.PtrToStructure(lParam, typeof(MINMAXINFO));
            int MONITOR_DEFAULTTONEAREST = 0x00000002;
            IntPtr monitor = MonitorFromWindow(hwnd, MONITOR_DEFAULTTONEAREST);

            // If no monitor handle is returned, the structure is written back unchanged.
            if (monitor != IntPtr.Zero)
            {

                MONITORINFO monitorInfo = new MONITORINFO();
                GetMonitorInfo(monitor, monitorInfo);
                RECT rcWorkArea = monitorInfo.rcWork;
                RECT rcMonitorArea = monitorInfo.rcMonitor;
                mmi.ptMaxPosition.x = Math.Abs(rcWorkArea.left - rcMonitorArea.left);
                mmi.ptMaxPosition.y = Math.Abs(rcWorkArea.top - rcMonitorArea.top);
                mmi.ptMaxSize.x = Math.Abs(rcWorkArea.right - rcWorkArea.left);
                mmi.ptMaxSize.y = Math.Abs(rcWorkArea.bottom - rcWorkArea.top);
            }

            // Copies the adjusted values back into the caller's buffer, which is how the system
            // sees the new limits.
            Marshal.StructureToPtr(mmi, lParam, true);
        }
        #endregion

        /// <summary>
        /// Runs once the window is shown. It registers this window as the application's main
        /// window, closes the splash screen, and opens the solution named by the first command-line
        /// argument, but only if that file exists.
        /// </summary>
        private void win_Loaded(object sender, RoutedEventArgs e)
        {
            MainWindow.WindowState = WindowState.Normal;

            // Store a reference to the running window
            Application.Current.MainWindow = this;

            // Close the splash screen
            App.Bootstrapper.CloseSplashScreen();

            //open project from command line
            if (App.StartupArgs != null && App.StartupArgs.Length > 0 && System.IO.File.Exists(App.StartupArgs[0]))
            {
                OpenSolutionArgs osa = new OpenSolutionArgs();
                osa.SolutionPath = App.StartupArgs[0];
                // An empty string is passed here for the source device assignment.
                osa.SourceDeviceAssignment = string.Empty;
                SolutionCommands.OpenSolutionCommand.Execute(osa);
            }               
        }

        /// <summary>
        /// Restoring here instead of in the constructor means the dock manager is fully loaded
        /// before its layout is replaced.
        /// </summary>
        private void DockManager_Loaded(object sender, RoutedEventArgs e)
        {
            RestoreLayout();
        }

    }
}
