// Stands in for the interfaces of the netOPC device-assignment ActiveX (CLSID e109def3-e146-4615-a897-246eedfc0cf1)
// and driver-selection ActiveX (CLSID 4ec308e1-2dd5-4718-99b3-210c08165260), which the AxHost wrappers in
// 005 and 006 cast the control to. Written from those wrappers; the type libraries' IIDs are not in the tree,
// so the cast of a real control fails and the wrappers report the control as not created.
namespace netOPCDeviceAssignmentControlLib
{
    public interface INetOPCDeviceAssignmentControl
    {
        void Initialize(uint ulLanguage);
        void SetDeviceAssignmentIntf(object pDevAssignment);
        void ReleaseDeviceAssignmentIntf();
        void SetCtrlPropertyLongVal(string bstrPropName, int lPropValue);
        void SetCtrlPropertyStringVal(string bstrPropName, string bstrPropValue);
    }
}

namespace netOPCDriverSelectionControlLib
{
    public interface INetOPCDriverSelectionControl
    {
        void Initialize(uint ulLanguage);
        void SetDeviceAssignmentIntf(object pDevAssignment);
        void ReleaseDeviceAssignmentIntf();
        void SetCtrlPropertyLongVal(string bstrPropName, int lPropValue);
        void SetCtrlPropertyStringVal(string bstrPropName, string bstrPropValue);
    }
}
