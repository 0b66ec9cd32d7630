using System;
using System.IO;
using Microsoft.Win32;
using Xunit;
using Zaldato.CAL.Infrastructure;

namespace Zaldato.Tests.Base.Infrastructure
{
    /// <summary>
    /// The device description import after a restore from the device (015's network view): the
    /// protocol's subfolder goes into the folder that its generic slave driver registers. EtherNet/IP
    /// has no ProgID to look up (no ole32); Mono keeps the machine registry in /etc/mono/registry.
    /// </summary>
    public class DDFilesInfoTests : IDisposable
    {
        const string VendorKey = @"SOFTWARE\Zaldato GmbH";
        const string DriverKey = VendorKey + @"\GenericSlaveDTM\{85BC38CF-8329-427E-B598-AFCB1CA520BD}";
        readonly RegistryKey machine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default);
        readonly string dir = Path.Combine(Path.GetTempPath(), "zaldato-dd-" + Guid.NewGuid().ToString("N"));
        readonly bool vendorKeyExisted;

        public DDFilesInfoTests()
        {
            using (RegistryKey key = machine.OpenSubKey(VendorKey)) vendorKeyExisted = key != null;
            using (RegistryKey key = machine.CreateSubKey(DriverKey)) key.SetValue("DDPath", Path.Combine(dir, "installed"));
            Directory.CreateDirectory(Path.Combine(dir, "installed"));
        }

        public void Dispose()
        {
            machine.DeleteSubKeyTree(vendorKeyExisted ? DriverKey : VendorKey);
            Directory.Delete(dir, true);
        }

        string Restored(string name, params string[] files)
        {
            string eds = Path.Combine(dir, name, "EDS");
            Directory.CreateDirectory(eds);
            foreach (string file in files) File.WriteAllText(Path.Combine(eds, file), file);
            return Path.Combine(dir, name);
        }

        [Fact]
        public void ImportDeletesTheRestoredFolderOnlyWhenEveryFileWasCopied()
        {
            var info = new DDFilesInfo("EtherNet/IP", null);
            string all = Restored("all", "a.eds", "b.eds");
            Assert.Equal(2, info.ImportDDFiles(all));
            Assert.True(File.Exists(Path.Combine(dir, "installed", "b.eds")));
            Assert.False(Directory.Exists(Path.Combine(all, "EDS")));

            // An installed c.eds that is locked makes that copy fail, so c.eds must stay where it was.
            string some = Restored("some", "c.eds", "d.eds");
            using (new FileStream(Path.Combine(dir, "installed", "c.eds"), FileMode.Create, FileAccess.Write, FileShare.None))
            {
                Assert.Equal(1, info.ImportDDFiles(some));
            }
            Assert.True(File.Exists(Path.Combine(some, "EDS", "c.eds")));
        }
    }
}
