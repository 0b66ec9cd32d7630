/*
 * Round-trips a CompoundDownload through its XML. ToString writes each item's mode, file name and
 * data as attributes, and CreateCompoundDownload reads that text back from a UTF-8 stream into
 * equal items.
 */
using System.IO;
using System.Text;
using Xunit;
using Zaldato.CAL.Infrastructure;

namespace Zaldato.Tests.Base.Infrastructure
{
    public class CompoundDownloadTests
    {
        [Fact]
        public void CompoundDownloadRoundTripsItsItems()
        {
            var cd = new CompoundDownload { Item = new[] {
                new CompoundItem { Mode = 1, FileName = "config.nxd", Data = new byte[] { 0, 1, 255 } },
                new CompoundItem { Mode = 2, FileName = "nwid.nxd", Data = new byte[] { 7 } } } };

            var xml = cd.ToString();
            var back = CompoundDownload.CreateCompoundDownload(new MemoryStream(Encoding.UTF8.GetBytes(xml)));

            // Data is written as Base64, so bytes 0, 1, 255 become "AAH/".
            Assert.Contains("<Item mode=\"1\" fileName=\"config.nxd\" data=\"AAH/\"", xml);
            Assert.Equal(new[] { "config.nxd", "nwid.nxd" }, System.Array.ConvertAll(back.Item, i => i.FileName));
            Assert.Equal(new byte[] { 0, 1, 255 }, back.Item[0].Data);
            Assert.Equal(2, back.Item[1].Mode);
        }
    }
}
