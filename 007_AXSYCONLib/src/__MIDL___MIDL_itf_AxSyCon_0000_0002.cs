/*
 * eController starts at 1000, so the next three members are 1001 through 1003; eNoDetail is 8000.
 */
namespace AXSYCONLib;

public enum __MIDL___MIDL_itf_AxSyCon_0000_0002
{
    eController = 1000,
    eGateway,
    eDevice,
    eAdapter,
    eNoDetail = 8000
}
