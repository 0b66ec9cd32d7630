namespace Zaldato.Net.NetX
{
    /// <summary>
    /// Result codes of the ODM calls: ODMDeviceConnection.Connection() answers 0 on success.
    /// </summary>
    public enum ZaldatoResult
    {
        ODM_EOK = 0
    }
}
