using Xunit;

namespace Tests.HeadModelsDataTests
{
    public class HeadModelsDataTests
    {
        [Fact]
        public void GivesTheStreamAndPlacementOfAModelCaseInsensitively()
        {
            float x, y, rotation, scale;
            var stream = HeadModelsData.HeadModelsData.GetData("2d_mp_163mm", out x, out y, out rotation, out scale);
            Assert.NotNull(stream);
            Assert.Equal(-60F, x);
            Assert.Equal(-93F, y);
            Assert.Equal(1F, scale);
        }

        [Fact]
        public void AnUnknownModelFallsBackToTheScannerModel()
        {
            float x, y, rotation, scale;
            Assert.NotNull(HeadModelsData.HeadModelsData.GetData(null, out x, out y, out rotation, out scale));
            Assert.Equal(30F, scale);
            Assert.Equal(90F, rotation);
        }
    }
}
