// Stands in for the netOPCODMDeviceAssignmentLib interop (the device-assignment interfaces through which
// the netOPC device-assignment and driver-selection ActiveX controls read and write a project's ODM
// assignment). Written from 011's CommunicationSettingEx, which implements them for the controls; the
// grouping of members follows the regions of that class. The type library's IIDs are not in the tree.
namespace netOPCODMDeviceAssignmentLib
{
    public interface INetOPCODMDeviceAssignment
    {
        void GetAssignment(out string pbstrAssignment);
        void SetAssignment(string bstrAssignment);
        void GetBrowseDriverFilter(out string pbstrFilter);
        void SetBrowseDriverFilter(string bstrFilter);
        void GetBrowseInfoFilter(out string pbstrFilter);
        void SetBrowseInfoFilter(string bstrFilter);
    }

    public interface INetOPCODMDeviceAssignmentEx : INetOPCODMDeviceAssignment
    {
        void GetCurrentBrowseInfoFilter(out string pbstrFilter);
        void SetCurrentBrowseInfoFilter(string bstrFilter);
    }

    public interface INetOPCODMDeviceAssignmentFMT
    {
        void GetDataFMT(out string pbstrDataFMT);
        void SetDataFMT(string bstrDataFMT);
    }

    public interface IODMV3DeviceAssignmentLocal
    {
        string GetLocalAssignment();
        void IsLocalAssigned();
        void IsLocalConnected();
        void RequestLocalConnection();
        void ReleaseLocalConnection();
    }

    /// <summary>The library's coclass interface.</summary>
    public interface netOPCODMDeviceAssignment : INetOPCODMDeviceAssignment
    {
    }
}
