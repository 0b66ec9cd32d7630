// Stands in for the event multicasters that the ActiveX import of the network view control
// generates beside its AxHost wrappers and that 002 lacks (modelled on 004's): the sink objects
// 002's CreateSink connects to the controls' event connection points. Each forwards a control
// event to its wrapper's Raise method with the wrapper as sender, and copies back what handlers
// set in the by-ref arguments.
namespace AxAXSYCONLib
{
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class AxAxNetworkViewEventMulticaster : AXSYCONLib._DAxNetworkViewEvents
    {
        private AxAxNetworkView parent;

        public AxAxNetworkViewEventMulticaster(AxAxNetworkView parent)
        {
            this.parent = parent;
        }

        public virtual void OnConfigurationUpdated(string bstrSystemtag, AXSYCONLib.UpdateDevice lDeviceKind, AXSYCONLib.UpdateAction lAction)
        {
            _DAxNetworkViewEvents_OnConfigurationUpdatedEvent e = new _DAxNetworkViewEvents_OnConfigurationUpdatedEvent(bstrSystemtag, lDeviceKind, lAction);
            parent.RaiseOnOnConfigurationUpdated(parent, e);
        }

        public virtual void OnPrepareConfigurationUpdate(string bstrSystemtag, AXSYCONLib.UpdateDevice lDeviceKind, AXSYCONLib.UpdateAction lAction, ref bool vaSuccess, ref string pbstrErrorResult)
        {
            _DAxNetworkViewEvents_OnPrepareConfigurationUpdateEvent e = new _DAxNetworkViewEvents_OnPrepareConfigurationUpdateEvent(bstrSystemtag, lDeviceKind, lAction, vaSuccess, pbstrErrorResult);
            parent.RaiseOnOnPrepareConfigurationUpdate(parent, e);
            vaSuccess = e.vaSuccess;
            pbstrErrorResult = e.pbstrErrorResult;
        }
    }

    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class AxAxProjectTreeEventMulticaster : AXSYCONLib._DAxProjectTreeEvents
    {
        private AxAxProjectTree parent;

        public AxAxProjectTreeEventMulticaster(AxAxProjectTree parent)
        {
            this.parent = parent;
        }
    }
}
