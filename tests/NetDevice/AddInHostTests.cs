/*
 * Checks that ApplicationEx, the add-in host, forwards project open, save, close and command calls
 * to the observers registered through its Advise methods. It also checks that the host's
 * collections find items by name or by one-based position. The nested Observer records each
 * callback as a string in Calls, so a test can assert both which observers were reached and in
 * what order. The class is in the "NetDevice" xunit collection, so it does not run in parallel
 * with the other classes in that collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ADELib;
using Xunit;
using Zaldato.SYCONnet;
using Zaldato.SYCONnet.AddIn;

namespace Zaldato.Tests.NetDevice
{
    [Collection("NetDevice")]
    public class AddInHostTests
    {
        /// <summary>
        /// One Observer can be advised as project observer, save observer or command target.
        /// VetoClose has an effect only through BeforeProjectClose.
        /// </summary>
        private class Observer : IAdeProjectObserver, IAdeSaveObserver, IAdeCommandTarget
        {
            public readonly List<string> Calls = new List<string>();
            public bool VetoClose;

            public void BeforeProjectOpen(string Name, ref bool Cancel) { Calls.Add("before open " + Name); }
            public void AfterProjectOpen(string Name) { Calls.Add("after open " + Name); }
            /// <summary>
            /// Copying VetoClose into Cancel lets a test make CloseProject fail.
            /// </summary>
            public void BeforeProjectClose(string Name, ref bool Cancel) { Calls.Add("before close"); Cancel = VetoClose; }
            public void AfterProjectClose(string Name) { Calls.Add("after close"); }
            public void OnSaveSubtree(Project Object, AdeObjectType ObjectType, AdeConfirmRule ConfirmRule, ref bool Cancel) { Calls.Add("save " + Object.Name); }
            public void Execute(int CommandId) { Calls.Add("execute " + CommandId); }
        }

        [Fact]
        public void ProjectOpenSaveAndCloseReachTheAdvisedObservers()
        {
            var host = new ApplicationEx();
            var first = new Observer();
            var second = new Observer();
            // AdviseSaveObserver takes an object array by ref, so an empty array is passed in a
            // variable.
            object[] none = new object[0];
            // Only first's cookie is kept, because first is the observer unadvised before the
            // project is closed.
            int firstCookie = host.AdviseProjectObserver(first);
            host.AdviseProjectObserver(second);
            host.AdviseSaveObserver(first, ref none);
            // second is registered as the framework extension named "AddInfIn". The asserted Calls
            // show that this registration is how ExecuteCommand reaches its Execute.
            host.AdviseFrameworkExtension("AddInfIn", second, null);

            Assert.False(host.IsProjectOpen());
            // ActiveProject.Name is asserted next as only the file name part of this path.
            Assert.True(host.OpenProject("/p/demo.xml", AdeConfirmRule.adeConfirmRuleNone));
            Assert.Equal("demo.xml", host.ActiveProject.Name);
            host.Save();
            host.ExecuteCommand(35500);
            // first is also a save observer, so it alone gets the save call. Both observers hear
            // before open and then after open with the full path.
            Assert.Equal(new[] { "before open /p/demo.xml", "after open /p/demo.xml", "save demo.xml" }, first.Calls);
            Assert.Equal(new[] { "before open /p/demo.xml", "after open /p/demo.xml", "execute 35500" }, second.Calls);

            // After unadvising, the close events reach only second, so first's count stays at 3.
            host.UnadviseProjectObserver(firstCookie);
            Assert.True(host.CloseProject());
            Assert.False(host.IsProjectOpen());
            Assert.Equal(3, first.Calls.Count);
            // GetRange(3, 2) skips the three entries second recorded during open and execute.
            Assert.Equal(new[] { "before close", "after close" }, second.Calls.GetRange(3, 2));
        }

        [Fact]
        public void CloseVetoStopsTheRoundAndNoOneHearsAfterClose()
        {
            var host = new ApplicationEx();
            var vetoing = new Observer { VetoClose = true };
            var other = new Observer();
            host.AdviseProjectObserver(vetoing);
            host.AdviseProjectObserver(other);
            host.OpenProject("demo.xml", AdeConfirmRule.adeConfirmRuleNone);

            // One observer's veto makes CloseProject return false. The after close event then
            // reaches neither observer, including the one that did not veto.
            Assert.False(host.CloseProject());
            Assert.DoesNotContain("after close", vetoing.Calls);
            Assert.DoesNotContain("after close", other.Calls);
        }

        [Fact]
        public void CollectionsFindItemsByNameOrOneBasedPosition()
        {
            var host = new ApplicationEx();
            object view = new object();
            // The view object is registered under a name. AddAddIns fills AddIns, which the
            // assertions below show holds exactly one entry.
            host.AddControlBar("BusConfiguration", view);
            host.AddAddIns();

            Assert.Same(view, host.ControlBars.Item("BusConfiguration").Object);
            Assert.Same(view, host.ControlBars.Item(1).Object);
            // Positions are one-based. Item(2) past the single bar and an unknown name both return
            // null instead of throwing.
            Assert.Null(host.ControlBars.Item(2));
            Assert.Null(host.ControlBars.Item("other"));
            Assert.IsType<AXADDINLib.CAddInfInClass>(host.AddIns.Item(1).Object);
            // Enumerating AddIns yields a single item, and it is the same object that Item(1)
            // returns.
            Assert.Same(host.AddIns.Item(1), Assert.Single(host.AddIns.Cast<object>()));
            Assert.Equal("AxAddIn.AddInfIn.1", host.AddIns.Item("AddInfIn").ProgID);
            // No output window was added, so position 1 is empty.
            Assert.Null(host.OutputWindows.Item(1));
            Assert.Equal(1031, host.Properties.Item(1).Value);
        }
    }
}
