/*
 * Hosts an ActiveX device-assignment control inside a WinForms UserControl, docked to fill it, and
 * forwards each public call to that control. Every forwarding method catches and discards any
 * exception, so callers get no error signal. If setup or any call fails, the user sees no change.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace Zaldato.SYCONnet
{
    public class netOPCDeviceAssignmentControl : UserControl
    {
        private bool disposed = false;
        private IContainer components;
        private AxnetOPCDeviceAssignmentControlLib.AxnetOPCDeviceAssignmentControl axnetOPCDeviceAssignmentControl1;

        public netOPCDeviceAssignmentControl()
        {
            InitializeComponent();
        }

        public void Initialize(int language)
        {
            try
            {
                axnetOPCDeviceAssignmentControl1.Initialize((uint)language);
            }
            catch (Exception)
            {
            }
        }

        public void ReleaseDeviceAssignment()
        {
            try
            {
                axnetOPCDeviceAssignmentControl1.ReleaseDeviceAssignmentIntf();
            }
            catch (Exception)
            {
            }
        }

        public void SetDeviceAssignment(object deviceAssignment)
        {
            try
            {
                axnetOPCDeviceAssignmentControl1.SetDeviceAssignmentIntf(deviceAssignment);
            }
            catch (Exception)
            {
            }
        }

        public void SetCtrlPropertyLongVal(string propName, long propValue)
        {
            try
            {
                // In the default unchecked context only the low 32 bits survive the cast, so
                // 4294967297 arrives as 1.
                axnetOPCDeviceAssignmentControl1.SetCtrlPropertyLongVal(propName, (int)propValue);
            }
            catch (Exception)
            {
            }
        }

        public void SetCtrlPropertyStringVal(string propName, string propValue)
        {
            try
            {
                axnetOPCDeviceAssignmentControl1.SetCtrlPropertyStringVal(propName, propValue);
            }
            catch (Exception)
            {
            }
        }
        #region Dispose

        protected override void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls do nothing after the first.
            if (!this.disposed)
            {
                if (disposing)
                {
                    if (components != null)
                    {
                        components.Dispose();
                    }
                    if (this.axnetOPCDeviceAssignmentControl1 != null)
                    {
                        this.axnetOPCDeviceAssignmentControl1.Dispose();
                        // Clearing the field makes later forwarding calls throw
                        // NullReferenceException, which their catch blocks swallow.
                        this.axnetOPCDeviceAssignmentControl1 = null;
                    }
                }
                base.Dispose(disposing);
                this.disposed = true;
            }
        }

        #endregion Dispose

        #region Windows Form Designer generated code

        /// <summary>
        /// The hosted control's saved state is read from resources via OcxState. If any step here
        /// throws, it is swallowed, and the field may stay null or half set up, so later forwarding
        /// calls quietly fail.
        /// </summary>
        private void InitializeComponent() {
            try
            {
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(netOPCDeviceAssignmentControl));
                this.axnetOPCDeviceAssignmentControl1 = new AxnetOPCDeviceAssignmentControlLib.AxnetOPCDeviceAssignmentControl();
                ((System.ComponentModel.ISupportInitialize)(this.axnetOPCDeviceAssignmentControl1)).BeginInit();
                this.SuspendLayout();
                this.axnetOPCDeviceAssignmentControl1.Dock = System.Windows.Forms.DockStyle.Fill;
                this.axnetOPCDeviceAssignmentControl1.Enabled = true;
                this.axnetOPCDeviceAssignmentControl1.Location = new System.Drawing.Point(0, 0);
                this.axnetOPCDeviceAssignmentControl1.Name = "axnetOPCDeviceAssignmentControl1";
                this.axnetOPCDeviceAssignmentControl1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axnetOPCDeviceAssignmentControl1.OcxState")));
                this.axnetOPCDeviceAssignmentControl1.Size = new System.Drawing.Size(400, 300);
                this.axnetOPCDeviceAssignmentControl1.TabIndex = 0;
                this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                this.Controls.Add(this.axnetOPCDeviceAssignmentControl1);
                this.Name = "netOPCDeviceAssignmentControl";
                this.Size = new System.Drawing.Size(400, 300);
                ((System.ComponentModel.ISupportInitialize)(this.axnetOPCDeviceAssignmentControl1)).EndInit();
                this.ResumeLayout(false);
            }
            catch (Exception)
            {
            }

        }
        #endregion


    }
}
