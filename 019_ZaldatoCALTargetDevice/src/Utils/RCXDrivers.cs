/*
 * Holds the driver identifier strings and the browse filter that InitTargetDeviceWizzard passes to
 * the communication settings.
 */
using Zaldato.CAL.Infrastructure;

namespace Zaldato.CAL.TargetDevice.Utils
{
    public static class RCXDrivers
    {
        public static readonly string DRV_CIFX = "{368BEC5B-0E92-4C0E-B4A9-64F62AE7AAFA}";
        public static readonly string DRV_NETX = "{B54C8CC7-F333-4135-8405-6E12FC88EE62}";

        /// <summary>
        /// Joins both driver IDs into one string, separated by a semicolon.
        /// </summary>
        public static string AllDrivers()
        {
            return (string.Format("{0};{1}", DRV_CIFX, DRV_NETX));
        }
    }   

    public static class BrowseInfoFilter
    {
        // Filter the following communication classes:
        // 0x0002 Config/Maintenance Process 
        // 0x0004 Data-Related Protocol 
        // 0x0009 Drive 
        public static readonly string Suitable = "CCLASS=(0x0002)|(0x0004)|(0x0009)";
    }
}
