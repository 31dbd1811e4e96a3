using System.IO;
using System.Linq;
using System.Text;
using Xunit;
using ZenroFen.Model;
using ZeroConfNetwork;

namespace Tests.ZenroFenModel
{
    public class ControllerDataTests
    {
        private static MemoryStream Stream(string text) => new MemoryStream(Encoding.ASCII.GetBytes(text));

        [Fact]
        public void PartRecordGivesPartsWithVersionAndDescription()
        {
            VersionData versionData = new VersionData(new ZeroConfDeviceInfo("P002"));
            Assert.False(versionData.ParseVersionData(Stream("<parts><part Part=\"FPGA\" Version=\"1.2\"><Description> Scanner logic </Description></part><part><Part>Kernel</Part><Version>4.19</Version></part></parts>")));
            Assert.Equal(new[] { "FPGA 1.2 Scanner logic", "Kernel 4.19 " }, versionData.VersionInfo.Select(x => $"{x.Part} {x.Version} {x.Description}"));

            Assert.True(versionData.ParseVersionData(null));
            Assert.True(versionData.ParseVersionData(Stream("<parts><part")));
            Assert.Empty(versionData.VersionInfo);
        }

        [Fact]
        public void RpmListGivesOnePackageALine()
        {
            RpmData rpmData = new RpmData(new ZeroConfDeviceInfo("P002"));
            Assert.False(rpmData.ParseRpmData(Stream("evraria-app-1.0-1.rpm\r\n\r\n  evraria-fpga-2.1-3.rpm \nDone.\n")));
            Assert.Equal(new[] { "evraria-app-1.0-1.rpm", "evraria-fpga-2.1-3.rpm" }, rpmData.PackageVersions);
            Assert.True(rpmData.ParseRpmData(null));
        }
    }
}
