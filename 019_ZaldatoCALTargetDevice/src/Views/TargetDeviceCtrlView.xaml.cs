using System;

using System.Windows;
using System.Windows.Controls;
using Zaldato.CAL.TargetDevice.ViewModels;

namespace Zaldato.CAL.TargetDevice.Views
{
    /// <summary>
    /// Interaction logic for TargetDeviceCtrlView.xaml
    /// </summary>
    public partial class TargetDeviceCtrlView : UserControl
    {
        /// <summary>
        /// View Model 
        /// </summary>
        public TargetDeviceCtrlViewModel  Model
        {
            get { return DataContext as TargetDeviceCtrlViewModel; }
            set
            {
                // Setting null only clears DataContext; the control setup below runs only for a
                // non-null model.
                DataContext = value;
                if (DataContext != null)
                {
                    // Failures from the device control are swallowed; DataContext stays set even
                    // if the control was not initialized.
                    try
                    {
                        // Hide Filter Combo
                        this.targetDeviceCtrl.SetCtrlPropertyLongVal("EnableFilterCombo", 0);
                        this.targetDeviceCtrl.SetCtrlPropertyLongVal("EnableAccessPath", 0);

                        // Filter combo and access path are switched off before Initialize runs.
                        // The control gets the UI culture's LCID, e.g. 1033 for en-US.
                        this.targetDeviceCtrl.Initialize(System.Globalization.CultureInfo.CurrentUICulture.LCID);
                        this.targetDeviceCtrl.SetDeviceAssignment(Model.Communication);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        Zaldato.SYCONnet.netOPCDeviceAssignmentControl targetDeviceCtrl;
        
        bool disposed = false;
        System.Windows.Forms.Integration.WindowsFormsHost host = null; 

        /// <summary>
        /// Konstruktor der View zur Auswahl des Target-Device
        /// </summary>
        public TargetDeviceCtrlView()
		{
            InitializeComponent();
            host = new System.Windows.Forms.Integration.WindowsFormsHost();
            // Created with the view, so the Model setter can use it any time after construction.
            targetDeviceCtrl = new Zaldato.SYCONnet.netOPCDeviceAssignmentControl();
            host.Child = targetDeviceCtrl;
            // Add the interop host control to the Grid  
            // control's collection of child controls. 
            this.gridTargetDev.Children.Add(host);
        }

        /// <summary>
        /// Destruktoren für die eigenen Objekte
        /// </summary>
        ~TargetDeviceCtrlView()
        {
            // From the finalizer only the disposed flag is set; managed objects are not touched.
            Dispose(false);
        }

        #region IDisposable Members

        /// <summary>
        /// Destructor of the object
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Destructor (dispose) implementation of the object
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Cleanup code for managed objects
                    if (this.Model != null)
                    {
                        this.Model.Dispose();
                        // Clearing Model sets DataContext to null, so the setter skips the control
                        // setup.
                        this.Model = null;
                    }
                    if (this.targetDeviceCtrl != null)
                    {
                        this.targetDeviceCtrl.Dispose();
                        this.targetDeviceCtrl = null;
                    }
                }
                this.disposed = true;
            }
        }

        #endregion
    }
}
