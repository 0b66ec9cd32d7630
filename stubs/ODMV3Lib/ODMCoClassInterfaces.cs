// Stands in for the coclass interfaces and the event interface of the vendor's ODMV3 type library
// (the ODM COM server's interop) that 029_ODMV3Lib uses but does not hold: ODM, ODMDeviceConnection,
// EnumBSTR, EnumQueues and IODMCallback_Event. Each coclass interface carries the IID of its default
// interface, as the tree's coclasses list it first, so a returned COM object casts to it.
// Compiled into 029's assembly (ODMV3Lib): these types and 029's interfaces name each other.
using System.Runtime.InteropServices;

namespace ODMV3Lib
{
    /// <summary>Source interface of ODMClass and ODMDeviceConnectionClass. No code in the tree
    /// subscribes to its events (callers hand an IODMCallback to Advise/Download), so it has no members.</summary>
    [ComVisible(false)]
    public interface IODMCallback_Event
    {
    }

    [ComImport, Guid("1CA2C3AF-749C-48C0-9776-DE37F771EE6C"), CoClass(typeof(ODMClass))]
    public interface ODM : IODM, IODMCallback_Event
    {
    }

    [ComImport, Guid("D7009317-8274-49BA-BE3B-D9E48CF9C126"), CoClass(typeof(ODMDeviceConnectionClass))]
    public interface ODMDeviceConnection : IODMDeviceConnection, IODMCallback_Event
    {
    }

    [ComImport, Guid("D92DA016-9D34-490D-8A7A-8DCB7FA0A9A9"), CoClass(typeof(EnumBSTRClass))]
    public interface EnumBSTR : IEnumBSTR
    {
    }

    [ComImport, Guid("DA9E7724-C0DC-415B-8AF5-1835791F36FF"), CoClass(typeof(EnumQueuesClass))]
    public interface EnumQueues : IEnumQueue
    {
    }
}
