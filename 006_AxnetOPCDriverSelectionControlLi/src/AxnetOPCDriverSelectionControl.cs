/*
 * Hosts an ActiveX control in Windows Forms through AxHost and forwards five method calls to its
 * COM interface. AxHost calls AttachInterfaces once the underlying COM object has been created,
 * and that method casts the object to the interface and stores it in ocx. Every forwarding method
 * checks ocx first and throws InvalidActiveXStateException while it is null, so callers must wait
 * until the control has been created.
 */
namespace AxnetOPCDriverSelectionControlLib
{
    /// <summary>
    ///  Wrapper for the netOPCDriverSelectionControl control class
    /// </summary>
    [System.ComponentModel.DesignTimeVisible(true)]
    [System.Windows.Forms.AxHost.ClsidAttribute("{4ec308e1-2dd5-4718-99b3-210c08165260}")]
    public class AxnetOPCDriverSelectionControl : System.Windows.Forms.AxHost
    {
        /// <summary>
        /// Typed view of the hosted COM object; it stays null until AttachInterfaces succeeds, and
        /// each forwarding method relies on that null check.
        /// </summary>
        private netOPCDriverSelectionControlLib.INetOPCDriverSelectionControl ocx;
        
        /// <summary>
        /// Passes the same CLSID as the class attribute so AxHost creates that COM class.
        /// </summary>
        public AxnetOPCDriverSelectionControl() : 
                base("4ec308e1-2dd5-4718-99b3-210c08165260")
        {
        }        

        public virtual void Initialize(uint ulLanguage)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Initialize", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.Initialize(ulLanguage);
        }
        
        public virtual void ReleaseDeviceAssignmentIntf()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ReleaseDeviceAssignmentIntf", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ReleaseDeviceAssignmentIntf();
        }
        
        /// <summary>
        /// The value is handed to the control unchanged, with no check of its type or nullness
        /// here.
        /// </summary>
        public virtual void SetDeviceAssignmentIntf(object pDevAssignment)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetDeviceAssignmentIntf", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetDeviceAssignmentIntf(pDevAssignment);
        }                
        
        public virtual void SetCtrlPropertyLongVal(string bstrPropName, int lPropValue)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetCtrlPropertyLongVal", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetCtrlPropertyLongVal(bstrPropName, lPropValue);
        }
        
        /// <summary>
        /// Works like SetCtrlPropertyLongVal but forwards a string value; the property name is
        /// passed through as given.
        /// </summary>
        public virtual void SetCtrlPropertyStringVal(string bstrPropName, string bstrPropValue)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetCtrlPropertyStringVal", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetCtrlPropertyStringVal(bstrPropName, bstrPropValue);
        }

        protected override void AttachInterfaces()
        {
            try
            {
                this.ocx = ((netOPCDriverSelectionControlLib.INetOPCDriverSelectionControl)(this.GetOcx()));
            }
            catch (System.Exception)
            {
            }
        }
    }
}
