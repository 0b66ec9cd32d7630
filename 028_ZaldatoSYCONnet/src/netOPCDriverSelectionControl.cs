/*
 * Wraps a hosted ActiveX control in a WinForms UserControl that it fills, and forwards each public
 * call straight to it. Callers create the control, call Initialize with a language ID, hand over a
 * device assignment object, set named properties, and release the assignment when finished.
 * Dispose tears down the wrapped control once.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldato.SYCONnet
{
    public class netOPCDriverSelectionControl : UserControl
    {
        /// <summary>
        /// Set at the end of the first Dispose so that later calls return at once.
        /// </summary>
        private bool disposed;
        private System.ComponentModel.IContainer components;
        private AxnetOPCDriverSelectionControlLib.AxnetOPCDriverSelectionControl axnetOPCDriverSelectionControl1;

        #region public methods

        /// <summary>
        /// Constructor.
        /// </summary>
        public netOPCDriverSelectionControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes the control.
        /// </summary>
        /// <param name="language">The language ID that supported by the control.</param>
        public void Initialize(int language)
        {
            // The int is cast to UInt32. In the default unchecked context a negative ID wraps, so
            // -1 arrives as 4294967295.
            axnetOPCDriverSelectionControl1.Initialize((UInt32)language);
        }

        /// <summary>
        /// Releases the device assignment.
        /// </summary>
        public void ReleaseDeviceAssignment()
        {
            axnetOPCDriverSelectionControl1.ReleaseDeviceAssignmentIntf();
        }

        /// <summary>
        /// Sets the netDeviceAssignment.
        /// </summary>
        /// <param name="deviceAssignment">The netDeviceAssignment object.</param>
        public void SetDeviceAssignment(object deviceAssignment)
        {
            // The object is passed on as is, with no type check here.
            axnetOPCDriverSelectionControl1.SetDeviceAssignmentIntf(deviceAssignment);
        }

        /// <summary>
        /// Sets a control property with an Int32 value
        /// </summary>
        /// <param name="propValue">The value to set.</param>
        public void SetCtrlPropertyLongVal(string propName, Int32 propValue)
        {
            axnetOPCDriverSelectionControl1.SetCtrlPropertyLongVal(propName, propValue);
        }

        /// <summary>
        /// Sets a control property with a string value
        /// </summary>
        /// <param name="propValue">The value to set.</param>
        public void SetCtrlPropertyStringVal(string propName, string propValue)
        {
            axnetOPCDriverSelectionControl1.SetCtrlPropertyStringVal(propName, propValue);
        }


        #endregion

        #region protected/private methods

        /// <summary>
        /// Dispose unmanaged instances.
        /// </summary>
        /// <param name="disposing">Pass true if function is called
        /// by the user else false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if (axnetOPCDriverSelectionControl1 != null)
                {
                    axnetOPCDriverSelectionControl1.Dispose();
                    // Clearing the field means later code finds no wrapped control to dispose.
                    axnetOPCDriverSelectionControl1 = null;
                }
            }


            // Base cleanup runs whether or not disposing is true. When it is false, the owned
            // components are left alone.
            base.Dispose(disposing);
            disposed = true;
        }

        /// <summary>
        /// BeginInit/EndInit bracket the property setup so that OcxState, which is read from the
        /// resources, is applied together with the rest. SuspendLayout holds back layout until the
        /// child control is docked and added.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(netOPCDriverSelectionControl));
            this.axnetOPCDriverSelectionControl1 = new AxnetOPCDriverSelectionControlLib.AxnetOPCDriverSelectionControl();
            ((System.ComponentModel.ISupportInitialize)(this.axnetOPCDriverSelectionControl1)).BeginInit();
            this.SuspendLayout();
            // 
            // axnetOPCDriverSelectionControl1
            // 
            this.axnetOPCDriverSelectionControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.axnetOPCDriverSelectionControl1.Enabled = true;
            this.axnetOPCDriverSelectionControl1.Location = new System.Drawing.Point(0, 0);
            this.axnetOPCDriverSelectionControl1.Name = "axnetOPCDriverSelectionControl1";
            this.axnetOPCDriverSelectionControl1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axnetOPCDriverSelectionControl1.OcxState")));
            this.axnetOPCDriverSelectionControl1.Size = new System.Drawing.Size(400, 300);
            this.axnetOPCDriverSelectionControl1.TabIndex = 0;
            // 
            // netOPCDriverSelectionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.axnetOPCDriverSelectionControl1);
            this.Name = "netOPCDriverSelectionControl";
            this.Size = new System.Drawing.Size(400, 300);
            ((System.ComponentModel.ISupportInitialize)(this.axnetOPCDriverSelectionControl1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
