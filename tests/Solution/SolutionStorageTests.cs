/*
 * Checks that solution storage writes a solution and its projects to disk and reads them back.
 * Each test instance gets its own temporary folder and a Unity container wired with a logger, a
 * null progress monitor type loaded by name, and the solution module; Dispose removes the folder.
 * Tests build a two-project solution through the container's storage, then read it back through a
 * fresh SolutionStorage opened on the file path.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Practices.Composite.Logging;
using Unity;
using Xunit;
using Zaldato.Interfaces;
using Zaldato.Model.Solution;

namespace Zaldato.Tests.Base.Solution
{
    public class SolutionStorageTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "zaldato-sln-" + Guid.NewGuid().ToString("N"));
        readonly IUnityContainer container = new UnityContainer();
        readonly IProgressMonitor monitor;

        public SolutionStorageTests()
        {
            // As the shell has it: a logger, the progress monitor module's null monitor, then the solution module.
            container.RegisterInstance<ILoggerFacade>(new TraceLogger());
            // The final true makes Type.GetType throw if the assembly or type can't be found, so
            // setup fails at once instead of registering a null type.
            container.RegisterType(typeof(INullProgressMonitor), Type.GetType("Zaldato.CAL.ProgressMonitor.Monitors.ProgressBarMonitor.NullProgressMonitor, Zaldato.CAL.ProgressMonitor.Monitor", true));
            new SolutionModule(container).Initialize();
            monitor = container.Resolve<INullProgressMonitor>();
        }

        public void Dispose() { if (Directory.Exists(dir)) Directory.Delete(dir, true); }

        /// <summary>
        /// The tests expect Create, given dir/Demo.psftsln, to put the file inside a Demo folder
        /// named after the solution, hence the extra path level here.
        /// </summary>
        string SolutionFile { get { return Path.Combine(dir, "Demo", "Demo.psftsln"); } }

        ISolutionStorage CreateWithTwoProjects()
        {
            var ss = container.Resolve<ISolutionStorage>();
            // The container must hand out one shared storage, which is why Reopen builds its own
            // instance instead of resolving one.
            Assert.Same(ss, container.Resolve<ISolutionStorage>());
            ss.Create(monitor, new Uri(Path.Combine(dir, "Demo.psftsln")));
            ss.Open(monitor);
            ss.GetProject("P1").Create(monitor);
            ss.GetProject("P2").Create(monitor);
            return ss;
        }

        ISolutionStorage Reopen()
        {
            var ss = new SolutionStorage(container);
            // Create on the path of an existing solution file, followed by Open, loads it, whereas
            // Create on the outer path of an existing solution is expected to throw.
            ss.Create(monitor, new Uri(SolutionFile));
            ss.Open(monitor);
            return ss;
        }

        [Fact]
        public void CreateAddTwoProjectsAndReopen()
        {
            CreateWithTwoProjects().Close(monitor);

            var ss = Reopen();

            Assert.Equal("Demo", ss.Name);
            Assert.Equal(new[] { "P1", "P2" }, ss.Projects.Select(p => p.Name));
            Assert.All(ss.Projects, p => Assert.True(p.IsExists));
        }

        [Fact]
        public void DeletingAProjectKeepsTheOtherAndTheSolution()
        {
            var ss = CreateWithTwoProjects();

            ss.Projects[0].Delete(monitor);

            Assert.False(ss.Projects[0].IsExists);
            Assert.True(ss.Projects[1].IsExists);
            Assert.True(File.Exists(SolutionFile));
        }

        [Fact]
        public void AddingAProjectBeforeOpenRewritesTheWholeFile()
        {
            CreateWithTwoProjects().Close(monitor);
            var ss = new SolutionStorage(container);
            ss.Create(monitor, new Uri(SolutionFile));

            // The project is requested before Open; finding P3 after a reopen shows the solution
            // file was rewritten at that point.
            ss.GetProject("P3");

            Assert.Contains("P3", Reopen().Projects.Select(p => p.Name));
        }

        [Fact]
        public void CreatingOverAnExistingSolutionIsRefusedAndKeepsItsProjects()
        {
            CreateWithTwoProjects().Close(monitor);

            Assert.Throws<IOException>(() => new SolutionStorage(container).Create(monitor, new Uri(Path.Combine(dir, "Demo.psftsln"))));

            Assert.Equal(new[] { "P1", "P2" }, Reopen().Projects.Select(p => p.Name));
        }

        [Fact]
        public void CreatingAFileAgainReplacesItsContent()
        {
            var file = CreateWithTwoProjects().Projects[0].GetFile("data");
            file.Create(new MemoryStream(new byte[] { 1, 2, 3, 4, 5, 6 }), monitor);

            // A length of one after a six-byte write shows the old content is replaced, with no
            // tail of the earlier bytes left behind.
            file.Create(new MemoryStream(new byte[] { 9 }), monitor);

            using (var s = file.GetStream(FileMode.Open))
                Assert.Equal(1, s.Length);
        }
    }
}
