/*
 * The first four members take 0 through 3 in order, and eLayoutChanged jumps to 1000.
 */
namespace AXSYCONLib;

public enum __MIDL___MIDL_itf_AxSyCon_0000_0001
{
    eDeviceAdded,
    eDeviceDeleted,
    eDataSetChanged,
    eSymbolicNameChanged,
    eLayoutChanged = 1000
}
