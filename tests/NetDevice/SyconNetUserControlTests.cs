using System;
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
            using (var control = new SyconNetUserControl())
            {
                string message = null;
                OutputWindowMessageType type = OutputWindowMessageType.OWMT_UNKNOWN;
                control.OnWriteOutputView += (m, t) => { message = m; type = t; };

                control.Application.OutputWindows.Item("SyCon").AddEntry("device missing", AdeOutputWindowMessageType.adeOwMsgWarningLevel1, null, null, 0, null);

                Assert.Equal("device missing", message);
                Assert.Equal(OutputWindowMessageType.adeOwMsgWarningLevel1, type);
            }
        }

        [Fact]
        public void ClipboardCommandErrorsNameTheirCommand()
        {
            using (var control = new SyconNetUserControl())
            {
                Assert.Contains("copy command", Assert.ThrowsAny<Exception>(() => control.Copy()).Message);
                Assert.Contains("cut command", Assert.ThrowsAny<Exception>(() => control.Cut()).Message);
                Assert.Contains("paste command", Assert.ThrowsAny<Exception>(() => control.Paste()).Message);
            }
        }

        [Fact]
        public void InitNewWithoutTheAddInReportsThatError()
        {
            using (var control = new SyconNetUserControl())
            {
                ((AddInEx)control.Application.AddIns.Item("AddInfIn")).AddAddIn("AddInfIn", "AxAddIn.AddInfIn.1", null);
                Assert.Throws<NullReferenceException>(() => control.InitNew());
            }
        }
    }
}
