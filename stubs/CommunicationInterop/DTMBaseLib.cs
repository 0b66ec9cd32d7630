// Stands in for DTMBaseLib, the DTM base interop, of which 011's CommunicationSettingEx implements the
// data administration interface (commit/revert/validate and the server registration) for the
// device-assignment controls. Written from that class; the type library's IIDs are not in the tree.
namespace DTMBaseLib
{
    public interface IDataAdmin
    {
        void Commit();
        void Revert();
        void IsValid();
        void RegisterServer(object pCalback);
        void UnRegisterServer();
    }
}
