/*
 * Holds the setup's user-visible strings as fixed English literals behind read-only properties, so
 * each property answers the same text on every call and nothing here localises them. The entries
 * that carry a {0} placeholder are format strings for string.Format. Several texts only make sense
 * combined with another one: the license sentence is built from three pieces, and
 * AnotherVersionExists takes one of the two control-panel names as its argument.
 */
namespace GardeVia.Bootstrapper.Properties
{
    /// <summary>
    /// The texts the setup window, its view model and the package list show.
    /// </summary>
    internal static class Resources
    {
        internal static string WindowTitle { get { return "GardeVia Setup"; } }
        internal static string LecenseAgreementWindowTitle { get { return "License Agreement"; } }
        internal static string SelectPackage { get { return "Select the components to install:"; } }
        internal static string InstallButtonText { get { return "Install"; } }
        internal static string UninstallButtonText { get { return "Uninstall"; } }
        internal static string ExitButtonText { get { return "Exit"; } }
        internal static string LicenseAgreementText { get { return "license agreement"; } }
        internal static string LicenseAgreementAcceptBegin { get { return "I accept the "; } }
        internal static string LicenseAgreementAcceptEnd { get { return "."; } }

        // {0}: the name of the installed product.
        internal static string AnotherProductInstalled { get { return "{0} is installed on this computer. Remove it before running this setup."; } }
        // {0}: Software or ProgramAndFunction, where the user can remove the other version.
        internal static string AnotherVersionExists { get { return "Another version of this software is installed. Remove it first in {0}."; } }
        // {0}: the status code of the detection.
        internal static string FailedToDetectPackages { get { return "Failed to detect the installed packages (error {0})."; } }
        internal static string ConfirmUninstall { get { return "Do you want to uninstall the software?"; } }
        internal static string ConfirmExit { get { return "Do you want to exit setup?"; } }
        internal static string InstallFailed { get { return "Installation failed."; } }
        internal static string UninstallFailed { get { return "Uninstallation failed."; } }
        internal static string UninstallSucceeded { get { return "Uninstallation completed."; } }
        internal static string RestartAndContinue { get { return "Restart the computer to continue the installation."; } }
        internal static string RestartAndComplete { get { return "Restart the computer to complete the installation."; } }
        /// <summary>
        /// For example, string.Format(AnotherVersionExists, ProgramAndFunction) gives "Another
        /// version of this software is installed. Remove it first in Programs and Features.", and
        /// passing Software instead names "Add or Remove Programs".
        /// </summary>
        internal static string Software { get { return "Add or Remove Programs"; } }
        internal static string ProgramAndFunction { get { return "Programs and Features"; } }
        internal static string RequireWindowXP { get { return "This software requires Windows XP or later."; } }
        internal static string RequireWindowXPSP3 { get { return "This software requires Windows XP Service Pack 3."; } }
        internal static string RequireWindowVistaSP2 { get { return "This software requires Windows Vista Service Pack 2."; } }

        internal static string RequiredComponents { get { return "Required components"; } }
        internal static string PackageNetFramework4 { get { return ".NET Framework 4"; } }
        internal static string PackageNetFramework35sp1 { get { return ".NET Framework 3.5 SP1"; } }
        internal static string PackageFrame { get { return "Frame"; } }
        internal static string PackageProfibusMasterDTM { get { return "Profibus Master DTM"; } }
        internal static string PackageProfibusGSDTM { get { return "Profibus GS DTM"; } }
        internal static string PackageBelveVikEC1 { get { return "BelveVik EC1"; } }
        internal static string PackageBelveVikProfibusMasterDTM { get { return "BelveVik Profibus Master DTM"; } }
        internal static string PackageBelveVikProfibusGSDTM { get { return "BelveVik Profibus GS DTM"; } }

        /// <summary>
        /// Of the five PackageItemState values, only Installed and Uninstalled have a text here, so
        /// Unknown, NotInstalled and InProgress get no state label from this class.
        /// </summary>
        internal static string StateInstalled { get { return "Installed"; } }
        internal static string StateUninstalled { get { return "Uninstalled"; } }
    }
}
