/*
 * Drives the setup's MainViewModel through the application's engine callbacks on a FakeBurnEngine.
 * Each test builds a machine with preset version variables, starts the application with a launch
 * action and reports detection for the fixed package list. It then checks what the view model
 * offers or what it wrote back to the engine. The tests keep the engine's order: detection
 * completes before the view model's state is checked, and the install command runs before planning
 * completes and packages execute.
 */
using System.Linq;
using GardeVia.Bootstrapper;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Xunit;

namespace Zaldato.Tests.Installer
{
    // The engine's calls go through IBootstrapperApplication, as Burn makes them; the view model
    // answers through its bound properties and commands. Uninstall, Exit and apply completion
    // (its failure branch) use MessageBox: PresentationFramework, which Mono lacks, so they are
    // not driven here.
    public class InstallerTests
    {
        /// <summary>
        /// The generic failure HRESULT, used as the failed status for detection, planning and
        /// package execution.
        /// </summary>
        private const int E_FAIL = unchecked((int)0x80004005);
        /// <summary>
        /// The ids that Detect reports; their order is also the order of the expected variable
        /// values in the install test.
        /// </summary>
        private static readonly string[] Packages =
        {
            "Netfx4Full", "Netfx35sp1", "Frame", "ProfibusMasterDTM", "ProfibusGSDTM",
            "BelveVikProfibusMasterDTM", "BelveVikProfibusGSDTM"
        };

        /// <summary>
        /// The defaults describe Windows 6.1 with service pack 1, which the tests treat as
        /// supported. An InstalledBootstrapperVersion equal to this BootstrapperVersion still
        /// offers setup, while a different one does not.
        /// </summary>
        private static FakeBurnEngine Machine(string versionNT = "6.1.0.0", string servicePack = "1")
        {
            var engine = new FakeBurnEngine();
            engine.Variables["BootstrapperVersion"] = "2.0.0.0";
            engine.Variables["VersionNT"] = versionNT;
            engine.Variables["ServicePackLevel"] = servicePack;
            return engine;
        }

        // Detects every package absent except those named, then completes detection.
        private static void Detect(IBootstrapperApplication application, int status, params string[] present)
        {
            foreach (string id in Packages)
            {
                // Every call passes status 0, so only the package state differs between packages.
                application.OnDetectPackageComplete(id, 0, present.Contains(id) ? PackageState.Present : PackageState.Absent);
            }
            application.OnDetectComplete(status);
        }

        /// <summary>
        /// Searches the top level and one level of children only, and Single throws when the id is
        /// missing or appears twice.
        /// </summary>
        private static PackageItem Item(MainViewModel viewModel, string id)
        {
            return viewModel.Items.Concat(viewModel.Items.SelectMany(item => item.Items)).Single(item => item.Id == id);
        }

        [Fact]
        public void ChoosingAnItemChoosesItsChildrenButNotTheirs()
        {
            var grandchild = new PackageItem();
            var child = new PackageItem();
            child.Items.Add(grandchild);
            var parent = new PackageItem();
            parent.Items.Add(child);

            // Clearing the parent clears its direct child, while the grandchild keeps its initial
            // true.
            parent.ToBeInstalled = false;

            Assert.False(child.ToBeInstalled);
            Assert.True(grandchild.ToBeInstalled);
        }

        [Fact]
        public void DetectionOnAFreshMachineOffersInstallOnceTheLicenseIsAccepted()
        {
            MainViewModel viewModel;
            IBootstrapperApplication application = Machine().Start(LaunchAction.Install, out viewModel);

            Detect(application, 0);

            Assert.True(viewModel.InstallVisible);
            Assert.False(viewModel.UninstallVisible);
            Assert.Equal(PackageItemState.NotInstalled, Item(viewModel, "Frame").State);
            Assert.True(Item(viewModel, "Frame").IsEnabled);
            // The install command stays disabled until the licence box is ticked, even while the
            // button is shown.
            Assert.False(viewModel.InstallCommand.CanExecute(null));
            viewModel.LicenseIsChecked = true;
            Assert.True(viewModel.InstallCommand.CanExecute(null));
        }

        [Fact]
        public void InstalledPackagesStayLockedWhileTheOthersCanBeChosen()
        {
            MainViewModel viewModel;
            IBootstrapperApplication application = Machine().Start(LaunchAction.Install, out viewModel);

            // With Frame present, uninstall is offered and Frame cannot be toggled, while absent
            // packages can.
            Detect(application, 0, "Frame");

            Assert.True(viewModel.InstallVisible);
            Assert.True(viewModel.UninstallVisible);
            Assert.False(Item(viewModel, "Frame").IsEnabled);
            Assert.True(Item(viewModel, "ProfibusMasterDTM").IsEnabled);
        }

        /// <summary>
        /// Among these cases, 5.1 needs service pack 3 and 6.0 needs service pack 2, and 5.0 is
        /// refused even at SP3. Install, uninstall and the licence checkbox all follow the same
        /// verdict.
        /// </summary>
        [Theory]
        [InlineData("5.0.0.0", "3", false)]
        [InlineData("5.1.0.0", "2", false)]
        [InlineData("5.1.0.0", "3", true)]
        [InlineData("6.0.0.0", "1", false)]
        [InlineData("6.0.0.0", "2", true)]
        public void SetupIsOfferedOnlyOnASupportedWindows(string versionNT, string servicePack, bool offered)
        {
            MainViewModel viewModel;
            IBootstrapperApplication application = Machine(versionNT, servicePack).Start(LaunchAction.Install, out viewModel);

            Detect(application, 0, "Frame");

            Assert.Equal(offered, viewModel.InstallVisible);
            Assert.Equal(offered, viewModel.UninstallVisible);
            Assert.Equal(offered, viewModel.LicenseCheckboxEnabled);
        }

        [Theory]
        [InlineData("2.0.0.0", 0, true)]
        [InlineData("1.0.0.0", 0, false)]
        [InlineData("2.0.0.0", E_FAIL, false)]
        public void AnotherInstalledVersionOrAFailedDetectionOffersNothing(string installedVersion, int status, bool offered)
        {
            FakeBurnEngine engine = Machine();
            engine.Variables["InstalledBootstrapperVersion"] = installedVersion;
            MainViewModel viewModel;
            IBootstrapperApplication application = engine.Start(LaunchAction.Install, out viewModel);

            Detect(application, status, "Frame");

            Assert.Equal(offered, viewModel.InstallVisible);
            Assert.Equal(offered, viewModel.UninstallVisible);
        }

        [Fact]
        public void UninstallFromTheCommandLineLeavesOutGroupsWithNothingInstalled()
        {
            MainViewModel viewModel;
            IBootstrapperApplication application = Machine().Start(LaunchAction.Uninstall, out viewModel);

            // With only Netfx4Full present, RequiredComponents stays chosen while BelveVikEC1 and
            // BelveVikProfibusGSDTM are cleared.
            Detect(application, 0, "Netfx4Full");

            Assert.False(viewModel.InstallVisible);
            Assert.True(viewModel.UninstallVisible);
            Assert.True(Item(viewModel, "RequiredComponents").ToBeInstalled);
            Assert.False(Item(viewModel, "BelveVikEC1").ToBeInstalled);
            Assert.False(Item(viewModel, "BelveVikProfibusGSDTM").ToBeInstalled);
        }

        [Theory]
        [InlineData(LaunchAction.Install, LaunchAction.Install)]
        [InlineData(LaunchAction.Repair, LaunchAction.Repair)]
        public void InstallWritesTheChoiceIntoTheBundleVariablesAndPlans(LaunchAction command, LaunchAction planned)
        {
            FakeBurnEngine engine = Machine();
            foreach (string id in Packages)
            {
                // Presetting every package variable to an empty string means any the application
                // did not write compare as "" instead of failing on a missing key.
                engine.Variables[id] = "";
            }
            MainViewModel viewModel;
            IBootstrapperApplication application = engine.Start(command, out viewModel);
            Detect(application, 0, "Frame");
            viewModel.LicenseIsChecked = true;
            // Clears the BelveVikEC1 group, ProfibusGSDTM and Frame, although Frame is already
            // present and locked.
            Item(viewModel, "BelveVikEC1").ToBeInstalled = false;
            Item(viewModel, "ProfibusGSDTM").ToBeInstalled = false;
            Item(viewModel, "Frame").ToBeInstalled = false;

            viewModel.InstallCommand.Execute(null);

            Assert.Equal(planned, Assert.Single(engine.Plans));
            // In list order, Netfx4Full, Netfx35sp1, Frame and ProfibusMasterDTM are "1", Frame
            // despite having been cleared. ProfibusGSDTM and both BelveVik packages are "0".
            Assert.Equal(
                new[] { "1", "1", "1", "1", "0", "0", "0" },
                Packages.Select(id => engine.Variables[id]).ToArray());
            // Once installing starts, the install command, Exit and the item checkboxes are all
            // disabled.
            Assert.False(viewModel.InstallCommand.CanExecute(null));
            Assert.False(viewModel.ExitEnabled);
            Assert.False(Item(viewModel, "ProfibusMasterDTM").IsEnabled);
        }

        [Fact]
        public void ApplyFollowsASuccessfulPlanAndShowsEachPackagesOutcome()
        {
            FakeBurnEngine engine = Machine();
            MainViewModel viewModel;
            IBootstrapperApplication application = engine.Start(LaunchAction.Install, out viewModel);
            Detect(application, 0);
            viewModel.LicenseIsChecked = true;
            viewModel.InstallCommand.Execute(null);

            // A failed plan leads to no Apply and re-enables Exit, while a successful one calls
            // Apply once.
            application.OnPlanComplete(E_FAIL);
            Assert.Equal(0, engine.Applies);
            Assert.True(viewModel.ExitEnabled);
            application.OnPlanComplete(0);
            Assert.Equal(1, engine.Applies);

            // The first number, 40, becomes the item's Percent and shows its progress bar.
            application.OnExecuteProgress("Frame", 40, 10);
            PackageItem frame = Item(viewModel, "Frame");
            Assert.Equal(PackageItemState.InProgress, frame.State);
            Assert.Equal(40, frame.Percent);
            Assert.True(frame.ProgressBarVisible);
            // Completion with status 0 marks the package Installed and hides its bar.
            application.OnExecutePackageComplete("Frame", 0, ApplyRestart.None, 0);
            Assert.Equal(PackageItemState.Installed, frame.State);
            Assert.False(frame.ProgressBarVisible);

            application.OnExecuteProgress("ProfibusMasterDTM", 10, 20);
            // After completing with E_FAIL, the item is expected to stay InProgress.
            application.OnExecutePackageComplete("ProfibusMasterDTM", E_FAIL, ApplyRestart.None, 0);
            Assert.Equal(PackageItemState.InProgress, Item(viewModel, "ProfibusMasterDTM").State);
        }
    }
}
