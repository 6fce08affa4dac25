/*
 * xUnit tests run the plug-in against the console Host stub and check what reaches the console.
 * xUnit builds a new instance for each test, so each test starts with a fresh host named Bar 2 and
 * an empty capture.
 */
using Resto.Front.Api;
using Sentry;
using Serilog;
using System;
using System.IO;
using Xunit;

namespace Plugin.Tests
{
    public class PluginTests
    {
        private readonly StringWriter log = new StringWriter();

        public PluginTests()
        {
            var host = new Host { Name = "Bar 2" };
            PluginContext.Log = host;
            PluginContext.Operations = host;
            Console.SetOut(log);
        }

        [Fact]
        public void LoadsLogsAndUnloads()
        {
            var plugin = new EntryPoint();
            Log.Error(new Exception("declined"), "Payment failed");
            // Passes only if the logged error also reached the Sentry SDK and produced an event
            // id.
            Assert.NotEqual(SentryId.Empty, SentrySdk.LastEventId);
            plugin.Dispose();
            // Both the order of the lines and the "\n" endings must match the console output
            // exactly.
            Assert.Equal(
                "INFO NewPay started on terminal \"Bar 2\"\n" +
                "WARN Start project:\"iiko-fps\", version:\"0.4.26\", env:\"dev\"\n" +
                "ERROR Payment failed System.Exception: declined\n" +
                "INFO NewPay stopped\n" +
                "INFO Plugin stopped.\n", log.ToString());
        }

        [Fact]
        public void FailedStartIsLoggedAndUnloads()
        {
            // With no operation service the start fails, yet the test expects an error line first
            // and Dispose still to run.
            PluginContext.Operations = null;
            new EntryPoint().Dispose();
            Assert.StartsWith("ERROR ", log.ToString());
        }
    }
}
