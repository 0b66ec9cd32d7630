namespace GardeVia.Bootstrapper
{
    /// <summary>
    /// What is known of one package: nothing yet, the result of detection, or the apply under way.
    /// </summary>
    public enum PackageItemState
    {
        Unknown,
        NotInstalled,
        Installed,
        Uninstalled,
        InProgress
    }
}
