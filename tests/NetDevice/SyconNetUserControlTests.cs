/*
 * Tests SyconNetUserControl, the WinForms control that hosts the network view. The tests cover
 * add-in output reaching its OnWriteOutputView event, and loading and saving the gzip-compressed
 * project configuration. They also cover the errors raised by the clipboard commands and by
 * InitNew and Save. Each test creates its own control and disposes of it.
 */
using System;
using System.IO;
using System.IO.Compression;
using ADELib;
using Xunit;
using Zaldato.SYCONnet;
using Zaldato.SYCONnet.AddIn;

namespace Zaldato.Tests.NetDevice
{
    // The host control is a WinForms control (needs an X display); its network view ActiveX is not
    // there, so every command on the view fails.
    [Collection("NetDevice")]
    public class SyconNetUserControlTests
    {
        [Fact]
        public void AddInOutputReachesTheHostsOutputEvent()
        {
            // The using block disposes of the control even when an assertion fails.
            using (var control = new SyconNetUserControl())
            {
                string message = null;
                OutputWindowMessageType type = OutputWindowMessageType.OWMT_UNKNOWN;
                control.OnWriteOutputView += (m, t) => { message = m; type = t; };

                // The "SyCon" output window is reached through the control's Application. The
                // entry's text and level come out as the event's arguments, with the level as the
                // OutputWindowMessageType member of the same name.
                control.Application.OutputWindows.Item("SyCon").AddEntry("device missing", AdeOutputWindowMessageType.adeOwMsgWarningLevel1, null, null, 0, null);

                Assert.Equal("device missing", message);
                Assert.Equal(OutputWindowMessageType.adeOwMsgWarningLevel1, type);
            }
        }

        // The network view's load and save of the project's fieldbus configuration (gzip of what the
        // add-in's net configuration persists).
        [Fact]
        public void ProjectConfigurationLoadsIntoTheAddInAndSavesBackUnchanged()
        {
            using (var control = new SyconNetUserControl())
            {
                byte[] config = { 1, 2, 3, 4, 5 };
                var project = new MemoryStream();
                // leaveOpen is true, so project stays usable after the gzip stream is disposed,
                // and that disposal flushes the compressed bytes. The position is then reset so
                // Load reads from the start.
                using (var gzip = new GZipStream(project, CompressionMode.Compress, true))
                    gzip.Write(config, 0, config.Length);
                project.Position = 0;

                control.Load(project);
                // Loading a configuration does not mark the control dirty.
                Assert.False(control.IsDirty());

                var saved = new MemoryStream();
                control.Save(saved);
                saved.Position = 0;
                var unzipped = new MemoryStream();
                using (var gzip = new GZipStream(saved, CompressionMode.Decompress))
                    gzip.CopyTo(unzipped);
                // Decompressing the saved stream gives back the same five bytes, so the
                // configuration passes through the add-in unchanged.
                Assert.Equal(config, unzipped.ToArray());
            }
        }

        [Fact]
        public void ClipboardCommandErrorsNameTheirCommand()
        {
            using (var control = new SyconNetUserControl())
            {
                // Each clipboard command fails, and its exception message names that command.
                Assert.Contains("copy command", Assert.ThrowsAny<Exception>(() => control.Copy()).Message);
                Assert.Contains("cut command", Assert.ThrowsAny<Exception>(() => control.Cut()).Message);
                Assert.Contains("paste command", Assert.ThrowsAny<Exception>(() => control.Paste()).Message);
            }
        }

        [Fact]
        public void InitNewAndSaveWithoutTheAddInReportThatError()
        {
            using (var control = new SyconNetUserControl())
            {
                ((AddInEx)control.Application.AddIns.Item("AddInfIn")).AddAddIn("AddInfIn", "AxAddIn.AddInfIn.1", null);
                Assert.Throws<NullReferenceException>(() => control.InitNew());
                Assert.Throws<NullReferenceException>(() => control.Save(new MemoryStream()));
            }
        }
    }
}
