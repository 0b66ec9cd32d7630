/*
 * Tests the target-device layer: packing a solution folder into a package and extracting it again,
 * the byte layout of two device request packets, the size check of the store dialog's view model,
 * and when the module's store and restore commands are enabled. Package tests work on a temporary
 * folder tree written in the constructor and removed in Dispose. The module test uses hand-written
 * stubs for user rights, logging and the solution service, and drives the commands by raising the
 * stub's events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Reflection;
using Microsoft.Practices.Composite.Logging;
using Unity;
using Xunit;
using Zaldato.CAL.Infrastructure;
using Zaldato.CAL.Infrastructure.Interface;
using Zaldato.CAL.StoreToDevice.Commands;
using Zaldato.CAL.TargetDevice;
using Zaldato.CAL.TargetDevice.Utils;
using Zaldato.CAL.TargetDevice.ViewModels;
using Zaldato.Interfaces;

namespace Zaldato.Tests.TargetDevice
{
    // Store packs the solution with ZipHelper.CreateZipStream; restore checks the uploaded stream
    // and extracts it part by part. ExtractSolutionPackageFromStream names MessageBox
    // (PresentationFramework, which Mono lacks), so its loop over the parts is driven here through
    // its ExtractPart.
    public class SolutionPackageTests : IDisposable
    {
        /// <summary>
        /// A fresh folder per test instance, so tests never see each other's files.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "zaldato-target-" + Guid.NewGuid().ToString("N"));
        private readonly string solution;

        public SolutionPackageTests()
        {
            // The solution lies in Plant with a project file and a file two levels down;
            // tmp/PDI.xml lies outside Plant and is packed only in the test that lists it.
            solution = Path.Combine(root, "Plant", "Plant.psftsln");
            Write(solution);
            Write(Path.Combine(root, "Plant", "Line1", "Line1"));
            Write(Path.Combine(root, "Plant", "Line1", "Sub", "deep.xml"));
            Write(Path.Combine(root, "tmp", "PDI.xml"));
        }

        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        private static void Write(string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // Each file holds its own name, so a check on content shows which source ended up at
            // which extracted path.
            File.WriteAllText(path, Path.GetFileName(path));
        }

        private string[] Extracted(string dir)
        {
            // Paths are cut to the part below dir, given forward slashes and sorted ordinally, so
            // the comparison doesn't depend on the platform separator or the order the file system
            // lists entries in.
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
                .Select(f => f.Substring(dir.Length).Replace('\\', '/')).OrderBy(f => f, StringComparer.Ordinal).ToArray();
        }

        private static string[] PartNames(Package package)
        {
            // Only parts linked from the package with ZipHelper's relationship type are listed;
            // the ordinal sort makes the result comparable to a fixed array.
            return package.GetRelationshipsByType(ZipHelper.PackageRelationshipType)
                .Select(r => r.TargetUri.ToString()).OrderBy(n => n, StringComparer.Ordinal).ToArray();
        }

        // Packed with or without the root folder, every part extracts to its own path, under the
        // root folder only when it was kept.
        [Theory]
        [InlineData(false, "")]
        [InlineData(true, "/Plant")]
        public void SolutionPackedToZipIsExtractedAgain(bool withRootFolder, string prefix)
        {
            byte[] zip = ZipHelper.CreateZipStream(solution,
                new[] { Path.Combine(root, "Plant", "Line1", "Line1"), Path.Combine(root, "Plant", "Line1", "Sub", "deep.xml"),
                        Path.Combine(root, "tmp", "PDI.xml"), Path.Combine(root, "tmp", "Config.nxd") },
                "DataDescriptionFiles", withRootFolder).ToArray();

            string target = Path.Combine(root, "restored");
            Directory.CreateDirectory(target);
            var uploaded = new MemoryStream(zip);
            Assert.True(ZipHelper.CheckPackageStream(uploaded));
            // Before extraction the empty target holds no solution files; the same check must turn
            // true once the parts are written.
            Assert.False(ZipHelper.DirectoryHasSolutionFiles(uploaded, target));

            // ExtractPart is found by name as a non-public static method; the test requires it to
            // return true for every part.
            MethodInfo extractPart = typeof(ZipHelper).GetMethod("ExtractPart", BindingFlags.NonPublic | BindingFlags.Static);
            using (Package package = Package.Open(uploaded, FileMode.Open))
            {
                foreach (PackageRelationship relationship in package.GetRelationshipsByType(ZipHelper.PackageRelationshipType))
                {
                    // Relationship targets are relative, so they are resolved against the package
                    // root to get the part URI GetPart expects.
                    PackagePart part = package.GetPart(PackUriHelper.ResolvePartUri(new Uri("/", UriKind.Relative), relationship.TargetUri));
                    Assert.True((bool)extractPart.Invoke(null, new object[] { part, target }));
                }
            }

            Assert.Equal(new[] { "/Line1/Line1", "/Line1/Sub/deep.xml", "/PDI.xml", "/Plant.psftsln" }.Select(f => prefix + f).ToArray(), Extracted(target));
            Assert.Equal("deep.xml", File.ReadAllText(target + prefix + "/Line1/Sub/deep.xml"));
            Assert.True(ZipHelper.DirectoryHasSolutionFiles(uploaded, target));
            // Four arbitrary bytes are not a package, so the stream check must reject them.
            Assert.False(ZipHelper.CheckPackageStream(new MemoryStream(new byte[] { 1, 2, 3, 4 })));
        }

        // The root folder is kept only when asked, and every subfolder level is packed.
        [Fact]
        public void SolutionPackageKeepsRootFolderOnlyWhenAskedAndPacksEveryLevel()
        {
            foreach (bool withRootFolder in new[] { false, true })
            {
                // The file name comes from the flag, giving False.zip and True.zip, so the two
                // rounds don't write the same file.
                string zipPath = Path.Combine(root, withRootFolder + ".zip");
                Assert.True(ZipHelper.CreateSolutionPackage(solution, zipPath, withRootFolder));
                using (Package package = Package.Open(zipPath, FileMode.Open, FileAccess.Read))
                {
                    string prefix = withRootFolder ? "/Plant" : "";
                    // Only files from the solution's folder are packed here, so tmp/PDI.xml is
                    // absent.
                    Assert.Equal(new[] { "/Line1/Line1", "/Line1/Sub/deep.xml", "/Plant.psftsln" }.Select(f => prefix + f).ToArray(), PartNames(package));
                }
            }

            // A file that cannot be packed, here one whose part name differs from another's only
            // in case, makes the package fail.
            Write(Path.Combine(root, "Plant", "Line1", "LINE1"));
            // The failure is reported by a false result, not an exception.
            Assert.False(ZipHelper.CreateSolutionPackage(solution, Path.Combine(root, "duplicate.zip")));
        }
    }

    public class DevicePacketTests
    {
        /// <summary>
        /// Ten uint fields written by BinaryWriter in little-endian order make a 40-byte header:
        /// the payload length is the fifth field, the id the sixth, the command the eighth, and the
        /// rest are zero.
        /// </summary>
        private static byte[] Header(uint len, uint id, uint cmd)
        {
            var header = new MemoryStream();
            var w = new BinaryWriter(header);
            foreach (uint v in new uint[] { 0, 0, 0, 0, len, id, 0, cmd, 0, 0 })
                w.Write(v);
            return header.ToArray();
        }

        [Fact]
        public void DirectoryListRequestIsHeaderChannelNameLengthAndName()
        {
            // The length 14 is six bytes (four 0xFF and the 16-bit name length 8) plus the eight
            // name bytes: "SDMMC:", one backslash and a terminating zero.
            byte[] expected = Header(14, 1, 0x1E70)
                .Concat(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 8, 0 })
                .Concat(System.Text.Encoding.ASCII.GetBytes("SDMMC:\\\0")).ToArray();
            Assert.Equal(expected, new DirListPacket().GetPacketBytes());
        }

        [Fact]
        public void BackupRequestIsHeaderAndBackupPoint()
        {
            // The length 15 is the backup path alone: "SDMMC:", backslash, "BACKUP", backslash and
            // a terminating zero, with no length field before it; this packet carries id 2 where
            // the directory list carries 1.
            byte[] expected = Header(15, 2, 0x1F50).Concat(System.Text.Encoding.ASCII.GetBytes("SDMMC:\\BACKUP\\\0")).ToArray();
            Assert.Equal(expected, new BackupPacket().GetPacketBytes());
        }
    }

    public class StoreToDeviceTests
    {
        // The store dialog binds its size text with ValidatesOnDataErrors and enables Store by DataSizeAllowed.
        [Fact]
        public void DataAboveTwelveMegabytesOrEmptyIsRefused()
        {
            // The IDataErrorInfo indexer yields null for a valid size and a message otherwise; 12
            // × 1048576 = 12,582,912 bytes pass, one byte more gets the too-large message, and
            // zero bytes get some message.
            Func<int, IDataErrorInfo> model = bytes => new StoreToDeviceViewModel("dev", new byte[bytes], null);
            Assert.Null(model(12 * 1048576)["DataSizeText"]);
            Assert.Equal("Data to be stored is too large! ( > 12.00 MB)", model(12 * 1048576 + 1)["DataSizeText"]);
            Assert.NotNull(model(0)["DataSizeText"]);
        }
    }

    public class TargetDeviceModuleTests
    {
        /// <summary>
        /// This stub never raises UserLevelChanged; the test follows each change of level or format
        /// with AddProject, which raises ProjectAdded.
        /// </summary>
        private class Rights : IUserRights
        {
            public UserLevel CurUserLevel { get; set; }
            public event EventHandler UserLevelChanged;
        }

        private class Logger : ILoggerFacade
        {
            public void Log(string message, Category category, Priority priority) { }
        }

        /// <summary>
        /// Events are raised without null checks, so each one used here throws unless the module
        /// has subscribed to it.
        /// </summary>
        private class Solution : ISolutionService
        {
            public string DataFMT;
            public bool IsOnline { get; set; }
            public bool IsDirty { get { return false; } }
            public bool IsOpen { get { return true; } }
            public bool Saving { get; set; }
            public string Name { get { return "Plant"; } }
            public IProjectService[] ProjectCollection { get { return new IProjectService[0]; } }
            public string RestoredFromDevice { get; set; }
            public event EventHandler NameChanged;
            public event EventHandler SolutionOpened;
            public event EventHandler<ProjectEventArgs> ProjectAdded;
            public event EventHandler SolutionCloseded;
            public event EventHandler OnlineStateChanged;
            public void AddProject(IProjectService projectService) { ProjectAdded(this, new ProjectEventArgs(projectService)); }
            public void Create(IProgressMonitor monitor, ISolutionStorage solutionStorage) { }
            public void Open(IProgressMonitor monitor) { }
            public void Save(IProgressMonitor monitor) { }
            public void Close(IProgressMonitor monitor) { SolutionCloseded(this, EventArgs.Empty); }
            public bool Exists(Uri path) { return false; }
            /// <summary>
            /// Only the DataFMT kind returns the settable field; every other kind returns an empty
            /// string.
            /// </summary>
            public string GetMetadata(string kindOfMetadata) { return kindOfMetadata == KindOfMetadata.DataFMT ? DataFMT : string.Empty; }
            public void SetOnlineState(bool isOnline) { IsOnline = isOnline; OnlineStateChanged(this, EventArgs.Empty); }
        }

        // The module hands its store and restore handlers to 012's hubs, which the ribbon binds;
        // store opens for RCX projects at maintenance level and above while offline.
        [Fact]
        public void StoreAndRestoreHubsFollowProjectRightsAndOnlineState()
        {
            var container = new UnityContainer();
            var rights = new Rights { CurUserLevel = UserLevel.maintenance };
            var solution = new Solution { DataFMT = ProjectDataFMT.ID_SYSTEM_RCX };
            container.RegisterInstance<IUserRights>(rights);
            container.RegisterInstance<ISolutionService>(solution);
            container.RegisterInstance<ILoggerFacade>(new Logger());
            var module = new TargetDeviceModule(container);
            module.Initialize();
            // Both commands are static and outlive this test, hence the unregistering in finally.
            var store = StoreToDeviceCommands.StoreToDeviceCommand;
            var restore = StoreToDeviceCommands.RestoreFromDeviceCommand;
            try
            {
                // With no project yet, store is closed and restore open.
                Assert.False(store.CanExecute(null));
                Assert.True(restore.CanExecute(null));

                // Adding a project opens store and closes restore.
                solution.AddProject(null);
                Assert.True(store.CanExecute(null));
                Assert.False(restore.CanExecute(null));

                solution.SetOnlineState(true);
                Assert.False(store.CanExecute(null));
                solution.SetOnlineState(false);
                Assert.True(store.CanExecute(null));

                // At operator level store closes; at administrator level a format other than RCX
                // closes it too.
                rights.CurUserLevel = UserLevel.@operator;
                solution.AddProject(null);
                Assert.False(store.CanExecute(null));
                solution.DataFMT = "other";
                rights.CurUserLevel = UserLevel.administrator;
                solution.AddProject(null);
                Assert.False(store.CanExecute(null));

                // Close raises SolutionCloseded, after which restore is open again.
                solution.Close(null);
                Assert.True(restore.CanExecute(null));
            }
            finally
            {
                // Unregistering the module's handlers keeps them from answering CanExecute in
                // later tests that use the same static commands.
                store.UnregisterCommand(module.ExecuteStoreCommand);
                restore.UnregisterCommand(module.ExecuteRestoreCommand);
                Zaldato.CAL.ENDeviceConfig.Commands.ENDeviceConfigCommands.IPSettingsCommand.UnregisterCommand(module.ExecuteIPSettingsCommand);
            }
        }
    }
}
