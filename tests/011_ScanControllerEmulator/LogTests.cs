using System;
using System.IO;
using Utilities.OutputArea;
using Xunit;

namespace Tests.ScanControllerEmulatorTests
{
    // The emulator's log file, written by the output area logger's thread.
    public class LogTests
    {
        [Fact]
        public void MessagesQueuedBeforeShutdownAreWritten()
        {
            string dir = Path.Combine(Path.GetTempPath(), "emulog" + Guid.NewGuid().ToString("N"));
            var logger = new OutputAreaLogger(dir, "emulator.log");
            for (int i = 0; i < 500; i++)
            {
                logger.AddItemLog(new DisplayMessage(0, DisplayMessage.MessageOrigin.Messages, "line " + i, DisplayMessage.MessageSource.IncomingMessages));
            }
            logger.Shutdown();
            Assert.Contains("line 499", File.ReadAllText(Path.Combine(dir, "emulator.log")));
        }
    }
}
