using System;
using PriraTor;
using Xunit;

namespace Tests.PriraTorTests
{
    public class CameraCalibrationTests
    {
        static byte[] Pattern(int nr, int nc, int dr, int dc)
        {
            var rnd = new Random(7);
            var src = new byte[nr * nc];
            rnd.NextBytes(src);
            var img = new byte[nr * nc];
            for (int r = 0; r < nr; r++)
                for (int c = 0; c < nc; c++)
                    img[r * nc + c] = src[((r - dr + nr) % nr) * nc + (c - dc + nc) % nc];
            return img;
        }

        [Fact]
        public void FindsTheShiftBetweenTwoFieldsOfView()
        {
            float h, v;
            Assert.Equal(0, CameraCalibration.CalibrateCameraFOV(Pattern(64, 64, 0, 0), Pattern(64, 64, 3, 5), 64, 64, out h, out v, 0));
            Assert.Equal(-5, h, 0);
            Assert.Equal(-3, v, 0);
        }

        [Fact]
        public void RejectsMissingOrMisSizedImages()
        {
            float h, v;
            Assert.Equal(-1, CameraCalibration.CalibrateCameraFOV(null, new byte[4], 2, 2, out h, out v, 0));
            Assert.Equal(-2, CameraCalibration.CalibrateCameraFOV(new byte[4], new byte[5], 2, 2, out h, out v, 0));
        }
    }
}
