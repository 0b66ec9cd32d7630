/*
 * Defines protocol choices and the device property names that change events report via ToString.
 */
namespace Zaldato.Net.ENDevCfgCtrl.Models
{
    public enum ENetWorkProtocols
    {
        None = 0,
        NetIdent = 1 ,
        DCP = 2,
        /// <summary>
        /// The value 3 is the sum of NetIdent (1) and DCP (2).
        /// </summary>
        NetIdent_and_DCP = 3
    }

    public enum EProperties
    {
        IP = 0,
        SubNetMask = 1,
        Gateway = 2,
        Mac = 3,
        Protocol = 4,
        DeviceName = 5,
    }
}
