/*
 * Embeds a Windows Forms device-assignment control inside a WPF user control, using a
 * WindowsFormsHost placed in the grid. Assigning a non-null Model sets it as DataContext, then
 * configures the control and hands it the communication setting of the OPC configuration taken
 * from the project service. Online and restricted state are pushed into the control as 1/0 integer
 * properties. Dispose releases the model, the control's device assignment, the control and the
 * host, in that order.
 */
using Zaldato.CAL.Infrastructure;
using Zaldato.CAL.Infrastructure.Interface;
using Zaldato.Model.OPCConfiguration;
using Zaldato.SYCONnet;
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Forms.Integration;

namespace Zaldato.CAL.CommunicationSettings.DeviceAssignment
{
    public partial class DeviceAssignmentView : UserControl, IDeviceAssignmentView
    {
        private netOPCDeviceAssignmentControl netOPCDeviceAssignment;
        private bool disposed;
        private System.Windows.Forms.Integration.WindowsFormsHost host;

        /// <summary>
        /// Builds the host and control and adds the host to the grid here, so the control already
        /// exists before any Model is assigned.
        /// </summary>
        public DeviceAssignmentView(IProjectService projectService)
        {
            InitializeComponent();

            host = new System.Windows.Forms.Integration.WindowsFormsHost();
            this.netOPCDeviceAssignment = new netOPCDeviceAssignmentControl();
            host.Child = this.netOPCDeviceAssignment;

            this.grid.Children.Add(host);

            // The as cast leaves OPCConfiguration null when the service is not an
            // OPCConfiguration; SetDeviceAssignment then throws inside its own try block.
            OPCConfiguration = projectService as OPCConfiguration;
        }


        /// <summary>
        /// Passes false, so the finalizer only sets the disposed flag and touches no managed
        /// object.
        /// </summary>
        ~DeviceAssignmentView()
        {
            Dispose(false);
        }

        public Model.OPCConfiguration.OPCConfiguration OPCConfiguration { get; private set; }

        public IModel Model
        {
            get { return DataContext as IModel; }
            set
            {
                DataContext = value;

                if (DataContext != null)
                {
                    try
                    {
                        // Initialize runs first so that the language and visibility options are
                        // set on the control before the communication setting is passed to it.
                        Initialize();
                        SetDeviceAssignment();
                    }
                    catch (Exception)
                    {
                        /* Normally, if you have in the control in the networkconfigurationview enabled the ExceptionHandlingMode Debug,
                         * then you'll get a MessageBox telling you, where the exception was thrown. Since we disable this behavior,
                         * we need to catch the exceptions here and handle it.
                         * Otherwise all exceptions causes the application to crash
                         */
                    }
                }
            }
        }

        #region IDispose

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposed flag makes repeat calls do nothing. Setting Model to null goes through the
        /// setter, which stores null as DataContext and so skips the initialization branch.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    if (this.Model != null)
                    {
                        Model.Dispose();
                        Model = null;
                    }

                    if (netOPCDeviceAssignment != null)
                    {
                        // The assignment is released before the control is disposed, because the
                        // release call goes through the control itself.
                        ReleaseDeviceAssignment();
                        netOPCDeviceAssignment.Dispose();
                        netOPCDeviceAssignment = null;
                    }

                    if (host != null)
                    {
                        host.Dispose();
                        host = null;
                    }
                }

                disposed = true;
            }
        }

        #endregion

        /// <summary>
        /// Passes the LCID of the current UI culture to the control, then turns off the access-path
        /// windows and the filter combo box by setting each property to 0; any failure is handed to
        /// Log.
        /// </summary>
        private void Initialize()
        {
            try
            {
                // initialize the control
                netOPCDeviceAssignment.Initialize(CultureInfo.CurrentUICulture.LCID);
                // hide COM access path related config windows
                netOPCDeviceAssignment.SetCtrlPropertyLongVal("EnableAccessPath", 0);
                // hide filter combobox
                netOPCDeviceAssignment.SetCtrlPropertyLongVal("EnableFilterCombo", 0);
            }
            catch (Exception exception)
            {
                Log(exception);
            }
        }

        private void Log(Exception exception)
        {
        }

        private void ReleaseDeviceAssignment()
        {
            try
            {
                // release device assignment
                netOPCDeviceAssignment.ReleaseDeviceAssignment();
            }
            catch (Exception exception)
            {
                Log(exception);
            }
        }

        private void SetDeviceAssignment()
        {
            try
            {
                ICommunicationSetting communicationSetting = OPCConfiguration.CommunicationSetting;
                netOPCDeviceAssignment.SetDeviceAssignment(communicationSetting);
            }
            catch (Exception exception)
            {
                Log(exception);
            }
        }

        /// <summary>
        /// Maps true to 1 and false to 0. After Dispose the control field is null, so the call is
        /// ignored.
        /// </summary>
        public void ChangeOnlineState(bool online)
        {
            if (this.netOPCDeviceAssignment != null)
            {
                netOPCDeviceAssignment.SetCtrlPropertyLongVal("OnlineState", online ? 1 : 0);
            }
        }

        /// <summary>
        /// Uses the same 1/0 mapping for RestrictedMode, and is likewise skipped once the control
        /// has been disposed.
        /// </summary>
        public void SetRestrictedMode(bool restricted)
        {
            if (this.netOPCDeviceAssignment != null)
            {
                netOPCDeviceAssignment.SetCtrlPropertyLongVal("RestrictedMode", restricted ? 1 : 0);
            }
        }
    }
}
