namespace Zaldato.CAL.Infrastructure
{
    /// <summary>
    /// stores options of a FDT-runtime.
    /// </summary>
    public static class KindOfProperty
    {
        /// <summary>
        /// if is true, a new reloading will be started once FDT-Server runtime is loaded . For using of "x-path" the value is always "false".
        /// </summary>
        public static readonly string ReloadCatalogByStart = "ReloadCatalogByStart";

        /// <summary>
        /// Stores the FDT protocol type: CATI_FDT122 for ".dbm" and CATI_FDT200 for ".dtx"
        /// </summary>
        public static readonly string FdtProtocol = "FdtProtocol";
    }
}
