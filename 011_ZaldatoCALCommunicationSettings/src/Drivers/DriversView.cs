/*
 * Embeds a Windows Forms OPC driver selection control in a WPF user control and binds it to the
 * project's OPC communication setting. The constructor places the control in a WindowsFormsHost
 * inside the grid. The control's initialization and device assignment run both when its window
 * handle is created and whenever a non-null model is assigned, so either order works. Calls into
 * the control are wrapped so their exceptions go to Log and do not reach the caller. Dispose
 * releases the device assignment before destroying the control and then the host.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using Zaldato.CAL.Infrastructure.Interface;
using System.Windows.Forms.Integration;

namespace Zaldato.CAL.CommunicationSettings.Drivers
{
    /// <summary>
    /// Interaction logic for DriversView.xaml
    /// </summary>
    public partial class DriversView :
        System.Windows.Controls.UserControl, IDriversView
    {
        /// <summary>
        /// Guards Dispose so the model, control and host are released at most once.
        /// </summary>
        private bool disposed;

        private Zaldato.SYCONnet.netOPCDriverSelectionControl netOPCDriverSelection;
        private WindowsFormsHost host;

        /// <summary>
        /// Initializes a new instance of the DriversView class.
        /// </summary>
        public DriversView(Zaldato.CAL.Infrastructure.IProjectService projectService)
        {
            InitializeComponent();

            host = new WindowsFormsHost();
            netOPCDriverSelection = new Zaldato.SYCONnet.netOPCDriverSelectionControl();
            // Subscribed before the control is given to the host, so the handler is attached
            // before the handle can exist.
            netOPCDriverSelection.HandleCreated += netOPCDriverSelection_HandleCreated;
            host.Child = netOPCDriverSelection;
            grid.Children.Add(host);
            // The as cast leaves OPCConfiguration null when the service is another type.
            // SetDeviceAssignment then fails inside its try block, and the exception is passed to
            // Log.
            this.OPCConfiguration = projectService as Zaldato.Model.OPCConfiguration.OPCConfiguration;
        }

        ~DriversView()
        {
            // From the finalizer only the disposed flag is set; the model, control and host are
            // not touched.
            Dispose(false);
        }

        public IModel Model
        {
            get
            {
                return DataContext as Infrastructure.Interface.IModel;
            }

            set
            {
                DataContext = value;
                // Skipped when the model is cleared, as Dispose does, so a null DataContext never
                // reinitializes the control.
                if (null != DataContext)
                {
                    try
                    {
                        Initialize();
                        SetDeviceAssignment();
                    }
                    catch (System.Exception)
                    {
                    }
                }
            }
        }

        public Zaldato.Model.OPCConfiguration.OPCConfiguration OPCConfiguration { get; private set; }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (false == disposed)
            {
                if (true == disposing)
                {
                    if (null != Model)
                    {
                        Model.Dispose();
                        Model = null;
                    }

                    if (null != netOPCDriverSelection)
                    {
                        // The assignment is released while the control still exists, since it is a
                        // call on the control itself.
                        ReleaseDeviceAssignment();
                        netOPCDriverSelection.Dispose();
                        netOPCDriverSelection = null;
                    }

                    if (null != host)
                    {
                        host.Dispose();
                        host = null;
                    }
                }

                disposed = true;
            }
        }

        private void Initialize()
        {
            try
            {
                // The control receives the UI language as a Windows LCID, for example 1033 for
                // en-US.
                netOPCDriverSelection.Initialize(CultureInfo.CurrentUICulture.LCID);
            }
            catch (System.Exception exception)
            {
                Log(exception);
            }
        }

        private void Log(System.Exception exception)
        {
        }

        private void netOPCDriverSelection_HandleCreated(System.Object sender, System.EventArgs e)
        {
            try
            {
                Initialize();
                SetDeviceAssignment();
            }
            catch (System.Exception)
            {
            }
        }

        private void ReleaseDeviceAssignment()
        {
            try
            {
                netOPCDriverSelection.ReleaseDeviceAssignment();
            }
            catch (System.Exception exception)
            {
                Log(exception);
            }
        }

        private void SetDeviceAssignment()
        {
            try
            {
                ICommunicationSetting communicationSetting = OPCConfiguration.CommunicationSetting;
                netOPCDriverSelection.SetDeviceAssignment(communicationSetting);
            }
            catch (System.Exception exception)
            {
                Log(exception);
            }
        }

        public void ChangeOnlineState(bool online)
        {
            try
            {
                // The bool is sent as a long property value: true becomes 1 and false becomes 0.
                netOPCDriverSelection.SetCtrlPropertyLongVal("OnlineState", online ? 1 : 0);
            }
            catch (System.Exception exception)
            {
                Log(exception);
            }
        }

        public void SetRestrictedMode(bool restricted)
        {
            try
            {
                netOPCDriverSelection.SetCtrlPropertyLongVal("RestrictedMode", restricted ? 1 : 0);
            }
            catch (System.Exception exception)
            {
                Log(exception);
            }
        }
    }
}
