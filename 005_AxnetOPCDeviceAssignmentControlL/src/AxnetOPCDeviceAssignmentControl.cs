/*
 * Wraps a COM ActiveX control in a Windows Forms AxHost so .NET code can host it and call its
 * methods. After the control is created, AttachInterfaces casts the underlying object to the
 * control's interface and stores it in ocx. Each public method then passes its arguments unchanged
 * to ocx.
 */
using System;
using System.Windows.Forms;

namespace AxnetOPCDeviceAssignmentControlLib
{
    [System.Windows.Forms.AxHost.ClsidAttribute("{e109def3-e146-4615-a897-246eedfc0cf1}")]
    [System.ComponentModel.DesignTimeVisible(true)]
    public class AxnetOPCDeviceAssignmentControl : System.Windows.Forms.AxHost
    {
        /// <summary>
        /// Only AttachInterfaces assigns this field, and it stays null if that cast fails.
        /// </summary>
        private netOPCDeviceAssignmentControlLib.INetOPCDeviceAssignmentControl ocx;

        /// <summary>
        /// The base constructor gets the same CLSID as the class attribute, without the braces.
        /// </summary>
        public AxnetOPCDeviceAssignmentControl()
            : base("e109def3-e146-4615-a897-246eedfc0cf1")
        { }

        public virtual void SetDeviceAssignmentIntf(object pDevAssignment)
        {
            // All five methods use this guard, so a call before attachment raises the AxHost state
            // exception naming the method instead of a NullReferenceException.
            if (ocx == null) throw new AxHost.InvalidActiveXStateException("SetDeviceAssignmentIntf", AxHost.ActiveXInvokeKind.MethodInvoke);
            ocx.SetDeviceAssignmentIntf(pDevAssignment);
        }

        public virtual void Initialize(uint ulLanguage)
        {
            if (ocx == null) throw new AxHost.InvalidActiveXStateException("Initialize", AxHost.ActiveXInvokeKind.MethodInvoke);
            ocx.Initialize(ulLanguage);
        }

        public virtual void ReleaseDeviceAssignmentIntf()
        {
            if (ocx == null) throw new AxHost.InvalidActiveXStateException("ReleaseDeviceAssignmentIntf", AxHost.ActiveXInvokeKind.MethodInvoke);
            ocx.ReleaseDeviceAssignmentIntf();
        }

        public virtual void SetCtrlPropertyLongVal(string bstrPropName, int lPropValue)
        {
            if (ocx == null) throw new AxHost.InvalidActiveXStateException("SetCtrlPropertyLongVal", AxHost.ActiveXInvokeKind.MethodInvoke);
            ocx.SetCtrlPropertyLongVal(bstrPropName, lPropValue);
        }

        public virtual void SetCtrlPropertyStringVal(string bstrPropName, string bstrPropValue)
        {
            if (ocx == null) throw new AxHost.InvalidActiveXStateException("SetCtrlPropertyStringVal", AxHost.ActiveXInvokeKind.MethodInvoke);
            ocx.SetCtrlPropertyStringVal(bstrPropName, bstrPropValue);
        }

        protected override void AttachInterfaces()
        {
            // Any exception from GetOcx or the cast is swallowed here, leaving ocx null so later
            // calls fail at their guards.
            try
            {
                ocx = (netOPCDeviceAssignmentControlLib.INetOPCDeviceAssignmentControl)this.GetOcx();
            }
            catch (Exception)
            {
            }
        }
    }
}
