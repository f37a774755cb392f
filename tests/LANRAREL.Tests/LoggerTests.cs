/*
 * Checks, on a simulated phone driven by typed commands, that a run writes its log under a dated
 * logs folder as the page changes, and that denying storage leaves no logs folder.
 */
using System;
using System.IO;
using Xunit;

namespace LANRAREL.Tests
{
    public class LoggerTests
    {
        [Fact]
        public void ADebugRunWritesItsLogWhenThePageChangesUnlessStorageIsDenied()
        {
            // The path is relative to each phone's storage root and built from today's date, so it
            // is also the expected text in the transcript.
            var log = Path.Combine("logs", DateTime.Now.ToString("yyyyddMM"), "logFile.txt");
            var phone = new Phone();
            var output = phone.Type("net BCYT bcyt1234 -40", "start", "wait 1.5", "tap imgBcytGray", "wait 1").Quit();
            var denied = new Phone();
            denied.Type("deny storage", "net BCYT bcyt1234 -40", "start", "wait 1.5", "tap imgBcytGray", "wait 1").Quit();

            // The file-written line must come immediately before the switch to
            // CameraConnectorPage.
            Assert.Contains($"file written: {log}\npage: CameraConnectorPage", output);
            Assert.Contains(" Information - creating WifiConnectorPage\n", File.ReadAllText(Path.Combine(phone.Storage, log)));
            Assert.Contains(" Information - processing network: BCYT click\n", File.ReadAllText(Path.Combine(phone.Storage, log)));
            Assert.False(Directory.Exists(Path.Combine(denied.Storage, "logs")));
        }
    }
}
