using ScanPackHelper;
using Xunit;

namespace Tests.ScanPackHelperTests
{
    public class RetryScanPackTests
    {
        [Fact]
        public void RetriesAFailingCallUpToTheLimitAndStopsAtSuccess()
        {
            int calls = 0;
            Assert.Equal(SPK_RC.SPK_OPERATION_OK, ScanPackUtilities.RetryScanPack(() => ++calls < 3 ? SPK_RC.SPK_TIMEOUT : SPK_RC.SPK_OPERATION_OK, 5, 1));
            Assert.Equal(3, calls);

            calls = 0;
            Assert.Equal(SPK_RC.SPK_TIMEOUT, ScanPackUtilities.RetryScanPack(() => { calls++; return SPK_RC.SPK_TIMEOUT; }, 2, 1));
            Assert.Equal(3, calls);
        }
    }
}
